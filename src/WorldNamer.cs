using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the name of a world into a text, as beside the rank RankingUpdater shows for the
/// selected world.
/// </summary>
public class WorldNamer : MonoBehaviour
{
    public Text text;

    /// <summary>
    /// The worlds' names in world order: a world's ID minus one is its index.
    /// </summary>
    public string[] worldNames;

    public void SetString(int worldID)
    {
        text.text = worldNames[worldID - 1];
    }
}
