/*
 * Passes the join-game button press to NetworkManager to join a room.
 */
using UnityEngine;

public class HomeView : MonoBehaviour {
	public void OnJoinGameClicked() {
		NetworkManager.Instance.JoinRoom();
	}
}
