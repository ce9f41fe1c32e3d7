/*
 * Runs the lobby scene. It keeps the player's name and team in PlayerPrefs under "name" and "team"
 * and highlights the chosen team image. Outside offline mode it connects to Photon and joins the
 * lobby once the master connection is up. BtnJoinRandom joins a random room; if that fails, a room
 * for 12 players is created. Creating a room loads "rm_map1", and with AutomaticallySyncScene on,
 * the other clients follow the level change. Each frame, the status text shows the client state.
 */
using System;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Controls the networking connection, online status and re-connection for the Lobby Scene.
/// </summary>
public class Connect_Lobby : MonoBehaviourPunCallbacks, IInRoomCallbacks, IConnectionCallbacks
{
	private bool InConnectUpdate = false;


	public static Connect_Lobby ins;
	public GameObject panel_connecting;
	public Text txt_connecying;
	public UnityEngine.UI.InputField inputName;

	public Image img_vam;
	public Image img_wolf;

	/// <summary>
	/// The string is stored as given, but any value other than "W" highlights the vampire image.
	/// </summary>
	public void select_team(string team){

		PlayerPrefs.SetString("team", team);

		if(team == "W"){
			img_wolf.color = Color.yellow;
			img_vam.color = Color.white;
		}else{
			img_vam.color = Color.yellow;
			img_wolf.color = Color.white;
		}
	}

	public void setName(InputField field)
	{
		
			PlayerPrefs.SetString("name", field.text);
		
	}

	void Start()
	{
		// If either key is missing, both are reset. The name becomes "gust" plus a number from 100
		// to 9999, and the team becomes "W".
		if(!PlayerPrefs.HasKey("name") || !PlayerPrefs.HasKey("team")){
			PlayerPrefs.SetString("name", "gust"+UnityEngine.Random.RandomRange(100, 10000));
			PlayerPrefs.SetString("team", "W");
		}
		inputName.GetComponent<InputField>().text = PlayerPrefs.GetString("name");

		// Any stored team other than "W" is rewritten as "V", so only those two values remain
		// afterwards.
		if(!PlayerPrefs.HasKey("team") || PlayerPrefs.GetString("team") == "W"){
			img_wolf.color = Color.yellow;
			img_vam.color = Color.white;
			PlayerPrefs.SetString("team", "W");
		}else{	
			PlayerPrefs.SetString("team", "V");
			img_vam.color = Color.yellow;
			img_wolf.color = Color.white;
		}

		// The value is in milliseconds, giving 5 s.
		PhotonNetwork.BackgroundTimeout = 5000;
		ins = this;
		if (PhotonNetwork.OfflineMode)
		{
			panel_connecting.active=false;
			return;
		}
		panel_connecting.active=true;
		PhotonNetwork.AutomaticallySyncScene = true;
		// Clearing FixedRegion lets the connection choose a region instead of using a fixed one.
		PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion =string.Empty;
		PhotonNetwork.ConnectUsingSettings();
		Debug.Log("connect!");
	}

	public void BtnJoin_Offline()
	{
		// Success leads to OnCreatedRoom, which loads the map.
		PhotonNetwork.CreateRoom(string.Empty);
	}

	public void BtnJoinRandom()
	{
		PhotonNetwork.NickName=PlayerPrefs.GetString("name") ;

		PhotonNetwork.JoinRandomRoom();
		
	}

	public override void OnJoinRandomFailed(short returnCode, string message)
	{
		// A null room name lets the server generate one. The connecting panel stays up until the
		// map loads.
		RoomOptions options = new RoomOptions { MaxPlayers =12};
		PhotonNetwork.CreateRoom(null, options);
		panel_connecting.active=true;
	}

	void Update()
	{
		if (PhotonNetwork.IsConnected)
		{
			// The flag makes the online "Connect!" message log only once.
			if (!InConnectUpdate)
			{
				if (!PhotonNetwork.OfflineMode)
				{
					InConnectUpdate = true;
					Debug.Log("Connect!");
				}
			}
		}

		txt_connecying.text = PhotonNetwork.NetworkClientState.ToString();
	}
	public override void OnJoinedLobby()
	{
		base.OnJoinedLobby();
		Debug.Log("OnJoinedLobby");
		panel_connecting.active=false;
	}
	public override void OnCreateRoomFailed(short returnCode, string message)
	{
		base.OnCreateRoomFailed(returnCode, message);
		Debug.Log("OnCreateRoomFailed " + returnCode + ":" + message);
	}
	/// <summary>
	/// Only the client that created the room gets this callback. Other players reach the map
	/// through scene sync.
	/// </summary>
	public override void OnCreatedRoom()
	{
		base.OnCreatedRoom();
		PhotonNetwork.LoadLevel("rm_map1");
		Debug.Log("OnCreatedRoom");
	}


	public override void OnConnectedToMaster()
	{
		base.OnConnectedToMaster();
		// In offline mode the lobby is skipped and only the panel is hidden.
		if (PhotonNetwork.OfflineMode)
		{
			panel_connecting.active = false;
			return;
		}
		PhotonNetwork.JoinLobby();
		Debug.Log("OnConnectedToMaster");
	}
	public override void OnDisconnected(DisconnectCause cause)
	{
		base.OnDisconnected(cause);
		Debug.Log("OnDisconnected");
	}
	
}
