/*
 * Keeps one vending row whose items are loaded from Resources by prefab name and tracked in
 * ItemsInRow. The front entry of that list is sold by BuyItem, which then spawns a replacement.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VendingRow {
	private GameManager GM;
	public GameObject[] Items;
	public Transform ItemSpawn;
	public Transform ItemDropPosition;
	public Transform[] ItemSpawns;
	public TextMesh PriceTxt;
	public GameObject Arrow;
	public int Price = 1;
	[HideInInspector]
	public bool CanBuy = true;
	public bool IsLevelItem;

	/// <summary>
	/// Cycles through Items and wraps to 0 at the end.
	/// </summary>
	int SpawnItemIndex = 0;


	/// <summary>
	/// Index 0 is the next item sold; SetVariables renumbers the entries after every change.
	/// </summary>
	private List<VendingItem> ItemsInRow = new List<VendingItem>();

	/// <summary>
	/// Writes each item's list index and row back-reference, so it must run again after every add
	/// or remove. It also finds the GameManager lazily and shows the price.
	/// </summary>
	public void SetVariables(){

		for (int i = 0; i < ItemsInRow.Count; i++) {
			ItemsInRow [i].PIVM = i;
			ItemsInRow [i].VR = this;
		}

		if (GM == null) {
			GM = GameObject.FindObjectOfType<GameManager> ();
		}

		PriceTxt.text = GM.CentsToString (Price);



	}




	/// <summary>
	/// Fills spawn points until the list holds as many items as there are points. With 3 points and
	/// 2 names, this spawns A, B, A and leaves SpawnItemIndex at 1.
	/// </summary>
	public void PlaceItems(){
		for (int i = 0; i < ItemSpawns.Length; i++) {

			if (ItemsInRow.Count >= ItemSpawns.Length) {
				break;
			}

			GameObject g = Object.Instantiate (Resources.Load ("VendingMachineItems/" + Items [SpawnItemIndex].name)) as GameObject;
			g.transform.position = ItemSpawns [i].position;
			g.transform.eulerAngles = ItemSpawns [i].eulerAngles;
			g.transform.Translate (Random.Range (-2.3f, 2.3f), Random.Range (-2.3f, 2.3f), Random.Range (-2.3f, 2.3f));
			g.transform.Rotate (Random.Range (0, 360), Random.Range (0, 360), Random.Range (0, 360));
			ItemsInRow.Add (g.GetComponent<VendingItem> ());
			SpawnItemIndex++;

			if (SpawnItemIndex >= Items.Length) {
				SpawnItemIndex = 0;
			}
		}

		SetVariables ();

		// Then spawns 123 more items at random positions inside a box. The index is incremented
		// before use, so it starts at Items[1]. These items also join ItemsInRow.
		int ItemSpawnIndex = 0;
		for (int i = 0; i < 123; i++) {
			ItemSpawnIndex++;

			if (ItemSpawnIndex >= Items.Length) {
				ItemSpawnIndex = 0;
			}

			Vector3 Pos = new Vector3 (Random.Range (-7.6f, -21.8f), Random.Range (6.6f, 12.1f), Random.Range (-4.25f, 2.3f));
			Quaternion Rot = new Quaternion (Random.Range (0, 360), Random.Range (0, 360), Random.Range (0, 360), 1);
			GameObject g = Object.Instantiate (Resources.Load ("VendingMachineItems/" + Items [ItemSpawnIndex].name), Pos, Rot) as GameObject;
			ItemsInRow.Add (g.GetComponent<VendingItem> ());
		}
		SetVariables ();
	}

	public void AddItem (){
		GameObject g = Object.Instantiate (Resources.Load ("VendingMachineItems/" + Items [SpawnItemIndex].name)) as GameObject;
		g.transform.position = ItemSpawn.position;
		g.transform.eulerAngles = ItemSpawn.eulerAngles;
		ItemsInRow.Add (g.GetComponent<VendingItem> ());
		SpawnItemIndex++;

		if (SpawnItemIndex >= Items.Length) {
			SpawnItemIndex = 0;
		}

		SetVariables ();
	}

	public void BuyItem() {
		
		Debug.Log ("BUY");

		if (GM == null) {
			GM = GameObject.FindObjectOfType<GameManager> ();
		}

		// Returns silently when money is short or CanBuy is false.
		if (GM.MoneyInVendingMachine < Price || !CanBuy) {
			return;
		}


		GM.SM.BuyitemSound ();
		GM.SM.PushItemSound ();


		GM.AddMoney (-Price);

		// Drops the front item, flags it as bought, tracks it in DroppedItems, then removes it and
		// refills the row through AddItem.
		ItemsInRow [0].transform.position = ItemDropPosition.position;
		ItemsInRow [0].Bought = true;
		GM.DroppedItems.Add (ItemsInRow [0].gameObject);
		ItemsInRow.RemoveAt (0);

		AddItem ();
		GameObject.FindObjectOfType<HandleRotation> ().enabled = true;
	}
}
