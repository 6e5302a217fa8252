/*
 * Each frame mirrors the save manager onto a small indicator: a spinning image while loading,
 * otherwise a clickable conflict image when a conflict is reported, with the holder shown only
 * when either applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudButton : MonoBehaviour
{
    public Image loadingImage;
    public Image conflictImage;
    public Button conflictButton;
    public GameObject holder;

    void OnEnable()
    {
    }



    void Update()
    {
        bool isLoading = Singleton<SaveLoadManager>.Instance.IsLoading();
        bool isSaveConflict = Singleton<SaveLoadManager>.Instance.IsConflict();

        // Loading takes precedence, so during a load the conflict image and button stay off even
        // if a conflict is reported.
        if (isLoading)
        {
            if (isSaveConflict)
            {
                isSaveConflict = false;
            }
        }

        loadingImage.gameObject.SetActive(isLoading);
        conflictImage.gameObject.SetActive(isSaveConflict);
        conflictButton.enabled = isSaveConflict;

        holder.SetActive(isLoading || isSaveConflict);

        loadingImage.transform.localRotation = Quaternion.Euler(loadingImage.transform.localRotation.eulerAngles + new Vector3(0, 0, 1) * 90 * Time.deltaTime);
    }
}
