using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Singleton that reads remote configuration through a native Android object and caches each value
/// per type.
/// </summary>
public class GoogleTagManagerPlugin : Singleton<GoogleTagManagerPlugin>
{
    public string containerID;
    public string IOSContainerID;
    public string binaryContainerName;
    public bool debugMode;

    private AndroidJavaObject GTMPlugin;
    private bool loaded = false;

    private GoogleTagEditorMode googleTagEditor;    // Mechanism to replace GTM in editor
    private Dictionary<string, string> editorDataLayer = new Dictionary<string, string>();    // The data layer while there is no native object
    private List<CachedValue<double>> cachedDoubles = new List<CachedValue<double>>();
    private List<CachedValue<long>> cachedLongs = new List<CachedValue<long>>();

    private List<CachedValue<string>> cachedStrings = new List<CachedValue<string>>();
    private List<CachedValue<bool>> cachedBools = new List<CachedValue<bool>>();
  
    // The Class for objects that will keep values cached in order to save time on calling native code
    public class CachedValue<T>
    {
        public T value;
        public string name;
        public DateTime refreshedTime;
        /// <summary>
        /// The lifetime is measured in hours, so each value lives 1 to 1.5 hours; the random spread
        /// staggers refreshes.
        /// </summary>
        public float timeToCache;   //Fuzzy refresh time between 1.0 and 1.5 

        public CachedValue(string name, T value)
        {
            this.name = name;
            this.value = value;
            //check time
            this.refreshedTime = DateTime.Now;

            //set fuz cash time
            timeToCache = UnityEngine.Random.Range(1.0F, 1.5F);
        }

    }
    /*
     * PUSHING CUSTOM CONDITIONAL DATA AND CALLBACCKS TO GTM    
     */

    private void PushCustomConditionsToDataLayer()
    {
    }

    /*
     * REGISTERING CALLBACKS    
     */
    private void RegisterCustomCallbacks()
    {
    }

    // Load GTM payload and start all necessary operations if some kind of experiment needed
    private void Initialize()
    {

        // Pushed before the first load so container rules can target new players; the flag is set
        // only at the end of Initialize.
        PushValueToDataLayer("IsNewPlayer", (!PlayerPrefs.HasKey("GTM_OLD_PLAYER")).ToString());
        PushValueToDataLayer("NeverHadExp", (!PlayerPrefs.HasKey("GTM_HAD_EXP")).ToString());

        PushCustomConditionsToDataLayer();

        LoadContainer();
        RegisterCustomCallbacks();

        // A stored non-empty experiment ID skips assignment and reuses the stored ID.
        if (!(PlayerPrefs.HasKey("GTM_EXP_ID")) || PlayerPrefs.GetString("GTM_EXP_ID") == String.Empty || PlayerPrefs.GetString("GTM_EXP_ID") == null)
        {
            string expKey = String.Empty;
            string assignedID = String.Empty;
            string idWeights = this.GetString("ExperimentWeights");
            List<int> expIDList = GetExpIDList(idWeights);

            // "0" is pushed first, so the container is evaluated with experiment 0 before any
            // weighted ID is tried.
            PushValueToDataLayer("expID", "0");

            // Tries the shuffled IDs in order until the container returns a non-empty expKey, and
            // stores that ID; if all fail, an empty ID is stored and assignment runs again next
            // launch.
            while (expKey.Length == 0 && expIDList.Count > 0)
            {
                int expID = expIDList[0];
                expIDList.RemoveAt(0);

                // The ID is pushed before the container reloads, so the container is read for this
                // candidate ID.
                PushValueToDataLayer("expID", expID.ToString());

                LoadContainer();

                // The value is read anew, as the container reloaded for this candidate gives it.
                expKey = this.GetString("expKey", true);

                if (expKey.Length > 0)
                {
                    PlayerPrefs.SetString("GTM_HAD_EXP", "True");
                    assignedID = expID.ToString();
                }
            }

            PlayerPrefs.SetString("GTM_EXP_ID", assignedID);
        }
        else
        {
            string expID = PlayerPrefs.GetString("GTM_EXP_ID");
            PushValueToDataLayer("expID", expID);
            LoadContainer();
        }

        PlayerPrefs.SetString("GTM_OLD_PLAYER", "True");
    }

   
    private void LoadContainer()
    {
        this.loaded = false;
        // Without the native object the container is the editor values, read again from its JSON.
        if (GTMPlugin == null)
        {
            googleTagEditor.GetComponent<GTMLoaderJSON>().Reload();
            this.loaded = true;
        }
    }

