using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleTagEditorMode : MonoBehaviour
{
    [Serializable]
    public class Value
    {
        public string key;    // variable name
        public string value;  // variable value 
    }

    public TextAsset jsonFile;                      // JSON file which can contain standard variables, value collections and experiments
    public List<Value> editorValues;                // pairs of key and value used in ged when the database is contained in .json file for example

    public int GetAchievementFrequency()
    {
        string variableName = "AchievementFrequency";
        // Casts the 64-bit value to int, which truncates values outside the int range.
        return (int)Singleton<GoogleTagManagerPlugin>.Instance.GetLong(variableName);
    }

    public string GetVariation()
    {
        string variableName = "siema";

        return Singleton<GoogleTagManagerPlugin>.Instance.GetString(variableName);
    }
}
