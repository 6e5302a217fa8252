/*
 * Registers this button in the parent PadMenuShipStore's buttons array at a slot derived from its
 * id, so the menu can navigate by number. Ids 1, 2 and 3 keep their value. Other ids are offset by
 * the ship index times ten plus seven, so id 4 on ship 2 becomes 31. If that slot is taken, the id
 * moves up by two, at most twice.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class PadButtonShipStore : MonoBehaviour {


    public int id;
    public bool resetable;
    public bool hangInput;

    public PadMenuShipStore pmss;

    public Image upgradeImage;
    public GameObject highlight;


    /// <summary>
    /// Starts at the parent and walks up the hierarchy, returning the first ancestor that has the
    /// component, or null at the root; this object's own components are not checked.
    /// </summary>
    public ComponentType FindParentShipStore<ComponentType>() where ComponentType : Component
    {
        //Heramienta recursiva para buscar el objeto PadMenu sea cual sea su ubicación dentro de la jerarquía
        for (Transform t = transform; t.parent != null; t = t.parent.transform)
        {
            ComponentType component = t.parent.GetComponent<ComponentType>();
            if (component != null) return component;
        }
        return null;
    }

    void Start()
    {
        pmss = FindParentShipStore<PadMenuShipStore>();
        if (id != 1 && id != 2 && id != 3)
        {
            GameObject storeInteraction = FindParentShipStore<ShipStoreInteraction>().gameObject;
            id += ((int)storeInteraction.GetComponent<ShipStoreVisual>().shipEnum) * 10 + 7;
        }

        if (pmss.buttons[id] == null)
        {
            pmss.buttons[id] = gameObject;
        }
        else
        {
            // Bumping by two keeps the last digit's parity, so a clashing button lands in the same
            // column pattern the menu uses.
            id += 2;
            if (pmss.buttons[id] == null)
            {
                pmss.buttons[id] = gameObject;
            }
            else
            {
                id += 2;
                pmss.buttons[id] = gameObject;
            }
        }
    }
}
