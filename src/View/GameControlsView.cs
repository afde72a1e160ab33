/*
 * Drives the local player's turn buttons: pack, side show or show, and a bet that is either the
 * base blind or chaal stake or double it. On enable, when the local player is active, it picks the
 * show options and the stake, then caps the stake at the player's chips, turning it into an
 * all-in. Each button sends its request to the master client over the network.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControlsView : MonoBehaviour {
	public Button Button_pack;
	public Button Button_sideShow;
	public Button Button_show;
	public Button Button_minusPlayAmount;
	public Button Button_makePlay;
	public Text Text_typeOfPlay;
	public Text Text_playAmount;
	public Button Button_plusPlayAmount;
	public float moveAmount;

	private void OnEnable() {
		if (MyManager.Instance.IsMyPlayerActive()) {
			SetShowOptions();
			SetTypeOfPlay();
		}
	}

	public void SetShowOptions() {
		// With exactly two players still in who are not all-in, a full show replaces side show.
		if (PlayersManager.Instance.TotalPlayersNotPackedAndNotAllIn() == 2) {
			Button_sideShow.gameObject.SetActive(false);
			Button_show.gameObject.SetActive(true);
		} else {
			Button_sideShow.gameObject.SetActive(true);
			Button_show.gameObject.SetActive(false);

			Player playerBeforeMe = MyManager.Instance.GetActivePlayerBeforeMyPlayer();
			// Side show stays disabled if the previous active player is all-in or blind, or if
			// fewer than three rounds have had every player's cards seen.
			if (playerBeforeMe.isAllIn || playerBeforeMe.isBlind) {
				Button_sideShow.interactable = false;
			} else if (GameManager.Instance.roundsWithAllPlayerSeenCards < 3) {
				Button_sideShow.interactable = false;
			} else {
				Button_sideShow.interactable = true;
			}
		}
	}

	public void SetTypeOfPlay() {
		if (PlayersManager.Instance.IsPlayerBlind(MyManager.Instance.turnIndex)) {
			Text_typeOfPlay.text = "Blind";
			Button_makePlay.GetComponent<Image>().sprite = SpritesManager.Instance.sprite_blindButton;
			moveAmount = GameManager.Instance.blindValue;
		} else {
			Text_typeOfPlay.text = "Chaal";
			Button_makePlay.GetComponent<Image>().sprite = SpritesManager.Instance.sprite_chaalButton;
			moveAmount = GameManager.Instance.chaalValue;
		}
		Text_playAmount.text = moveAmount.ToString();
		// The stake starts at the base amount, so only raising is allowed.
		Button_minusPlayAmount.interactable = false;
		Button_plusPlayAmount.interactable = true;
		CheckForAllIn();
	}

	void CheckForAllIn() {
		// Example: chaal 20 with 15 chips caps the stake at 15, shows All-In, and disables both
		// show buttons.
		if (MyManager.Instance.playingChips <= moveAmount) {
			moveAmount = MyManager.Instance.playingChips;
			Button_plusPlayAmount.interactable = false;
			Text_typeOfPlay.text = "All-In";
			Text_playAmount.text = moveAmount.ToString();

			Button_show.interactable = false;
			Button_sideShow.interactable = false;
		} else {
			Button_show.interactable = true;
		}
	}

	public void Pack() {
		NetworkManager.Instance.ShowDealerMessageOnPackOnNetwork(PlayersManager.Instance.GetPlayer(MyManager.Instance.turnIndex).info.GetPlayerName());
		NetworkManager.Instance.RequestMasterClientToPackOnNetwork(MyManager.Instance.turnIndex);
		gameObject.SetActive(false);
	}

	public void SideShow() {
		NetworkManager.Instance.RequestMasterClientToSideShowOnNetwork(MyManager.Instance.turnIndex);
		gameObject.SetActive(false);
	}

	public void Show() {
		NetworkManager.Instance.ShowDealerMessageOnShowOnNetwork(PlayersManager.Instance.GetPlayer(GameManager.Instance.currentTurnIndex).info.GetPlayerName());
		NetworkManager.Instance.RequestMasterClientToMoveChipsInPotOnNetwork(MyManager.Instance.turnIndex);
		NetworkManager.Instance.RequestMasterClientToShowOnNetwork();
		gameObject.SetActive(false);
	}

	public void PlusMoveAmount() {
		Button_minusPlayAmount.interactable = true;
		Button_plusPlayAmount.interactable = false;

		if (PlayersManager.Instance.IsPlayerBlind(MyManager.Instance.turnIndex)) {
			moveAmount = GameManager.Instance.blindValue * 2;
		} else {
			moveAmount = GameManager.Instance.chaalValue * 2;
		}

		// Capping runs before the text update so the label shows the capped amount.
		CheckForAllIn();

		Text_playAmount.text = moveAmount.ToString();
	}
	public void MinusMoveAmount() {
		Button_minusPlayAmount.interactable = false;
		Button_plusPlayAmount.interactable = true;

		if (PlayersManager.Instance.IsPlayerBlind(MyManager.Instance.turnIndex)) {
			Text_typeOfPlay.text = "Blind";
			moveAmount = GameManager.Instance.blindValue;
		} else {
			Text_typeOfPlay.text = "Chaal";
			moveAmount = GameManager.Instance.chaalValue;
		}

		// CheckForAllIn may have disabled side show at the doubled stake; SetShowOptions works its
		// state out again before the new check.
		SetShowOptions();
		CheckForAllIn();

		Text_playAmount.text = moveAmount.ToString();
	}

	public void MakeMove() {
		bool isAllIn = false;
		// All-in holds only when chips exactly equal the stake, which CheckForAllIn ensures
		// whenever the stake was capped.
		if (MyManager.Instance.playingChips == moveAmount) {
			isAllIn = true;
		}

		NetworkManager.Instance.ShowDealerMessageOnMakeMoveOnNetwork(PlayersManager.Instance.GetPlayer(MyManager.Instance.turnIndex).info.GetPlayerName(), MyManager.Instance.IsMyPlayerBlind());
		NetworkManager.Instance.RequestMasterClientToMoveChipsInPotOnNetwork(MyManager.Instance.turnIndex);
		NetworkManager.Instance.RequestMasterClientToMakeMoveOnNetwork(MyManager.Instance.turnIndex, moveAmount, PlayersManager.Instance.IsPlayerBlind(MyManager.Instance.turnIndex), isAllIn);
	}

}
