/*
 * Shows or hides a set of objects depending on whether ShipStoreManager reports anything new as
 * affordable. The check runs once in Start and again on each later enable.
 */
using UnityEngine;

public class ShipStoreInfo : MonoBehaviour
{	
	public GameObject[] objectsToActivate;
    private bool isInitialized;

    private ShipStoreManager shipStoreManager;

    private void Awake()
    {
        shipStoreManager = FindObjectOfType<ShipStoreManager>();
    }
	
	void Start ()
	{
        isInitialized = true;
        Actions();
	}

    void OnEnable()
    {
        // The first OnEnable runs before Start, so it is skipped and Start performs the first
        // check.
        if (isInitialized)
        {
            Actions();
        }
    }

    private void Actions()
    {
        if (shipStoreManager.IsAnythingNewAffordable())
        {
            SetActiveObjects(true);
        }
        else
        {
            SetActiveObjects(false);
        }
    }

	private void SetActiveObjects(bool state)
	{
		foreach(GameObject go in objectsToActivate)
		{
			go.SetActiveRecursively(state);
		}
	}
	
}
