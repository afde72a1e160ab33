/*
 * Holds one seat's round state (flags, hand, chips and table anchors) and handles that player's
 * cards. The hand methods rearrange cards, place them at the seat's table positions, turn a card
 * face up using SpritesManager, or tint the whole hand grey. botChips is a separate store kept
 * only through its setter and getter.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public int index;
	public bool isActiveForCurrentRound;
	public bool isBlind;
	public bool isAllIn;
	public bool isPacked;
	public bool isBot;
	public Info info;
	public int potIndexAtAllIn;
	public Card[] cardsInHand;
	public float weightInHand;

	public Transform[] transform_cardPositionsOnTable;
	public TableChips tableChips;
	public Transform transform_sidePot;
	public Transform avatarPos;
	public float botChips;


	public void SetBotChips(float chips)
    {
        botChips = chips;
    }

	public float GetBotChips()
    {
		return botChips;
    }
	#region Play 

	#region Cards

	/// <summary>
	/// Exchange sort for exactly three non-null cards, ordered by card_weight. Weights 9,2,5 become
	/// 2,9,5 and then 2,5,9.
	/// </summary>
	public void ArrangeCardsInHandInAscendingOrder()
	{
		for (int i = 0; i < 2; i++)
		{
			for (int j = i + 1; j < 3; j++)
			{
				if (cardsInHand[i].card_weight > cardsInHand[j].card_weight)
				{
					Card c = cardsInHand[i];
					cardsInHand[i] = cardsInHand[j];
					cardsInHand[j] = c;
				}
			}
		}
	}

	public void PutCardsInTableToRespectivePositions()
	{
		for (int i = 0; i < cardsInHand.Length; i++)
		{
			// Expects at least as many table positions as cards in hand.
			cardsInHand[i].transform.position = transform_cardPositionsOnTable[i].position;
			cardsInHand[i].transform.rotation = transform_cardPositionsOnTable[i].rotation;
		}
	}

	public void SetFrontSideSpriteOfCard( int cardIndex)
	{
		// Null slots are skipped, so a missing card leaves the hand unchanged.
		if (cardsInHand[cardIndex] != null)
		{
			cardsInHand[cardIndex].GetComponent<SpriteRenderer>().sprite = SpritesManager.Instance.allCardsFrontSides[cardsInHand[cardIndex].frontSideSpriteIndex];

		}
	}

	public void SetAllCardsColorToGrey()
	{
		for(int i = 0; i < 3; i++)
		{
			SetColorOfCardToGrey(cardsInHand[i]);
		}
	}

	public void SetColorOfCardToGrey(Card card)
	{
		card.GetComponent<SpriteRenderer>().color = Color.grey;
	}
	#endregion

	#region Chips

	#endregion

	#endregion
}
