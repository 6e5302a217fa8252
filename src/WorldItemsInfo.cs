/*
 * Keeps the save data for each world. WorldItemInfo stores the bought flag, with the id and record
 * held in AntiHackInt wrappers. WorldsInfo holds the list and can fill it with default entries for
 * ids 1 to quantity.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldItemInfo {
	
	public bool isBought;
	AntiHackInt _worldID = new AntiHackInt();
	public int worldID { get{ return _worldID.p_value; } set { _worldID.p_value = value; } }
	AntiHackInt _record = new AntiHackInt();
	public int record { get{ return _record.p_value; } set { _record.p_value = value; } }

}

public class WorldsInfo {

	public List<WorldItemInfo> worldItemInfoList;

	public WorldsInfo(){}

	public WorldsInfo(int quantity)
	{
		worldItemInfoList = new List<WorldItemInfo>();
		for (int i = 0; i < quantity; i++) {
			WorldItemInfo winfo = GetDefaultWorldItemInfo(i+1);
			worldItemInfoList.Add(winfo);
		}
	}

	public WorldItemInfo GetWorldItemInfo(int id){

		//handle for when new world is being added in update
		WorldItemInfo winfo = worldItemInfoList.Find(x => x.worldID == id);

		// A missing id gets a default entry, unbought with record 0, which is appended to the
		// list, so the lookup never returns null.
		if(winfo == null){
			winfo = GetDefaultWorldItemInfo(id);
			worldItemInfoList.Add(winfo);
		}

		return winfo;

	}

	public WorldItemInfo GetDefaultWorldItemInfo(int id)
	{
		WorldItemInfo winfo = new WorldItemInfo();
		winfo.worldID = id;
		winfo.isBought = false;
		winfo.record = 0;

		return winfo;
	}

}
