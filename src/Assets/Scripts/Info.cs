/*
 * Shows one seat's player name, chip count, previous move, blind status and avatar on text meshes.
 * The player and bot initialisers both read the name and the "Chips1" custom property of the
 * Photon player with the given id, then reset the previous move to "-". The blind status is set
 * only through its own setter. The chip text goes through SetPlayerChipsText, which uses
 * GameManager to pick the display format.
 */
using UnityEngine;

public class Info : MonoBehaviour
{
	public TextMesh textMesh_playerName;
	public TextMesh textMesh_previousMove;
	public TextMesh textMesh_blindStatus;
	public TextMesh textMesh_playerChips;
	public SpriteRenderer sprite_Avatar;

	public void InitializePlayerInfoTexts(int photonId)
	{
		string playerName = PhotonPlayer.Find(photonId).NickName;
		// The unboxing cast needs "Chips1" to be stored as a float; any other boxed type throws.
		float playerChipsCount = (float)PhotonPlayer.Find(photonId).CustomProperties["Chips1"];
		string playerPreviousMove = "-";

		textMesh_playerName.text = playerName;
		SetPlayerChipsText(playerChipsCount);
		textMesh_previousMove.text = playerPreviousMove;

	}

	public void InitializeBotInfoTexts(int photonId)
	{
		string playerName = PhotonPlayer.Find(photonId).NickName;
		float playerChipsCount = (float)PhotonPlayer.Find(photonId).CustomProperties["Chips1"];
		string playerPreviousMove = "-";


		textMesh_playerName.text = playerName;
		SetPlayerChipsText(playerChipsCount);
		textMesh_previousMove.text = playerPreviousMove;
	}

	public void SetPlayerNameText( string name)
	{
		textMesh_playerName.text = name;
	}

	public string GetPlayerName()
	{
		return textMesh_playerName.text;
	}
	/// <summary>
	/// Only in public matches are large amounts shortened, with two decimals: 12,345,678 becomes
	/// "1.23 Cr" and 2,500,000 becomes "25.00 L". Amounts under 100,000, and every amount in other
	/// matches, show in full.
	/// </summary>
	public void SetPlayerChipsText(float chips)
	{
		string InrAbbr = chips.ToString();
		if (GameManager.Instance.isPublicMatch)
		{
			if(chips >= 10000000f)
			{
				Debug.Log("values set to notation----------------");
				InrAbbr = (chips / 10000000f).ToString("F2") + " Cr";
			}
			else if (chips >= 100000f && chips < 10000000f)
			{
				InrAbbr = (chips / 100000f).ToString("F2") + " L";
			}
			else
			{
				InrAbbr = chips.ToString();
			}
		}
		textMesh_playerChips.text = InrAbbr;
	}
	

	public void SetPreviosMoveText(string previousMove)
	{
		textMesh_previousMove.text = previousMove;
	}

	public void SetBlindStatusText(string blindStatus)
	{
		textMesh_blindStatus.text = blindStatus;
	}

}