    private void Awake()
    {
        base.Awake();
        googleTagEditor = GetComponent<GoogleTagEditorMode>();
        Initialize();
    }

    /*
     * PUBLIC INTERFACE
     */

    public string GetString(string valueName, bool forceRefresh = false)
    {
        return this.GetValue<string>(valueName,this.cachedStrings, forceRefresh);
    }

    public bool GetBool(string valueName, bool forceRefresh = false)
    {
        return this.GetValue<bool>(valueName, this.cachedBools, forceRefresh);
    }

    public int GetInt(string valueName, bool forceRefresh = false)
    {
        // Convert.ToInt32 throws OverflowException if the long is outside the int range.
        return Convert.ToInt32(GetLong(valueName, forceRefresh));
    }

    public long GetLong(string valueName, bool forceRefresh = false)
    {
        return this.GetValue<long>(valueName, this.cachedLongs, forceRefresh);
    }

    public float GetFloat(string valueName, bool forceRefresh = false)
    {
        return Convert.ToSingle(GetDouble(valueName, forceRefresh));
    }

    public double GetDouble(string valueName, bool forceRefresh = false)
    {
        return this.GetValue<double>(valueName, this.cachedDoubles, forceRefresh);
    }

    /*
     * 
     * This method is responsible for getting the value from the plugin.
     * It is searching the value by calling JNI directly.
     * 
     */
    private T GetContainerValue<T>(string valueName)
    {
        // Without the native object the editor value's text is converted to the type asked for; a
        // missing value reads as an empty string or the type's default, as the native side gives.
        if (GTMPlugin == null)
        {
            GoogleTagEditorMode.Value editorValue = googleTagEditor.editorValues.Find(x => x.key == valueName);
            if (editorValue == null)
                return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
            return (T)Convert.ChangeType(editorValue.value, typeof(T), CultureInfo.InvariantCulture);
        }
        if (typeof(T) == typeof(string))                           
        {
            // Only string, bool, long and double reach native code; every other type returns its
            // default value.
            return GTMPlugin.Call<T>("GetString", valueName);
        }
        else if (typeof(T) == typeof(bool))                         
        {
            return GTMPlugin.Call<T>("GetBool", valueName);
        }
        else if (typeof(T) == typeof(long))                     
        {
            return GTMPlugin.Call<T>("GetLong", valueName);
        }
        else if (typeof(T) == typeof(double))                       
        {
            return GTMPlugin.Call<T>("GetDouble", valueName);
        }
        else
        {
            return default(T);
        }
    }

    /*
     * This method is responsible for working with GTM caching.
     * It keeps track of value list and configuration and refreshes values if
     * the time of the latest call has passed fuzz period of time.
     */

