/*
 * Rebuilds the sibling editor component's key/value list from a JSON container export stored in
 * its TextAsset. Reload fetches that component, then LoadJSON clears the list and walks
 * containerVersion.variable. Each entry is handled by its type: "c" adds one constant, while "vc"
 * and "gae" hold a brace-delimited text of quoted key:value pairs that is split into many entries.
 */
using System;
using UnityEngine;
using CrossPromoSimpleJSON;

[RequireComponent(typeof(GoogleTagEditorMode))]
public class GTMLoaderJSON : MonoBehaviour
{
    /// <summary>
    /// Set only in Reload, so LoadJSON and the loaders must run after it.
    /// </summary>
    private GoogleTagEditorMode GTM;

    public void Reload()
    {
        GTM = GetComponent<GoogleTagEditorMode>();
        LoadJSON();
    }

    private void LoadJSON()
    {
        // Returns before Clear, so a missing or empty file leaves the previous values in place.
        if(GTM.jsonFile == null || GTM.jsonFile.text.Length < 1)
        {
            Debug.LogError("JSON file doesn't exist or it's empty");
            return;
        }

        GTM.editorValues.Clear();
        JSONNode root = JSON.Parse(GTM.jsonFile.text);
        JSONNode variables = root["containerVersion"]["variable"];
        // Other types are skipped. Duplicate keys are all appended, and a list Find returns the
        // first match.
        for (int i = 0; i < variables.Count; i++)
        {
            if(variables[i]["type"].Value == "c")
            {
                LoadVariable(variables[i]);
            }
            if (variables[i]["type"].Value == "gae")
            {
                LoadExperiment(variables[i]);
            }
            if (variables[i]["type"].Value == "vc")
            {
                LoadValueCollection(variables[i]);
            }
        }
    }

    private void LoadVariable(JSONNode node)
    {
        GoogleTagEditorMode.Value val = new GoogleTagEditorMode.Value();
        val.key = node["name"].Value;
        // Only the first parameter's value is read.
        val.value = node["parameter"][0]["value"].Value;

        GTM.editorValues.Add(val);
    }

    private void LoadValueCollection(JSONNode node)
    {
        string valueCollection = node["parameter"][0]["value"].Value;
        // Example: "{'a':'1',\n'b':'2'}" splits into "{'a':'1'" and "'b':'2'}"; trimming braces,
        // spaces and quotes leaves a=1 and b=2.
        valueCollection = valueCollection.Replace("\n", string.Empty);
        string[] valueCollectionArray = valueCollection.Split(',');

        for (int i = 0; i < valueCollectionArray.Length; i++)
        {
            valueCollectionArray[i] = valueCollectionArray[i].Trim(new char[] { ' ', '{', '}' });
            // A piece with more colons keeps only its first two parts as key and value.
            string[] pair = valueCollectionArray[i].Split(':');
            for (int j = 0; j < pair.Length; j++)
            {
                pair[j] = pair[j].Trim(new char[] { '\'', ' ' });
            }
            // A piece with no colon, as an empty collection or a trailing comma leaves, holds no
            // pair.
            if (pair.Length < 2)
                continue;

            GoogleTagEditorMode.Value val = new GoogleTagEditorMode.Value();
            val.key = pair[0];
            val.value = pair[1];

            GTM.editorValues.Add(val);
        }
    }

    private void LoadExperiment(JSONNode node)
    {
        // Picks the parameter whose key is "variations", then the value of the second map entry in
        // its first list item. That text is parsed the same way as a value collection.
        string variations = GetNodeWhere(node["parameter"], "key", "variations")["list"][0]["map"][1]["value"].Value;
        variations = variations.Replace("\n", string.Empty);
        string[] variationsArray = variations.Split(',');
        {
            for (int j = 0; j < variationsArray.Length; j++)
            {
                variationsArray[j] = variationsArray[j].Trim(new char[] { ' ', '{', '}' });
                string[] pair = variationsArray[j].Split(':');
                for (int k = 0; k < pair.Length; k++)
                {
                    pair[k] = pair[k].Trim(new char[] { '\'', ' ' });
                }
                if (pair.Length < 2)
                    continue;

                GoogleTagEditorMode.Value val = new GoogleTagEditorMode.Value();
                val.key = pair[0];
                val.value = pair[1];

                GTM.editorValues.Add(val);
            }
        }
    }

    /// <summary>
    /// Returns the first array element whose field named key equals value, or null when none
    /// matches.
    /// </summary>
    private JSONNode GetNodeWhere(JSONNode parentNode, string key, string value)
    {
        foreach (JSONNode node in parentNode.AsArray)
        {
            if(node[key].Value == value)
            {
                return node;
            }
        }

        return null;
    }
}
