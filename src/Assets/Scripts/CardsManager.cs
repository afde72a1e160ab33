/*
 * Keeps every card object in a fixed array and, for each hand, a list of the cards still undealt
 * that shrinks as cards are drawn. Random indices come from a cryptographic generator and are
 * passed to NetworkManager; cards are then taken out of the list by index in
 * DrawCardsInHandForPlayer. ResetCards must run before dealing so that the list is full again. The
 * coroutines only move card objects on screen between the hand positions and the deck.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class CardsManager : MonoBehaviour
{
	#region Variables

	/// <summary>
	/// Set in Awake; the last CardsManager to wake is the one every other script reaches.
	/// </summary>
	public static CardsManager Instance;

	public Card[] allCards;
	public List<Card> list_playingCards;

	private static readonly RandomNumberGenerator cardRng = RandomNumberGenerator.Create();

	#endregion

	private void Awake()
	{
		Instance = this;
	}


	#region Control

	/// <summary>
	/// Refills the list in array order and turns each card face down and white again, which undoes
	/// any grey tint set earlier.
	/// </summary>
	public void ResetCards()
	{
		list_playingCards.Clear();

		for(int i = 0; i < allCards.Length; i++)
		{
			list_playingCards.Add(allCards[i]);

			allCards[i].transform.localPosition = Vector3.zero;
			allCards[i].transform.localEulerAngles = Vector3.zero;

			allCards[i].GetComponent<SpriteRenderer>().sprite = SpritesManager.Instance.cardBackSide;
			allCards[i].GetComponent<SpriteRenderer>().color = Color.white;

		}
	}

	public void DrawCardsForAllActivePlayers()
	{
		for (int i = 0; i < PlayersManager.Instance.allPlayers.Length; i++)
		{
			if (PlayersManager.Instance.IsPlayerActive(i))
			{
				// The three bounds drop by one each because DrawCardsInHandForPlayer removes a
				// card after each draw. With 52 cards the indices lie in 0..51, 0..50 and 0..49.
				int random1 = RandomCardIndex(list_playingCards.Count);
				int random2 = RandomCardIndex(list_playingCards.Count - 1);
				int random3 = RandomCardIndex(list_playingCards.Count - 2);

				NetworkManager.Instance.DrawCardsForPlayerOnNetwork(i, random1, random2, random3);
			}
		}
	}

	public void DrawCardsInHandForPlayer(int playerIndex, int card0Index, int card1Index, int card2Index)
	{
		Card card0 = DrawCard(card0Index);
		Card card1 = DrawCard(card1Index);
		Card card2 = DrawCard(card2Index);

		PlayersManager.Instance.AssingnCardsToPlayer(playerIndex, card0, card1, card2);
	}

	/// <summary>
	/// Uses rejection sampling so that every index is equally likely. For 52, uint.MaxValue % 52 is
	/// 47, so the limit is 4294967248, a multiple of 52. Values at or above it are drawn again. A
	/// bound of zero or less returns 0 without sampling.
	/// </summary>
	private static int RandomCardIndex(int maxExclusive)
	{
		if (maxExclusive <= 0)
		{
			return 0;
		}

		byte[] buffer = new byte[4];
		uint range = (uint)maxExclusive;
		uint limit = uint.MaxValue - (uint.MaxValue % range);
		uint value;
		do
		{
			cardRng.GetBytes(buffer);
			value = System.BitConverter.ToUInt32(buffer, 0);
		} while (value >= limit);

		return (int)(value % range);
	}

	Card DrawCard(int randomCardIndex)
	{
		Card card = list_playingCards[randomCardIndex];
		list_playingCards.RemoveAt(randomCardIndex);

		return card;
	}

	public void StartDistributingCards()
	{
		StartCoroutine(C_DistributeCardsToAllActivePlayer());
	}

	public void ReturnCardsOfAllPlayers()
	{
		for (int i = 0; i < PlayersManager.Instance.allPlayers.Length; i++)
		{
			StartCoroutine(C_ReturnCardsOfPlayer(i));
		}
	}

	public void StartReturningCardsOfPackedPlayer(int playerIndex)
	{
		StartCoroutine(C_ReturnCardsOfPlayer(playerIndex));
	}

	#endregion

	#region Co-routines

    /// <summary>
    /// Deals in rounds: card k goes to every active player, one card every 0.125 s, before card k+1
    /// goes to anyone.
    /// </summary>
    IEnumerator C_DistributeCardsToAllActivePlayer()
	{
		for(int k = 0; k < GameManager.Instance.cardsToBeGiven; k++)
		{
			for (int i = 0; i < PlayersManager.Instance.allPlayers.Length; i++)
			{
				if (PlayersManager.Instance.IsPlayerActive(i))
				{
					SoundManager.Instance.PlaySound(8);
					StartCoroutine(C_SendCardToPosition(PlayersManager.Instance.allPlayers[i].cardsInHand[k], PlayersManager.Instance.allPlayers[i].transform_cardPositionsOnTable[k]));
					 yield return new WaitForSeconds(0.125f);
				}
			}
		}
	}

	IEnumerator C_ReturnCardsOfPlayer(int packedPlayerIndex)
	{
		for (int j = 0; j < PlayersManager.Instance.GetPlayer(packedPlayerIndex).cardsInHand.Length; j++)
		{
			if (PlayersManager.Instance.allPlayers[packedPlayerIndex].cardsInHand[j] != null)
			{
				SoundManager.Instance.PlaySound(8);
				StartCoroutine(C_SendCardToPosition(PlayersManager.Instance.allPlayers[packedPlayerIndex].cardsInHand[j], GameManager.Instance.Deck));
			}
			// The wait also runs for empty slots, so the timing stays the same whatever slots are
			// filled.
			yield return new WaitForSeconds(0.125f);
		}
	}

	IEnumerator C_SendCardToPosition(Card card, Transform targetTransform)
	{
		if (card != null && targetTransform != null)
		{
			float time = 0f;
			// With this rate, time reaches 1 after about 0.25 s. Meanwhile the card spins about
			// 1000 degrees a second around z.
			float rate = 0.25f;

			Vector3 initialPosition = card.transform.position;

			while (time < 1)
			{
				time += Time.deltaTime / rate;
				card.transform.position = Vector3.Lerp(initialPosition, targetTransform.position, time);
				card.transform.Rotate(Vector3.forward * Time.deltaTime * 1000f);
				yield return null;
			}
			// Snaps into place after the move, because the spin leaves the card at an arbitrary
			// angle.
			card.transform.position = targetTransform.position;
			card.transform.rotation = targetTransform.rotation;
		}
	}
    #endregion
}