    private T GetValue<T> (string valueName, List<CachedValue<T>> cachedList, bool forceRefresh)
    {
        // check the cache for our key. If it already exists, and it hasn't expired, return it instead
        CachedValue<T> cachedItem = cachedList.Find(x => x.name == valueName);

        T value;
        bool isCached;
        // key refresh time has passed - refrresh it;
        if (forceRefresh || cachedItem == null || ((DateTime.Now - cachedItem.refreshedTime).TotalHours) > cachedItem.timeToCache)
        { 
            value = GetContainerValue<T>(valueName);

            // remove if expired
            if (cachedList.Contains(cachedItem))
                cachedList.Remove(cachedItem);

            // Add new value and reset refresh time - it's NOT refreshed at this time point, but after next call after fuzz period passes
            cachedItem = new CachedValue<T>(valueName, value);
            // The new entry's lifetime starts when it is stored, not when the native side last
            // refreshed.
            cachedList.Add(cachedItem);

            isCached = false;
        }
        //return the cached value (refresh time has not passed yet)
        else
        {
            value = cachedItem.value;

            isCached = true;
        }

        if(debugMode)
        {
            // A null string value would throw here when debug logging is on.
            Debug.Log("GoogleTagManager variable ( cached - " + isCached + "): " + valueName + " = " + value.ToString());
        }

        return value;
    }

    /*
     * Set new value for queried key in the Tag Manager DataLayer
     */
    public void PushValueToDataLayer(string key, string value)
    {
        if (GTMPlugin == null)
            editorDataLayer[key] = value;
        else
            GTMPlugin.Call("PushValueToDataLayer", key, value);
    }

    public string GetValueFromDataLayer(string key)
    {
        if (GTMPlugin == null)
            return editorDataLayer.ContainsKey(key) ? editorDataLayer[key] : null;
        return GTMPlugin.Call<string>("GetValueFromDataLayer", key);
    }

    /*
     * Callbacks to handle callbacks from GTM tags and macros 
     */
    public void CustomTagCallback(string message)
    {
        Debug.Log("GoogleTagManager CustomTagCallback: " + message);
        // Messages are ';'-separated key-value pairs joined by '-'; the split pairs are not used
        // after splitting.
        string[] keyValuePairs = message.Split(';');
        foreach (string s in keyValuePairs)
        {
            string[] kVPair = s.Split('-');
        }

   
    }
    public void CustomMacroCallback(string message)
    {
    
        Debug.Log("UNITYXXX Macro Siema Bolek: " + message);
    }

    public void Refresh()
    {
        GTMPlugin.Call("Refresh");
    }

    public long GetLastRefreshTime()
    {
        return GTMPlugin.Call<long>("GetLastRefreshTime");
    }

    public bool IsDefault()
    {
        // The editor values are the container shipped with the game, the default one.
        return GTMPlugin == null || GTMPlugin.Call<bool>("IsDefault");
    }

    public bool IsLoaded()
    {
        return loaded;
    }

    bool StringArrayContains(String[] array, String target)
    {
        foreach (String word in array)
            if (word == target)
                return true;
        return false;
    }

    /// <summary>
    /// Expands "id-weight;" pairs into a weighted list, then shuffles it. For example "1-2;3-1"
    /// gives [1,1,3] in random order, so 1 is tried first two times in three.
    /// </summary>
    List<int> GetExpIDList(string weightsText)
    {
        List<int> idList = new List<int>();
        List<int> idListWithWeights = new List<int>();
        if (weightsText.Length == 0)
        {
            return idList;
        }
        // A trailing ';' is removed so the split does not produce an empty pair, which would throw
        // on index [1].
        weightsText = weightsText.TrimEnd(';');
        foreach (string idPair in weightsText.Split(';'))
        {
            string[] idPairSplited = idPair.Split('-');
            // A weight of zero or less adds no entries for that ID; a non-numeric ID or weight
            // throws FormatException.
            for (int i = 0; i < Int32.Parse(idPairSplited[1]); i++)
            {
                idListWithWeights.Add(Int32.Parse(idPairSplited[0]));
            }
        }

        for (int i = idListWithWeights.Count - 1; i >= 0; i--)
        {
            // The upper bound of int Range is exclusive, so i + 1 lets any remaining element be
            // picked; this draws without replacement and keeps the weights.
            int idx = UnityEngine.Random.Range(0, i + 1);
            idList.Add(idListWithWeights[idx]);
            idListWithWeights.RemoveAt(idx);
        }

        return idList;
    }
}
