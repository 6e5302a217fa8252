/*
 * Offers public click handlers that UI buttons can bind to and two inspector-set object lists; the
 * handlers and Update have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class GDPRGoodBye : MonoBehaviour
{
    [SerializeField] private List<GameObject> gameObjectsToDeactivate;
    [SerializeField] private List<GameObject> gameObjectsToActivate;

    public void OnWithdrawConsentClicked()
    {
    }

    public void OnPPClicked()
    {
    }

    public void OnTosClicked()
    {
    }

    public void OnQuitClicked()
    {
    }

    void Update()
    {
    }
}
