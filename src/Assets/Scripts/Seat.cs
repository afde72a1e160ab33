/*
 * Marks a seat by its index and whether it is taken.
 */
using UnityEngine;

public class Seat : MonoBehaviour
{
	[Header("Seat Properties")]
	public int seatIndex;
	public bool isTaken;
}
