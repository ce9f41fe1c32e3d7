/*
 * Starts AdMob at launch and, after two seconds, loads the name scene in offline mode. The buttons
 * load the same scene at once and choose offline or online Photon play.
 */
using UnityEngine;
using System.Collections;
using Photon.Pun;
using Photon.Realtime;
using admob;

public class scr_Start : MonoBehaviour {

	public GameObject paLoading;

	void Start () {
		Admob.Instance ().initSDK ("YOUR_ADMOB_APP_ID", new AdProperties ());

		StartCoroutine(loading ());


	}
	IEnumerator loading (){
		yield return new WaitForSeconds(2.0f);
		PhotonNetwork.OfflineMode = true;
		Application.LoadLevel ("rm_name");
	}
	
	public void btnBattle()
	{
		PhotonNetwork.OfflineMode = true;
		Application.LoadLevel ("rm_name");
	}
	public void btnMultiplayer()
	{
		PhotonNetwork.OfflineMode = false;
		Application.LoadLevel ("rm_name");
	}
}
