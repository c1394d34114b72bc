/*
 * Labels a skin button Select or Unlock from a saved PlayerPrefs flag, and passes its skin index
 * to GameManager when pressed. The number comes from the last run of digits in the GameObject's
 * name and is one-based. For example, a button named Skin3 reads VendingMachineSkin_2_Unlocked and
 * passes 2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VendingMachineSkinButton : MonoBehaviour {

	public Text SelectUnlockButtonText;
	int Num;
	GameManager GM;
	bool Unlocked;

	void OnEnable()
	{
		GM = FindObjectOfType<GameManager> ();
		string[] numberStrings = System.Text.RegularExpressions.Regex.Split(transform.name, @"\D+");
		foreach (string value in numberStrings)
		{ int i;if (int.TryParse(value, out i)){Num = i;} }

		if (PlayerPrefs.GetInt ("VendingMachineSkin_" + (Num - 1) + "_Unlocked") == 1) {
			Unlocked = true;
			SelectUnlockButtonText.text = "Select";
		} else {
			Unlocked = false;
			SelectUnlockButtonText.text = "Unlock";
		}
	}
	
	public void SelectOrUnlockVendingMachineSkin()
	{
		GM.SelectOrUnlockVendingMachineSkin (Num-1);

	}

}
