/*
 * On every enable, hides its GameObject unless the ranking service is authenticated.
 */
using UnityEngine;

public class RankingDeactivator : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.SetActive(Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated);
    }
}
