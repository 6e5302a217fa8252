/*
 * Caches the scene's LevelManager and the child LevelInfo components, and forwards world selection
 * as a level index.
 */
using UnityEngine;
using System.Collections.Generic;


public class LevelChanger : MonoBehaviour {

	private List<LevelInfo> levelInfoList;
	private LevelManager levelManager;

	void Awake() {
		levelManager = FindObjectOfType<LevelManager> ();
		LevelInfo[] levelInfos = GetComponentsInChildren<LevelInfo> ();
		levelInfoList = new List<LevelInfo>();
		for(int i = 0; i < levelInfos.Length; i++){
			levelInfoList.Add(levelInfos[i]);
		}
	}

	public void SelectWorld(int worldID) {
		// Subtracts one, so world 1 becomes level index 0.
		levelManager.ChooseLevel(worldID - 1);
	}
}
