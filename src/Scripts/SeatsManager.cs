/*
 * Tracks which table seats are taken and drives the clickable seat markers: a free seat's marker
 * is shown, while a taken one is hidden and its avatar is applied to the player at the same index.
 * Seat state lives in each Seat's isTaken flag, reached by other scripts through the static
 * Instance set in Awake. Clicking a seat hides all markers and asks the master client over the
 * network to fill it.
 */
using System.Collections;
using UnityEngine;

public class SeatsManager : MonoBehaviour {

	public static SeatsManager Instance;

	public GameObject parent_allSeats;
	public Seat[] allSeats;

	public GameObject[] avatars;
	private void Awake() {
		Instance = this;
	}

	public void SetSeatStatus(int seatIndex, bool status) {
		allSeats[seatIndex].gameObject.SetActive(status);
	}

	public void DeactiveAllSeatsEffect() {
		StartCoroutine(WaitAndDeactivateSeats());
	}
	public void DeActivateAllSeats() {
		for (int i = 0; i < allSeats.Length; i++) {
			SetSeatStatus(i, false);
		}
	}

	public void SetSeatTaken(int seatIndex, int avatarIndex) {
		allSeats[seatIndex].isTaken = true;
		allSeats[seatIndex].gameObject.SetActive(false);

		//set avatar
		PlayersManager.Instance.GetPlayer(seatIndex).info.sprite_Avatar.sprite = StaticObjects.Instance.avatarIcons[avatarIndex];
	}

	public void SetSeatEmpty(int seatIndex) {
		// Negative indexes are ignored, so -1, used elsewhere for no seat, does nothing here.
		if (seatIndex > -1) {
			allSeats[seatIndex].isTaken = false;
			allSeats[seatIndex].gameObject.SetActive(true);
		}
	}

	public void SetAllBotSeatsEmpty() {
		for (int i = 0; i < allSeats.Length; i++) {
			if (PlayersManager.Instance.IsPlayerBot(i)) {
				SetSeatEmpty(i);
			}
		}
	}

	public bool IsSeatTaken(int seatIndex) {
		return allSeats[seatIndex].isTaken;
	}

	public int GetNumberOfSeatsTaken() {
		int returnValue = 0;
		for (int i = 0; i < allSeats.Length; i++) {
			if (allSeats[i].isTaken) {
				returnValue++;
			}
		}
		return returnValue;
	}

	public void ResetAllSeats() {
		for (int i = 0; i < allSeats.Length; i++) {
			SetSeatEmpty(i);
		}
	}

	/// <summary>
	/// Keeps drawing random indexes until one is free; returns -1 when every seat is taken, since
	/// the loop then never runs.
	/// </summary>
	public int GetRandomEmptySeat() {
		int randomSeatIndex = -1;
		while (GetNumberOfSeatsTaken() < allSeats.Length) {
			randomSeatIndex = Random.Range(0, allSeats.Length);
			if (!IsSeatTaken(randomSeatIndex)) {
				break;
			}
		}
		return randomSeatIndex;
	}

	IEnumerator WaitAndDeactivateSeats() {
		for (int i = 0; i < allSeats.Length; i++) {
			StartCoroutine(SeatDeActivateEffect(i));
		}
		// Each seat animates on its own coroutine; after 0.3 s all seats are switched off in one
		// pass.
		yield return new WaitForSeconds(0.3f);
		DeActivateAllSeats();
	}

	IEnumerator SeatDeActivateEffect(int seatIndex) {
		Vector3 currentScale = new Vector3(2, 2, 2);
		Vector3 finalScale = new Vector3(2.5f, 2.5f, 2.5f);

		float time = 0;
		float rate = 0.15f;
		// time advances by deltaTime / rate, so this phase grows the seat from scale 2 to 2.5 in
		// about 0.15 s, and the next shrinks it to zero in about 0.3 s.
		while (time < 1) {
			time += Time.deltaTime / rate;
			allSeats[seatIndex].transform.localScale = Vector3.Lerp(currentScale, finalScale, time);
			yield return null;
		}

		time = 0;
		rate = 0.3f;

		currentScale = new Vector3(2.5f, 2.5f, 2.5f);
		finalScale = Vector3.zero;

		while (time < 1) {
			time += Time.deltaTime / rate;
			allSeats[seatIndex].transform.localScale = Vector3.Lerp(currentScale, finalScale, time);
			yield return null;
		}
		allSeats[seatIndex].gameObject.SetActive(false);
		// Scale is put back to 2 so the seat appears at its normal size when shown again.
		allSeats[seatIndex].transform.localScale = new Vector3(2, 2, 2);

	}

	public void OnSeatClicked(int seatIndex) {
		parent_allSeats.gameObject.SetActive(false);
		NetworkManager.Instance.RequestMasterClientToFillSeatOnNetwork(seatIndex, PhotonNetwork.player.ID, MyManager.Instance.avatarIndex);
	}

}
