/*
 * Sweeps a player's table chips into the main pot. The chips start moving one after another, 0.05
 * s apart. Each chip moves over about 0.2 s toward the pot's position as it was when that chip set
 * off, then jumps back to its parent's origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TableChips : MonoBehaviour
{
	public SpriteRenderer[] spriteRenderer_allTableChips;

	#region coroutines
	public void StartMovingAllChipsTowardsPot()
	{
		StartCoroutine(MoveAllChipsTowardsPotOverTime());
	}

	IEnumerator MoveAllChipsTowardsPotOverTime()
	{
		for (int i = 0; i < spriteRenderer_allTableChips.Length; i++)
		{
			StartCoroutine(MoveAChipTowardsPotOverTime(i));
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator MoveAChipTowardsPotOverTime(int chipIndex)
	{
		float time = 0f;
		float rate = 0.2f;

		Vector3 initialPosition = spriteRenderer_allTableChips[chipIndex].transform.position;
		Vector3 targetPosition = GameManager.Instance.MainPot.transform.position;

		while (time < 1)
		{
			time += Time.deltaTime / rate;
			spriteRenderer_allTableChips[chipIndex].transform.position = Vector3.Lerp(initialPosition, targetPosition, time);
			yield return null;
		}

		// Resetting the local position moves the chip back under its parent once it reaches the
		// pot.
		spriteRenderer_allTableChips[chipIndex].transform.localPosition = Vector3.zero;
	}

	#endregion
}
