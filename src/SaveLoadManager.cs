using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// Chooses between the cloud and local saves. It applies the cloud save when that wins, and
/// otherwise holds a pending conflict for the player to settle.
/// </summary>
public class SaveLoadManager : Singleton<SaveLoadManager>{

	private SaveData cloudConflictedSaveData; // after load from cloud, local data is better than cloud data, we need to resolve conflict but, at first, need to show it in SettingsScreen.
	bool isLoading = false;

	/// <summary>
	/// Loading starts only when the second of the two events arrives; the first one only sets this
	/// flag. The flag is never reset, so every later event starts a new load.
	/// </summary>
	bool firstAsyncOperationFinished = false; // we need to join OnAuthenticationChanged and OnSaveGameInitized asynchronius operation

	[System.Serializable] // must add this to enable Unity serialize system
	public class SaveData
	{
		public WorldsInfo worldsInfo;
		public ShipsInfo shipsInfo;
		public int coins;
		
		public string date;
		public string time;
		
	}
	
	void Awake()
	{
		base.Awake();
		
		// Handlers are attached before Init so that events raised by Init reach them.
		RankingCloudAdapter.OnAuthenticationChanged += ActionAuthenticationChanged;
		RankingCloudAdapter.OnSaveGameInitized += ActionSaveGameInitized;
		RankingCloudAdapter.OnSaveSuccessfullyLoaded += LoadGame;
		RankingCloudAdapter.OnSaveLoadFailed += ActionSaveLoadFailed;

		Singleton<RankingCloudAdapter>.Instance.p_saveGameInstance.Init();

		GameManager.OnResultScreenWillShow += ReceivedResultScreeWillShow;
	}

	void ActionSaveLoadFailed()
	{
		// Without this, IsLoading would keep reporting true after a failed load.
		isLoading = false;
	}

	public void StartLoadingGameSave()
	{
		var savedGames = Singleton<RankingCloudAdapter>.Instance.p_saveGameInstance;

		if (savedGames.p_IsAuthenticated)
		{
			savedGames.StartLoadingSavedGames(ConflictResolver);
			isLoading = true;
		}
	}

	public void PrepareDataAndSave()
	{
		Debug.Log("UNITYXXX: SAVEING");

		// While a conflict is pending, saving is skipped so the local state does not overwrite the
		// cloud copy before the player chooses.
		if (IsConflict())
			return;

		SaveData saveData = GetLocalSaveData();

		string strData = string.Empty;
		strData = Serializer.SaveToString(saveData);

		if (Singleton<RankingCloudAdapter>.Instance.p_saveGameInstance.p_IsAuthenticated)
			Singleton<RankingCloudAdapter>.Instance.p_saveGameInstance.SaveGame(strData);

		Debug.Log("XXX PrepareDataAndSave");
	}

	public void LoadGame()
	{
		var savedGames = Singleton<RankingCloudAdapter>.Instance.p_saveGameInstance;
		
		// A null state returns early and leaves isLoading unchanged.
		if (savedGames.p_loadedGamestate == null)
			return;

		cloudConflictedSaveData = null;

		SaveData cloudSaveData = Serializer.LoadFromString<SaveData>(savedGames.p_loadedGamestate);
		SaveData localSaveData = GetLocalSaveData();

		SaveData bestSaveData = GetBestSave(cloudSaveData, localSaveData);

		// If the local save wins, nothing is applied because the local state is already active.
		if (bestSaveData == cloudSaveData) // cloud save is the better one
			ApplySaveData(cloudSaveData); // make it active

		if (bestSaveData == null) // first conflict resolver does not solve conflict
			cloudConflictedSaveData = cloudSaveData;

		savedGames.p_loadedGamestate = null; // to avoid reload game over this save

		isLoading = false;
	}

	public GP_Snapshot ConflictResolver(GP_Snapshot snapCloudData, GP_Snapshot snapLocalData)
	{
		SaveData cloudSaveData = Serializer.LoadFromString<SaveData>(snapCloudData.stringData);
		SaveData localSaveData = Serializer.LoadFromString<SaveData>(snapLocalData.stringData);

		// An undecided comparison falls back to the cloud snapshot.
		SaveData bestSaveData = GetBestSave(cloudSaveData, localSaveData);

		if (bestSaveData == null)
			return snapCloudData;
		if (bestSaveData == cloudSaveData)
			return snapCloudData;
		else
			return snapLocalData;
	}

