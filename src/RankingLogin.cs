/*
 * Calls Login on the ranking adapter's instance once at startup.
 */
using UnityEngine;

public class RankingLogin : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.Login();
	}
	
}
