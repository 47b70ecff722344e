using UnityEngine;

/// <summary>
/// One bike in the save: whether it is still to be bought, its speed, how often it was upgraded and
/// the price of each upgrade.
/// </summary>
[System.Serializable]
public class BikeData
{
	public bool locked;
	public int speed;
	public int upgradeCount;
	public int[] upgradePrices;
}
