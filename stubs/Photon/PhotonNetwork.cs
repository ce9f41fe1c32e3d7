/*
 * Stands in for Photon PUN 2's client, PhotonNetwork. Offline mode is the library's own work and is
 * done for real. Online, requests go to PhotonCloud, the in-process stand-in for the Photon cloud,
 * and each answer reaches the callbacks one frame later, dispatched by a handler object kept across
 * scene loads, as over a network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        public static float BackgroundTimeout;
        public static bool AutomaticallySyncScene;
        public static ServerSettings PhotonServerSettings;
        public static Player LocalPlayer { get; private set; }
        internal static Room room;
        static bool offlineMode;
        static ClientState state;
        static PhotonHandler handler;
        static readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();
        static int lastViewID;

        static PhotonNetwork()
        {
            Engine.resets += Reset;
            Reset();
        }

        static void Reset()
        {
            offlineMode = false;
            state = ClientState.Disconnected;
            room = null;
            LocalPlayer = new Player();
            BackgroundTimeout = 60;
            AutomaticallySyncScene = false;
            PhotonServerSettings = new ServerSettings();
            answers.Clear();
            lastViewID = 0;
            PhotonView.views.Clear();
            PhotonCloud.rooms.Clear();
        }

        /// <summary>On: connected at once, with OnConnectedToMaster. Off: disconnected.</summary>
        public static bool OfflineMode
        {
            get { return offlineMode; }
            set
            {
                if (value == offlineMode)
                {
                    return;
                }
                offlineMode = value;
                room = null;
                state = value ? ClientState.ConnectedToMasterServer : ClientState.Disconnected;
                if (value)
                {
                    Callbacks(c => c.OnConnectedToMaster());
                }
            }
        }

        public static bool IsConnected { get { return offlineMode || state != ClientState.Disconnected; } }
        public static ClientState NetworkClientState { get { return state; } }
        public static string NickName { get { return LocalPlayer.NickName; } set { LocalPlayer.NickName = value; } }
        public static bool InRoom { get { return room != null; } }
        public static bool IsMasterClient { get { return offlineMode || (room != null && room.master == LocalPlayer); } }
        public static Room CurrentRoom { get { return room; } }

        /// <summary>An answer comes one frame after its request.</summary>
        public static int GetPing() { return (int)(Time.deltaTime * 1000); }

        public static bool ConnectUsingSettings()
        {
            if (offlineMode || state != ClientState.Disconnected)
            {
                Debug.Log("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
                return false;
            }
            state = ClientState.ConnectingToMasterServer;
            Answer(() =>
            {
                state = ClientState.ConnectedToMasterServer;
                Callbacks(c => c.OnConnectedToMaster());
            });
            return true;
        }

        public static bool JoinLobby()
        {
            state = ClientState.JoiningLobby;
            Answer(() =>
            {
                state = ClientState.JoinedLobby;
                Callbacks(c => c.OnJoinedLobby());
            });
            return true;
        }

        public static bool JoinRandomRoom()
        {
            return Join(() => PhotonCloud.JoinRandom(LocalPlayer), false, c => c.OnJoinRandomFailed(32760, "No match found"));
        }

        /// <summary>A null or empty name lets the server name the room.</summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            int maxPlayers = roomOptions == null ? 0 : roomOptions.MaxPlayers;
            return Join(() => PhotonCloud.Create(roomName, maxPlayers, LocalPlayer), true,
                c => c.OnCreateRoomFailed(32766, "A game with the specified id already exist."));
        }

        static bool Join(Func<Room> serve, bool create, Action<MonoBehaviourPunCallbacks> failed)
        {
            if (offlineMode)
            {
                // The offline room: the local player alone, and its master.
                room = new Room();
                PhotonCloud.Seat(room, LocalPlayer);
                Entered(true);
                return true;
            }
            ClientState before = state;
            state = ClientState.Joining;
            Answer(() =>
            {
                room = serve();
                if (room == null)
                {
                    state = before;
                    Callbacks(failed);
                    return;
                }
                Entered(create);
            });
            return true;
        }

        static void Entered(bool created)
        {
            state = ClientState.Joined;
            if (created)
            {
                Callbacks(c => c.OnCreatedRoom());
            }
            Callbacks(c => c.OnJoinedRoom());
        }

        /// <summary>Online, back on the master server after OnLeftRoom, OnConnectedToMaster follows.</summary>
        public static bool LeaveRoom()
        {
            if (offlineMode)
            {
                room = null;
                state = ClientState.ConnectedToMasterServer;
                Callbacks(c => c.OnLeftRoom());
                return true;
            }
            state = ClientState.Leaving;
            Answer(() =>
            {
                PhotonCloud.Leave(room, LocalPlayer);
                room = null;
                state = ClientState.ConnectingToMasterServer;
                Callbacks(c => c.OnLeftRoom());
                Answer(() =>
                {
                    state = ClientState.ConnectedToMasterServer;
                    Callbacks(c => c.OnConnectedToMaster());
                });
            });
            return true;
        }

        internal static void Drop()
        {
            if (offlineMode || state == ClientState.Disconnected)
            {
                return;
            }
            Answer(() =>
            {
                PhotonCloud.Leave(room, LocalPlayer);
                room = null;
                state = ClientState.Disconnected;
                answers.Clear();
                Callbacks(c => c.OnDisconnected(DisconnectCause.ClientTimeout));
            });
        }

        /// <summary>
        /// Loads the scene on this client only and never reads AutomaticallySyncScene, whereas in
        /// PUN the other clients in the room follow the master's load.
        /// </summary>
        public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

        public static bool SetMasterClient(Player masterClientPlayer)
        {
            if (room == null || !IsMasterClient)
            {
                return false;
            }
            room.master = masterClientPlayer;
            return true;
        }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (room == null)
            {
                Debug.Log("PhotonNetwork.Instantiate() can only instantiate objects in a room.");
                return null;
            }
            return Spawn(prefabName, position, LocalPlayer.ActorNumber, data);
        }

        /// <summary>Master only; the room owns the object.</summary>
        public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
        {
            return room == null || !IsMasterClient ? null : Spawn(prefabName, position, 0, data);
        }

        static GameObject Spawn(string prefabName, Vector3 position, int owner, object[] data)
        {
            // The rotation and group arguments are dropped and every spawn gets
            // Quaternion.identity, unlike PUN, which uses the rotation given.
            var go = (GameObject)Object.Instantiate(Resources.Load(prefabName), position, Quaternion.identity);
            PhotonView view = go.GetComponent<PhotonView>();
            // View IDs count up from 1 across all owners; in PUN each player's IDs start at its
            // actor number times 1000.
            view.ViewID = ++lastViewID;
            view.owner = owner;
            view.InstantiationData = data;
            PhotonView.views[view.ViewID] = view;
            foreach (var c in go.components.OfType<IPunInstantiateMagicCallback>().ToList())
            {
                c.OnPhotonInstantiate(new PhotonMessageInfo());
            }
            return go;
        }

        /// <summary>
        /// Destroys locally at once with no ownership check; PUN lets only the owner or the master
        /// client destroy a networked object and removes it on every client.
        /// </summary>
        public static void Destroy(GameObject targetGo) { Object.Destroy(targetGo); }

        public static void DestroyPlayerObjects(Player targetPlayer)
        {
            foreach (var view in PhotonView.views.Values.Where(v => v != null && v.owner == targetPlayer.ActorNumber))
            {
                Object.Destroy(view.gameObject);
            }
        }

        static void Callbacks(Action<MonoBehaviourPunCallbacks> call)
        {
            foreach (var c in Object.FindObjectsOfType<MonoBehaviourPunCallbacks>())
            {
                call(c);
            }
        }

        static void Answer(Action answer)
        {
            if (handler == null)
            {
                var go = new GameObject("PhotonMono");
                handler = go.AddComponent<PhotonHandler>();
                Object.DontDestroyOnLoad(go);
            }
            answers.Add(new KeyValuePair<int, Action>(Engine.frame + 1, answer));
        }

        internal static void Dispatch()
        {
            foreach (var answer in answers.Where(a => a.Key <= Engine.frame).ToList())
            {
                if (answers.Remove(answer))
                {
                    answer.Value();
                }
            }
        }
    }

    class PhotonHandler : MonoBehaviour
    {
        void Update() { PhotonNetwork.Dispatch(); }
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }
}
