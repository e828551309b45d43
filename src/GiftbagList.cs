/*
 * Fills the gold and gem labels of nine gift bags from one flat list of strings and hides a bag's
 * gem object when its gem text reads "x0".
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftbagList : MonoBehaviour {

	public UILabel BagGold1;
	public UILabel BagGem1;
	public UILabel BagGold2;
	public UILabel BagGem2;
	public UILabel BagGold3;
	public UILabel BagGem3;
	public UILabel BagGold4;
	public UILabel BagGem4;
	public UILabel BagGold5;
	public UILabel BagGem5;
	public UILabel BagGold6;
	public UILabel BagGem6;
	public UILabel BagGold7;
	public UILabel BagGem7;
	public UILabel BagGold8;
	public UILabel BagGem8;
	public UILabel BagGold9;
	public UILabel BagGem9;

	public GameObject GemObject1;
	public GameObject GemObject2;
	public GameObject GemObject3;
	public GameObject GemObject4;
	public GameObject GemObject5;
	public GameObject GemObject6;
	public GameObject GemObject7;
	public GameObject GemObject8;
	public GameObject GemObject9;

	/// <summary>
	/// goldAndgem中的size=18；{goldText，gemText}
	/// </summary>
	/// <param name="goldAndgem">Gold and gem.</param>
	public void SetValue(List<string> goldAndgem)
	{
		// Any other length is ignored without a message, leaving every label unchanged.
		if(goldAndgem.Count != 18) return;
		// Bag n reads its gold text at index 2(n-1) and its gem text at index 2n-1; bag 3, for
		// example, uses indices 4 and 5.
		BagGold1.text = goldAndgem[0];
		BagGem1.text = goldAndgem[1];
		BagGold2.text = goldAndgem[2];
		BagGem2.text = goldAndgem[3];
		BagGold3.text = goldAndgem[4];
		BagGem3.text = goldAndgem[5];
		BagGold4.text = goldAndgem[6];
		BagGem4.text = goldAndgem[7];
		BagGold5.text = goldAndgem[8];
		BagGem5.text = goldAndgem[9];
		BagGold6.text = goldAndgem[10];
		BagGem6.text = goldAndgem[11];
		BagGold7.text = goldAndgem[12];
		BagGem7.text = goldAndgem[13];
		BagGold8.text = goldAndgem[14];
		BagGem8.text = goldAndgem[15];
		BagGold9.text = goldAndgem[16];
		BagGem9.text = goldAndgem[17];

		// Only the exact string "x0" hides a gem object; any other text, such as "x00" or an empty
		// string, leaves it shown.
		GemObject1.SetActive(!goldAndgem[1].Equals ("x0"));
		GemObject2.SetActive(!goldAndgem[3].Equals ("x0"));
		GemObject3.SetActive(!goldAndgem[5].Equals ("x0"));
		GemObject4.SetActive(!goldAndgem[7].Equals ("x0"));
		GemObject5.SetActive(!goldAndgem[9].Equals ("x0"));
		GemObject6.SetActive(!goldAndgem[11].Equals ("x0"));
		GemObject7.SetActive(!goldAndgem[13].Equals ("x0"));
		GemObject8.SetActive(!goldAndgem[15].Equals ("x0"));
		GemObject9.SetActive(!goldAndgem[17].Equals ("x0"));
	}
}
