/*
 * Declares a delegate that merges two GP_Snapshot values into one, and serializable pairs that map
 * an RCAchievement to an id or to another achievement it reveals.
 */
using UnityEngine;
using System;

public delegate GP_Snapshot ConflictResolver(GP_Snapshot snapBaseData, GP_Snapshot snapSecondData);
	
	[Serializable]
	public struct AchievementsCfg
	{
		public RCAchievement achievementEnum;
		public string achievementId;
	}
		
	[Serializable]
	public struct AchivementReveal
	{
		public RCAchievement achivementTrigger;
		public RCAchievement achivementToReveal;
	}
