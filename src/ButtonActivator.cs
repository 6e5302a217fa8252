/*
 * On every enable, disables the Button (and its target graphic when hideButton is set), then
 * re-enables both after waitTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonActivator : MonoBehaviour
{
    public bool hideButton = false;
    public float waitTime = 0.5f;

    void OnEnable()
    {
        GetComponent<Button>().enabled = false;
        if(hideButton)
            GetComponent<Button>().targetGraphic.enabled = false;
        // Invoke finds the method by name, so renaming EnableButton stops reactivation.
        Invoke("EnableButton", waitTime);
    }

    void EnableButton()
    {
        GetComponent<Button>().enabled = true;
        if (hideButton)
            GetComponent<Button>().targetGraphic.enabled = true;
    }
}
