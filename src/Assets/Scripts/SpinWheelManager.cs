/*
 * Runs a daily prize wheel. A click draws a random number, maps it to a wheel slot and starts
 * SpinTheWheel. SpinTheWheel turns the spinner along a curve, adds that slot's prize to blue
 * chips, saves the balance and spin time, and sets a one-day wait. While spinTimeLeft is above
 * zero, Update disables the button and shows a countdown, and the spinning flag blocks a second
 * spin during a spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpinWheelManager : MonoBehaviour {

	public static SpinWheelManager Instance;
	bool spinning = false;
	public Text WinItemText;
	public List<AnimationCurve> animationCurves;
	public List<int> prize;
	public Transform spinner;
	public GameObject WinPanel;
	public Text SpintimeleftText;
	public Button spinButton;
	int randomTime;
	int itemNumber;
	int randomItem;
	int itemValue;
	float anglePerItem;
	public Text mainMenuChips;


	void Awake () {
		Instance = this;
	}

	void OnEnable()
	{
		spinning = false;
		itemValue = 0;
		// Integer division happens before the float conversion, so 12 prizes give 30 degrees and 7
		// prizes give 51.
		anglePerItem = 360 / prize.Count;
		spinner.transform.eulerAngles = new Vector3(0, 0, 0);
		if (DataManager.Instance.spinTimeLeft > 0)
			spinButton.interactable = false;
		else
			spinButton.interactable = true;
	}
	
	void Update () {
		if(DataManager.Instance.spinTimeLeft>0){
			spinButton.interactable = false;
			ShowTime();
		}
		else
		{
			spinButton.interactable = true;
			SpintimeleftText.text = "Spin Now !!!";
		}
	}

	void ShowTime()
	{
		// Splits the remaining seconds into hours, minutes and seconds without zero padding: 3725
		// gives "1 : 2 : 5".
		int hours = (int)(DataManager.Instance.spinTimeLeft / (3600)); 
		int minutes = (int)((DataManager.Instance.spinTimeLeft % (3600)) / 60); 
		int seconds = (int)((DataManager.Instance.spinTimeLeft % (3600)) % 60); 
		SpintimeleftText.text = "Next Spin Available In : " + hours + " : " + minutes + " : " + seconds;
	}


	public void OnClickSpinButton()
	{
		
		if (!spinning)
		{
			randomTime = 3;
			// Range returns 0 to 999, and each band picks a 1-based slot and its label. The bands
			// differ in size: 0 to 160 covers 161 values, 961 to 975 and 976 to 990 cover 15 each,
			// and the final band 991 to 999 covers 9.
			randomItem=UnityEngine.Random.Range(0, 1000);
			Debug.Log ("random item : " + randomItem);
			if(0<=randomItem && randomItem<=160)
			{
				itemNumber = 1;
				WinItemText.text = "1000";
				Debug.Log (1);
			}
			else if(161<=randomItem && randomItem<=320)
			{
				itemNumber = 2;
				WinItemText.text = "2000";
				Debug.Log (2);
			}
			else if(321<=randomItem && randomItem<=480)
			{
				itemNumber = 3;
				WinItemText.text = "3000";
				Debug.Log (3);
			}
			else if(481<=randomItem && randomItem<=560)
			{
				itemNumber = 4;
				WinItemText.text = "4000";
				Debug.Log (4);
			}
			else if(561<=randomItem && randomItem<=640)
			{
				itemNumber = 10;
				WinItemText.text = "4000";
				Debug.Log (10);
			}
			else if(641<=randomItem && randomItem<=720)
			{
				itemNumber = 5;
				WinItemText.text = "8000";
				Debug.Log (5);
			}
			else if(721<=randomItem && randomItem<=800)
			{
				itemNumber = 11;
				WinItemText.text = "8000";
				Debug.Log (11);
			}
			else if(801<=randomItem && randomItem<=900)
			{
				itemNumber = 9;
				WinItemText.text = "10k";
				Debug.Log (9);
			}
			else if(901<=randomItem && randomItem<=960)
			{
				itemNumber = 6;
				WinItemText.text = "20k";
				Debug.Log (6);
			}
			else if(961<=randomItem && randomItem<=975)
			{
				itemNumber = 7;
				WinItemText.text = "50k";
				Debug.Log (7);
			}
			else if(976<=randomItem && randomItem<=990)
			{
				itemNumber = 12;
				WinItemText.text = "50k";
				Debug.Log (12);
			}
			else{
				itemNumber = 8;
				WinItemText.text = "75k";
				Debug.Log (8);
			}
			// The decrement makes the slot 0-based, so it can index prize and set the wheel
			// offset.
			itemNumber--;
			// The target is three full turns, plus the slot offset, plus 1800 more degrees. With
			// itemNumber 4 and 30 degrees per item, that is 1080 + 120 + 1800 = 3000, and the spin
			// lasts 15 seconds.
			float maxAngle =360*randomTime + (itemNumber * anglePerItem);
			maxAngle += 1800;
			StartCoroutine(SpinTheWheel(5*randomTime, maxAngle));

		}
			
	}

	IEnumerator SpinTheWheel(float time, float maxAngle)
	{
		spinning = true;

		float timer = 0.0f;
		float startAngle = spinner.transform.eulerAngles.z;
		// Subtracting the start angle makes the final absolute angle equal the requested maxAngle,
		// wherever the wheel starts.
		maxAngle = maxAngle - startAngle;

		// Only the first curve in the list is evaluated. Its value at the elapsed fraction scales
		// the total turn.
		int animationCurveNumber = 0;

		while (timer < time)
		{
			//to calculate rotation		
			float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);			
			spinner.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
			timer += Time.deltaTime;
			yield return 0;
		}

		// Snapping to the exact end angle is needed because the last frame's fraction stays below
		// 1.
		spinner.transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
		spinning = false;
		Debug.Log ("Prize: " + prize [itemNumber]);
		WinPanel.SetActive (true);
		Debug.Log("blue chips : " + DataManager.Instance.ud.blueChips);
		// The balance is parsed as a double, increased by the prize and written back as a string.
		// The display uses the same Cr and L thresholds as the main menu.
		double tempBlueChips=double.Parse(DataManager.Instance.ud.blueChips);
		tempBlueChips = tempBlueChips + prize [itemNumber];
		DataManager.Instance.ud.blueChips = ""+tempBlueChips;
		if(tempBlueChips>=10000000.00f)
			mainMenuChips.text=(tempBlueChips / 10000000.00f).ToString("F2") + " Cr";
		else if(tempBlueChips>=100000.00f && tempBlueChips< 10000000.00f)
			mainMenuChips.text=(tempBlueChips / 100000.00f).ToString("F2") + " L";
		else
			mainMenuChips.text = tempBlueChips.ToString();
		DataManager.Instance.BlueChips_UpdateinDB ();
		FirebaseManager.Instance.SaveLastSpinTime ();
		// Sets the wait to 86,400 seconds, which Update reads to keep the button disabled.
		DataManager.Instance.spinTimeLeft = 1 * 24 * 60 * 60;
		Invoke ("CloseSpinWin", 2f);
	}

	void CloseSpinWin(){
		WinPanel.SetActive (false);
	}


}
