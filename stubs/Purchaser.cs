// Stand-in for in-app billing (not the store): every purchase answers unpaid, and nothing is granted.
using UnityEngine;

public class Purchaser
{
	static readonly Purchaser instance = new Purchaser();
	public static Purchaser Instance { get { return instance; } }

	public void BuyInapp(int id)
	{
		Debug.Log("Purchase of product " + id + " was not paid");
	}
}
