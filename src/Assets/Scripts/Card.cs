/*
 * Holds three public integer fields of a card, with no behaviour of its own.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
	public int card_weight;
	public int card_type;
	public int frontSideSpriteIndex;
}
