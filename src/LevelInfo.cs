/*
 * Stores a world's settings and counts spawned sections against the total rows of its child
 * LevelSection components.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

	public int worldID;
	public Color skyboxColor;
	public GameObject[] prefabsUsedInLevel;
	private LevelSection[] levelSections;
	private int levelSectionsAmount;

	private int spawnedSections;

	void Start() {
		levelSections = GetComponentsInChildren<LevelSection> ();
		levelSectionsAmount = amountOfRowsInLevel(levelSections);
	}

	void Update () {

	}

	public bool IsComplete() {
		// Becomes true one short of the total: with 10 rows, after 9 NextSection calls. Before
		// Start the total is 0, so it is already true.
		return spawnedSections >= levelSectionsAmount - 1;
	}

	public void NextSection() {
		spawnedSections++;
	}

	private int amountOfRowsInLevel(LevelSection[] sectionsInLevel) {
		int sum = 0;
		for (int i = 0; i < sectionsInLevel.Length; i++) {
			sum += sectionsInLevel[i].Length;
		}
		return sum;
	}

}
