/*
 * Finds an upgrade definition by type in an inspector list. The first match in list order is
 * returned, and an unknown type returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeDefinitionContainer : MonoBehaviour
{
    [SerializeField]
    private List<UpgradeDefinition> upgradeDefinitionList;

    public UpgradeDefinition GetUpgradeDefinition(UpgradeEnum type)
    {
        foreach (var upgradeDefinition in upgradeDefinitionList)
        {
            if (upgradeDefinition.Type == type)
            {
                return upgradeDefinition;
            }
        }

        return null;
    }
}
