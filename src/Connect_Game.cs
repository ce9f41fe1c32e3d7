/*
 * Manages the player's stay in the game scene: spawning the player's character, leaving the room
 * and returning to the "rm_name" scene. Start records the static instance and, when the client is
 * already in a room (offline rooms included), calls OnJoinedRoom directly to spawn the character.
 * btnExit destroys the local player's networked objects, may hand over the master role and may
 * show an interstitial. One second later it calls GotoLobby, whose LeaveRoom triggers OnLeftRoom
 * and the scene load. A disconnect also leads back to "rm_name".
 */
using System;
using Photon.Pun;
using UnityEngine;
using Photon;
using Random = UnityEngine.Random;
using Photon.Realtime;
/// <summary>
/// <para>Class of the main level.</para>
/// <para>
/// Inherits from MonoBehaviourPunCallbacks to get the OnLeftRoom override callback
/// and Photon.Pun.MonoBehaviourPunCallbacks to interact with the Photon network.
/// </para>
/// </summary>
public class Connect_Game : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// In stays null until Start has run on the scene's instance.
    /// </summary>
    public static Connect_Game In { get { return instance; } }
    public static Connect_Game instance;

    [SerializeField] private GameObject _playerPrefab;





    private void Start()
    {
        instance = this;
        if (PhotonNetwork.InRoom)
        {

            OnJoinedRoom();
        }
    }
    public void dely_exit()
    {
        // Schedules an exit 10 seconds later.
        Invoke("btnExit", 10f);
    }

    private void Update()
    {
    }
    // Called when disconnected from the network.
    public override void OnDisconnected(DisconnectCause cause)
    {
        base.OnDisconnected(cause);
        Debug.Log("OnDisconnected");
        PhotonNetwork.LoadLevel("rm_name");
    }
    
    public void btnExit()
    {

        PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.LocalPlayer);

        if (PhotonNetwork.InRoom)
        {
            if (PhotonNetwork.IsMasterClient)
            {
                if (PhotonNetwork.CurrentRoom.PlayerCount > 1)
                {
                    // Passes the master role to the next player before this client leaves.
                    PhotonNetwork.SetMasterClient(PhotonNetwork.LocalPlayer.GetNext());
                }
            }
        }
        Ads();
        Invoke("GotoLobby", 1f);
    }
    void Ads()
    {
        // The "adspopup" counter reads 0 when absent, so an ad is tried on exits 1, 3, 5 and so
        // on. If no ad is ready, one is loaded for a later exit. The counter rises on every call.
        if (PlayerPrefs.GetInt("adspopup") % 2 == 0)
        {
            if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
            }
            else
            {
                admob.Admob.Instance().loadInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
            }
        }
        PlayerPrefs.SetInt("adspopup", PlayerPrefs.GetInt("adspopup") + 1);
    }
    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        Debug.Log("OnLeftRoom");
        PhotonNetwork.LoadLevel("rm_name");
    }
    public void GotoLobby()
    {
        PhotonNetwork.LeaveRoom();
    }
    public override void OnJoinedRoom()
    {
        // The spawn point is a random node plus an offset within its CircleCollider2D radius, or
        // within 1 unit if it has none. The same rule is used in AI_Move.target.
        Transform _tr = UI_Player.In.obj_Node[Random.RandomRange(0, UI_Player.In.obj_Node.Length)].transform;
        Vector3 _pos = _tr.position;
        _pos += (Vector3)UnityEngine.Random.insideUnitCircle * (_tr.GetComponent<CircleCollider2D>() == null ? 1f : _tr.GetComponent<CircleCollider2D>().radius);
        PhotonNetwork.Instantiate(_playerPrefab.name, _pos, Quaternion.identity);


    }
    public void OnJoinedRoom2()
    {
        // Spawns at the origin in interest group 0, without any random node placement.
        PhotonNetwork.Instantiate(_playerPrefab.name, new Vector3(0f, 0f, 0f), Quaternion.identity, 0);
    }
}