	void ApplySaveData(SaveData save)
	{
		// Only the bought flag is copied, and only for worlds that exist locally. Ships and coins
		// are replaced whole.
		foreach (WorldItemInfo world in save.worldsInfo.worldItemInfoList)
		{
			WorldItemInfo match = GameManager.WorldsInfo.worldItemInfoList.Find(x => x.worldID == world.worldID);
			if (match != null)
				match.isBought = world.isBought;
		}

		GameManager.ShipsInfo = save.shipsInfo;

		GameManager.TotalCredits = save.coins;
		
		GameManager.SaveWorldsInfo();
		GameManager.SaveShipsInfo();
	}

	// return null if neither save is better than the other
	SaveData GetBestSave(SaveData firstSave, SaveData secondSave)
	{
		// Identical saves pass both checks, so a tie goes to the first argument, which is the
		// cloud save when called from LoadGame.
		bool isFirstBetter = IsBetterSave(firstSave, secondSave);
		bool isSecondBetter = IsBetterSave(secondSave, firstSave);

		if (isFirstBetter)
			return firstSave;
		if (isSecondBetter)
			return secondSave;

		return null;
	}

	/// <summary>
	/// Returns true when analyzed loses nothing that reference has: coins, bought worlds and ships,
	/// and upgrade levels of ships both own. Items missing from reference are ignored. Example:
	/// analyzed has 100 coins but lacks world 2, which reference owns with 80 coins. Both
	/// directions return false, so GetBestSave yields null.
	/// </summary>
	bool IsBetterSave(SaveData analyzed, SaveData reference)
	{
		if (analyzed.coins < reference.coins)
			return false;

		foreach (var world in analyzed.worldsInfo.worldItemInfoList)
		{
			var match = reference.worldsInfo.worldItemInfoList.Find(x => x.worldID == world.worldID);
			if (match != null)
			{
				if (!world.isBought && match.isBought)
					return false;
			}
		}
		
		foreach (var ship in analyzed.shipsInfo.shipItemInfoList)
		{
			var match = reference.shipsInfo.shipItemInfoList.Find(x => x.type == ship.type);
			if (match != null)
			{
				if (!ship.isBought && match.isBought) {
					return false; 
				}
				
				if (ship.isBought && match.isBought)
				{
					foreach (var upgrade in ship.upgradeInfoList)
					{
						var upgradeMatch = match.upgradeInfoList.Find(x => x.type == upgrade.type);
						if (upgradeMatch != null)
						{
							if (upgrade.GetCurrentLevel() < upgradeMatch.GetCurrentLevel())
								return false; 
						}
					}
				}
			}

		}

		return true;
	}
	
	public SaveData GetLocalSaveData()
	{
		SaveData saveData = new SaveData();
		
		saveData.worldsInfo = GameManager.WorldsInfo;
		saveData.shipsInfo = GameManager.ShipsInfo;
		saveData.coins = GameManager.TotalCredits;

		// Formatted with the current culture. These strings take no part in the comparison.
		saveData.date = DateTime.Now.ToShortDateString(); // short date string
		saveData.time = DateTime.Now.ToLongTimeString(); // long time string

		return saveData;
	}

	// return cloud data only if it is in conflict and we need to show it at first launch after cloud load
	public SaveData GetCloudConflictedSaveData()
	{
		return cloudConflictedSaveData;
	}

	public void ExtortLocalSaveData()
	{
		// Cleared first, otherwise PrepareDataAndSave would return early.
		cloudConflictedSaveData = null;
		PrepareDataAndSave(); // override cloud data
	}

	public void ExtortCloudSaveData()
	{
		// Call only while IsConflict() is true, because this reads the stored cloud save.
		ApplySaveData(cloudConflictedSaveData);
		cloudConflictedSaveData = null;
		
		PrepareDataAndSave();
	}

	public bool IsLoading()
	{
		return isLoading; 
	}

	public bool IsConflict()
	{
		return cloudConflictedSaveData != null;
	}

	private void ActionAuthenticationChanged(bool isAuthenticated)
	{
		if(firstAsyncOperationFinished)
			StartLoadingGameSave(); // it will call LoadGame later if sucess in OnSaveSuccessfullyLoaded
		else
			firstAsyncOperationFinished = true;
	}

	private void ActionSaveGameInitized(bool success)
	{
		if(firstAsyncOperationFinished)
			StartLoadingGameSave();
		else
			firstAsyncOperationFinished = true;
	}

	private void ReceivedResultScreeWillShow()
	{
		Debug.Log("skdfjskldjfsdf");
		// Saves each time the result screen is about to appear, on the next frame: GameManager
		// raises this just before GameOver commits the race's credits and record.
		Invoke("PrepareDataAndSave", 0f);
	}
}
