/*
 * Turns upgrade levels into progress values from 0 to 1 for each type and maps them onto a min-max
 * range.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeToMultiplierAdapter
{
	private const int MAX_UPGRADE_LEVEL = 20;

	List<UpgradeWithMultiplier> multipliersByType;
	
	float coinChanceMultiplier;
	float coinNumberMultiplier;
	float pickupMagnetSizeMultiplier;
	float energyStorageMultiplier;

	public UpgradeToMultiplierAdapter()
	{
		multipliersByType = new List<UpgradeWithMultiplier>();
	}
	
	public UpgradeToMultiplierAdapter(List<UpgradeInfo> upgradesList)
	{
		multipliersByType = new List<UpgradeWithMultiplier>();
		fillList(upgradesList);
	}
	
	public float GetMultiplier(UpgradeEnum type) 
	{
		var obj = multipliersByType.Find(x=>x.type == type);
		if (obj != null) 
		{
			return obj.MultiplierValue;
		}
		// A type without an entry counts as level 0, so GetValue yields minValue.
		return 0f;
	}
	
	public float GetValue(UpgradeEnum type, float minValue, float maxValue) 
	{
		float mult = GetMultiplier(type);
		float range = maxValue - minValue;
		float mutipliedRange = mult * range;
		
		// Linear interpolation. For example, progress 0.5 with min 1 and max 3 gives 2.
		return minValue + mutipliedRange;
	}
	
	void fillList(List<UpgradeInfo> list)
	{
		foreach (var item in list) 
		{
			// If a type appears twice, Find uses the first entry.
			multipliersByType.Add(new UpgradeWithMultiplier(item.type,item.GetCurrentLevel()));
		}
	}
	
	class UpgradeWithMultiplier 
	{
		public UpgradeEnum type;
		public float MultiplierValue;
		
		public UpgradeWithMultiplier() 
		{
		}
		
		public UpgradeWithMultiplier(UpgradeEnum type, int level) 
		{
			this.type = type;
			// Level divided by 20, clamped to 0..1. Level 10 gives 0.5, and level 25 gives 1.
			MultiplierValue = level/(float)MAX_UPGRADE_LEVEL;
			MultiplierValue = Mathf.Clamp(MultiplierValue,0f,1f);
		}
	}
}
