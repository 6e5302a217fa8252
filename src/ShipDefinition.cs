/*
 * Inspector data for one ship: its model, enum, name, icon, default ownership and upgrade list. It
 * also has a price that is not serialized; ShipStoreBuildier writes the price at Awake from its
 * price table. GetUpgrade finds an upgrade by type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipDefinition : MonoBehaviour
{
    [SerializeField]
    private GameObject shipModel;
    [SerializeField]
    private ShipEnum shipEnum;
    [SerializeField]
    private string shipName;
    [SerializeField]
    private Sprite shipIcon;
    private int price;
    [SerializeField]
    private bool ownByDefault;
    [SerializeField]
    private List<Upgrade> upgradeList;

    public GameObject ShipModel { get { return shipModel; } }
    public ShipEnum ShipEnum { get { return shipEnum; } }
    public string ShipName { get { return shipName; } }
    public Sprite ShipIcon { get { return shipIcon; } }
    public int Price { get { return price; } set { price = value; } }
    public bool OwnByDefault { get { return ownByDefault; } }
    public List<Upgrade> UpgradeList { get { return upgradeList; } }

    /// <summary>
    /// Linear scan that returns the first upgrade of the given type, or null when none matches.
    /// </summary>
    public Upgrade GetUpgrade(UpgradeEnum type)
    {
        foreach (Upgrade u in upgradeList)
        {
            if (u.Type == type)
            {
                return u;
            }
        }

        return null;
    }
}
