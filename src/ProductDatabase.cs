using UnityEngine;

/// <summary>
/// The coin packs the premium shop sells and how many coins each gives.
/// </summary>
public class ProductDatabase : MonoBehaviour
{
	public enum CoinsPackagesEnum
	{
		Coins_Pack_1,
		Coins_Pack_2,
		Coins_Pack_3,
		Coins_Pack_4
	}

	[Tooltip("Coins of each pack, in the order of CoinsPackagesEnum")]
	[SerializeField]
	private int[] coinsAmounts;

	public int getCoinsAmount(CoinsPackagesEnum pack)
	{
		return coinsAmounts[(int)pack];
	}
}
