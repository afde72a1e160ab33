/*
 * Runs the in-game screen: the chip counter, the local player's three display cards, the waiting
 * panel and the in-game menu. Enabling it clears cards, pots, controls and the dealer message for
 * a fresh table; disabling it ends the round state, hides every player and clears their bot flags.
 * Seeing cards chains three coroutines, gathering the side cards onto the centre card, flipping
 * all three to their front faces and spreading them back, while the master client is told over the
 * network. Leaving a room frees the seat on the network, leaves, and returns to the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameView : MonoBehaviour {

	public GameControlsView GameControlsView;
	public Text text_playingChips;

	public GameObject go_myDisplayCards;
	public Button button_SeeCards;
	public Image[] myDisplayCards;
	public RectTransform[] displayCardPositions;

	public GameObject go_waitingPanel;
	public Text text_waitingPaneltext;

	public GameObject menuPanel;
	private void OnEnable() {
		SeatsManager.Instance.parent_allSeats.SetActive(true);
		ChangePlayingChipsText(MyManager.Instance.playingChips);
		ResetMyDisplayCards();
		ResetGameControlsView();
		CardsManager.Instance.StopAllCoroutines();
		CardsManager.Instance.ResetCards();
		GameManager.Instance.HideDealerAnnouncement();
		GameManager.Instance.MainPot.ResetAllPots();
	}
	private void OnDisable() {
		Hide_GameControlsView();
		CardsManager.Instance.ResetCards();
		GameManager.Instance.StopWinningEffect();
		HideWaitingPanel();
		SeatsManager.Instance.parent_allSeats.SetActive(true);
		// Round and turn flags are cleared so a later table starts with no round in progress.
		GameManager.Instance.isRoundStarted = false;
		GameManager.Instance.isTurnStarted = false;
		GameManager.Instance.HideTurnTimerCountdown();
		for (int i = 0; i < PlayersManager.Instance.allPlayers.Length; i++) {
			PlayersManager.Instance.GetPlayer(i).isBot = false;
			PlayersManager.Instance.GetPlayer(i).gameObject.SetActive(false);
		}
		// -1 marks the local player as having no seat; SeatsManager.SetSeatEmpty ignores it.
		MyManager.Instance.turnIndex = -1;
	}

	public void Show_GameControlsView() {
		GameControlsView.gameObject.SetActive(true);
	}
	public void Hide_GameControlsView() {
		GameControlsView.gameObject.SetActive(false);
	}

	public void Reset() {
		ResetGameControlsView();
		ResetMyDisplayCards();
	}

	public void ShowWaitingPanel() {
		go_waitingPanel.SetActive(true);
	}
	public void HideWaitingPanel() {
		go_waitingPanel.SetActive(false);
	}

	public void SetWaitingPanelText(string text) {
		text_waitingPaneltext.text = text;
	}

	public void ChangePlayingChipsText(float playingChips) {
		StartCoroutine(ChangePlayingChipsTextOverTime(playingChips));
	}

	void ResetGameControlsView() {
		Hide_GameControlsView();
	}

	void ResetMyDisplayCards() {
		go_myDisplayCards.SetActive(false);
		button_SeeCards.gameObject.SetActive(true);
		// Cards start face down here; the front faces are set only by the flip in
		// FlipDisplayCardsOverTime.
		myDisplayCards[0].sprite = SpritesManager.Instance.cardBackSide;
		myDisplayCards[1].sprite = SpritesManager.Instance.cardBackSide;
		myDisplayCards[2].sprite = SpritesManager.Instance.cardBackSide;
	}

	IEnumerator CoincideSideCardsWithCentreCard() {
		Vector3 leftCardInitialPosition = myDisplayCards[0].rectTransform.position;
		Vector3 leftCardInitialRotation = myDisplayCards[0].rectTransform.eulerAngles;

		Vector3 rightCardInitialPosition = myDisplayCards[2].rectTransform.position;
		Vector3 rightCardInitialRotation = myDisplayCards[2].rectTransform.eulerAngles;

		Vector3 finalPosition = myDisplayCards[1].rectTransform.position;

		Vector3 leftCardFinalRotation = myDisplayCards[1].rectTransform.eulerAngles;
		// eulerAngles read back in the 0 to 360 range, so a right card tilted to 350 would sweep
		// 350 degrees back to 0; aiming at 360 turns it just 10.
		Vector3 rightCardFinalRotation = myDisplayCards[1].rectTransform.eulerAngles + new Vector3(0, 0, 360);

		float time = 0;
		float rate = 0.3f;

		// time grows by deltaTime / rate, so with rate 0.3 the move takes about 0.3 s; Lerp clamps
		// time above 1, so the last frame lands exactly on the target.
		while (time < 1) {
			time += Time.deltaTime / rate;
			myDisplayCards[0].rectTransform.position = Vector3.Lerp(leftCardInitialPosition, finalPosition, time);
			myDisplayCards[2].rectTransform.position = Vector3.Lerp(rightCardInitialPosition, finalPosition, time);

			myDisplayCards[0].rectTransform.eulerAngles = Vector3.Lerp(leftCardInitialRotation, leftCardFinalRotation, time);
			myDisplayCards[2].rectTransform.eulerAngles = Vector3.Lerp(rightCardInitialRotation, rightCardFinalRotation, time);
			yield return null;
		}

		StartCoroutine(FlipDisplayCardsOverTime());
	}

	IEnumerator FlipDisplayCardsOverTime() {
		float time = 0;
		float rate = 0.2f;


		Vector3 currentScale = Vector3.one;
		// Squeezing x to 0 turns the card edge-on, hiding the sprite swap between the two halves
		// of the flip.
		Vector3 targetScale = new Vector3(0, 1, 1);

		while (time < 1) {
			time += Time.deltaTime / rate;
			myDisplayCards[0].rectTransform.localScale = Vector3.Lerp(currentScale, targetScale, time);
			myDisplayCards[1].rectTransform.localScale = Vector3.Lerp(currentScale, targetScale, time);
			myDisplayCards[2].rectTransform.localScale = Vector3.Lerp(currentScale, targetScale, time);
			yield return null;
		}

		// Front faces come from the hand of the player at MyManager.turnIndex, so the local player
		// must be seated when this runs.
		myDisplayCards[0].sprite = SpritesManager.Instance.allCardsFrontSides[PlayersManager.Instance.allPlayers[MyManager.Instance.turnIndex].cardsInHand[0].frontSideSpriteIndex];
		myDisplayCards[1].sprite = SpritesManager.Instance.allCardsFrontSides[PlayersManager.Instance.allPlayers[MyManager.Instance.turnIndex].cardsInHand[1].frontSideSpriteIndex];
		myDisplayCards[2].sprite = SpritesManager.Instance.allCardsFrontSides[PlayersManager.Instance.allPlayers[MyManager.Instance.turnIndex].cardsInHand[2].frontSideSpriteIndex];

		time = 0;
		while (time < 1) {
			time += Time.deltaTime / rate;
			myDisplayCards[0].rectTransform.localScale = Vector3.Lerp(targetScale, currentScale, time);
			myDisplayCards[1].rectTransform.localScale = Vector3.Lerp(targetScale, currentScale, time);
			myDisplayCards[2].rectTransform.localScale = Vector3.Lerp(targetScale, currentScale, time);
			yield return null;
		}

		StartCoroutine(SendDisplayCardsBackToOrignalPosition());
	}

	IEnumerator SendDisplayCardsBackToOrignalPosition() {
		Vector3 leftCardInitialPosition = myDisplayCards[0].rectTransform.position;
		Vector3 leftCardInitialRotation = myDisplayCards[0].rectTransform.eulerAngles;

		Vector3 rightCardInitialPosition = myDisplayCards[2].rectTransform.position;
		Vector3 rightCardInitialRotation = myDisplayCards[2].rectTransform.eulerAngles;


		Vector3 leftCardfinalPosition = displayCardPositions[0].position;
		Vector3 leftCardfinalRotation = displayCardPositions[0].eulerAngles;

		Vector3 rightCardfinalPosition = displayCardPositions[2].position;
		// After the gather step the right card's angle reads near 0 again; subtracting 360 from
		// the slot's angle, e.g. 350 to -10, keeps the turn short.
		Vector3 rightCardfinalRotation = displayCardPositions[2].eulerAngles - new Vector3(0, 0, 360);


		float time = 0;
		float rate = 0.3f;
		while (time < 1) {
			time += Time.deltaTime / rate;
			myDisplayCards[0].rectTransform.position = Vector3.Lerp(leftCardInitialPosition, leftCardfinalPosition, time);
			myDisplayCards[2].rectTransform.position = Vector3.Lerp(rightCardInitialPosition, rightCardfinalPosition, time);

			myDisplayCards[0].rectTransform.eulerAngles = Vector3.Lerp(leftCardInitialRotation, leftCardfinalRotation, time);
			myDisplayCards[2].rectTransform.eulerAngles = Vector3.Lerp(rightCardInitialRotation, rightCardfinalRotation, time);
			yield return null;

		}
	}

	IEnumerator ChangePlayingChipsTextOverTime(float playingChips) {
		// Counts from the number currently shown, so the label must already hold a parseable
		// number or float.Parse throws.
		float initialChips = float.Parse(text_playingChips.text);
		float targetchips = playingChips;
		float time = 0;
		float rate = 1;


		while (time < 1) {
			time += Time.deltaTime / rate;
			// The cast truncates: going from 100 to 50, halfway shows 75 and a frame at 74.6 shows
			// 74.
			text_playingChips.text = ((int)Mathf.Lerp(initialChips, targetchips, time)).ToString();
			yield return null;
		}

		// Only after the count ends is the new value stored in MyManager.
		MyManager.Instance.SetPlayingChips(targetchips);
	}

	public void SeeCards() {
		button_SeeCards.gameObject.SetActive(false);
		// The card animation runs locally while the request for this seat goes to the master
		// client.
		StartCoroutine(CoincideSideCardsWithCentreCard());
		NetworkManager.Instance.RequestMasterClientToSeeCardsOnNetwork(MyManager.Instance.turnIndex);
	}

	public void LeaveRoom() {
		// The seat is freed on the network before PhotonNetwork.LeaveRoom is called, while this
		// client is still in the room.
		NetworkManager.Instance.EmptySeatOnNetwork(MyManager.Instance.turnIndex);
		PhotonNetwork.LeaveRoom(true);
		SeatsManager.Instance.ResetAllSeats();
		UIManager.Instance.Hide_GameView();
		menuPanel.SetActive(false);
		UIManager.Instance.MainMenuCanvas.gameObject.SetActive(true);
		// Stopping these coroutines halts any round or card animations still running from the
		// table being left.
		NetworkManager.Instance.StopAllCoroutines();
		GameManager.Instance.StopAllCoroutines();
		CardsManager.Instance.StopAllCoroutines();

		for (int i = 0; i < PlayersManager.Instance.allPlayers.Length; i++) {
			PlayersManager.Instance.GetPlayer(i).gameObject.SetActive(false);
		}
	}

	public void OnClick_MenuButton() {
		// Toggles the in-game menu panel on each click.
		if (menuPanel.activeSelf) {
			menuPanel.SetActive(false);
		} else {
			menuPanel.SetActive(true);
		}
	}
}
