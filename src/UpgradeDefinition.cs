using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class UpgradeDefinition
{
    [SerializeField] UpgradeEnum type;

    [SerializeField] Sprite icon;

    /// <summary>
    /// Both lists are indexed by the language setting, so each needs one entry per supported
    /// language.
    /// </summary>
    [SerializeField] List<string> comment;
    [SerializeField] List<string> name;

    public UpgradeEnum Type
    {
        get { return type; }
    }

    /// <summary> Icon of the upgrade </summary>
    public Sprite Icon
    {
        get { return icon; }
    }

    /// <summary> Comment of the upgrade </summary>
    public string Comment
    {
        // ElementAt throws if the language index is beyond the list's length.
        get { return comment.ElementAt(PlayerPrefsAdapter.Language); }
    }

    /// <summary> Name of the upgrade </summary>
    public string Name
    {
        get { return name.ElementAt(PlayerPrefsAdapter.Language); }
    }
}
