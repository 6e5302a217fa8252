using UnityEngine;

[System.Serializable]
public class Upgrade
{
    [SerializeField] private UpgradeEnum type;

    [SerializeField] int maxValue;
    [SerializeField] int minValue;
    [SerializeField] int price;

    /// <summary> Price multiplied by this number each level </summary>
    const float PRICE_MULTIPLIER = 1.2f;

    public UpgradeEnum Type
    {
        get { return type; }
    }

    /// <summary> Maximal level of the upgrade </summary>
    public int MaxValue
    {
        get { return maxValue; }
    }

    public int MinValue { get { return minValue; } }

    /// <summary> Calculates the price of upgrade </summary>
    /// <param name="level"> Level the player is going to buy on </param>
    public int GetPrice(int level)
    {
        // Level minValue+1 costs the base price; each later level costs 1.2 times the one before.
        float resultPrice = price;
        resultPrice *= Mathf.Pow(PRICE_MULTIPLIER, level - minValue - 1);
        // Rounded down to leading digits: 57.6 becomes 50 (one digit), and 1728 becomes 1700 (two
        // digits).
        int orders = (int) Mathf.Log10(resultPrice);
        // Below 10 the price is truncated to an integer; prices below 1 give orders < 0 and are
        // scaled further by the second branch.
        if (orders <= 0) resultPrice = (int) resultPrice;

        if (orders == 1) resultPrice = (int) (resultPrice / Mathf.Pow(10, orders)) * Mathf.Pow(10, orders);
        else resultPrice = (int) (resultPrice / Mathf.Pow(10, orders - 1)) * Mathf.Pow(10, orders - 1);
        
        return (int) resultPrice;
    }
}
