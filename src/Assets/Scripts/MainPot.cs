/*
 * Controls a fixed set of pot objects: their stored totals, visibility, displayed text and
 * movement. ResetAllPots puts each pot back at its local origin, hides it, zeroes it and then
 * refreshes its text, in that order. Pots are shown again one at a time with ActivatePot. Chip
 * increases animate the number. Side pots glide to a player's side-pot spot or to the player's
 * position over about a second. Each Start method only launches a coroutine, so callers get
 * control back at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainPot : MonoBehaviour
{
	public SinglePot[] allPots;

	#region pots
	public void ResetAllPots()
	{
		ResetPositionOfAllPots();
		DeactivateAllPots();
		EmptyAllPots();
		SetTextMeshForAllPots(); 
	}

	public void ResetPositionOfAllPots()
	{
		for(int i = 0; i < allPots.Length; i++)
		{
			allPots[i].transform.localPosition =  Vector3.zero;
		}
	}

	public void EmptyAllPots()
	{
		for(int i = 0; i < allPots.Length; i++)
		{
			allPots[i].totalAmount = 0f;
		}
	}

	public void SetTextMeshForAllPots()
	{
		for (int i = 0; i < allPots.Length; i++)
		{
			allPots[i].SetTotalAmountTextMesh();
		}
	}

    public void SetTextMeshForPot(int potIndex)
    {
        allPots[potIndex].SetTotalAmountTextMesh();
    }

	public void DeactivateAllPots()
	{
		for(int i = 0; i < allPots.Length; i++)
		{
			allPots[i].gameObject.SetActive(false);
		}
	}

	public void ActivatePot(int potIndex)
	{
		allPots[potIndex].gameObject.SetActive(true);
	}

	/// <summary>
	/// Changes only the stored total; the text stays as it is until SetTextMeshForPot or
	/// SetTextMeshForAllPots runs.
	/// </summary>
	public void SetChipsInPot(int potIndex, float amount)
	{
		allPots[potIndex].totalAmount = amount;
	}

    public void StartIncreasingChipsInPot(int potIndex, float chipsToAdd)
	{
		StartCoroutine(IncreaseChipsInPotOverTime(potIndex, chipsToAdd));
	}

	public void StartSendingSidePotTowardsPlayer(int potIndex, int playerIndex)
	{
		StartCoroutine(SendSidePotTowardsPlayerOverTime(potIndex, playerIndex));
	}

	public void StartGivingSidePotToPlayer(int potIndex, int playerIndex)
	{
		StartCoroutine(GiveSidePotToPlayerOverTime(potIndex, playerIndex));
	}
	#endregion

	#region coroutines
	IEnumerator IncreaseChipsInPotOverTime(int potIndex, float chipsToAdd)
	{

		float currentChips = allPots[potIndex].totalAmount;
		float targetChips = allPots[potIndex].totalAmount + chipsToAdd;

		float time = 0f;
		float rate = 0.5f;

		float amount = allPots[potIndex].totalAmount;
		// The floored total is stored before the animation starts, so anything reading totalAmount
		// sees the final value at once. Adding 50.7 to 100 stores 150, while the text counts up
		// from 100 over about 0.5 s.
		allPots[potIndex].totalAmount = Mathf.Floor(targetChips);

		while (time < 1)
		{
			time += Time.deltaTime / rate;
			amount = Mathf.Lerp(currentChips, targetChips, time);
			allPots[potIndex].textMesh_totalAmount.text = Mathf.Floor(amount).ToString();
			yield return null;
		}
		// Leaves the text showing the stored, floored total.
		SetTextMeshForPot(potIndex);
	}

	IEnumerator SendSidePotTowardsPlayerOverTime(int potIndex, int playerIndex)
	{
		Vector3 initialPosition = allPots[potIndex].transform.position;
		Vector3 finalPosition = PlayersManager.Instance.GetSidePotPositionOfPlayer(playerIndex);

		float time = 0f;
		float rate = 1f;

		// Mathf and Vector3 Lerp clamp t to 1, so the last frame puts the pot exactly at the
		// target without a separate snap.
		while (time < 1)
		{
			time += Time.deltaTime / rate;
			allPots[potIndex].transform.position = Vector3.Lerp(initialPosition, finalPosition, time);
			yield return null;
		}
	}

	IEnumerator GiveSidePotToPlayerOverTime(int potIndex, int playerIndex)
	{
		Vector3 initialPosition = allPots[potIndex].transform.position;
		Vector3 finalPosition = PlayersManager.Instance.GetPlayerPosition(playerIndex);

		float time = 0f;
		float rate = 1f;

		while (time < 1)
		{
			time += Time.deltaTime / rate;
			allPots[potIndex].transform.position = Vector3.Lerp(initialPosition, finalPosition, time);
			yield return null;
		}
	}
	#endregion
}
