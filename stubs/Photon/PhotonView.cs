/*
 * Stands in for Photon PUN 2's views, RPCs, streams and callback behaviours. With this client alone
 * in its room, RPCs to All run at once and no view is serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, AllViaServer }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PunRPC : Attribute { }

    public struct PhotonMessageInfo { }

    public class PhotonView : MonoBehaviour
    {
        internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
        /// <summary>The owner's actor number; 0 when the room owns the object.</summary>
        internal int owner;
        public int ViewID;
        public object[] InstantiationData;

        public Player Owner { get { return PhotonNetwork.room?.players.FirstOrDefault(p => p.ActorNumber == owner); } }
        /// <summary>The room's objects are the master client's.</summary>
        public bool IsMine { get { return owner == 0 ? PhotonNetwork.IsMasterClient : owner == PhotonNetwork.LocalPlayer.ActorNumber; } }

        public static PhotonView Find(int viewID) { return views.TryGetValue(viewID, out PhotonView v) && v != null ? v : null; }

        /// <summary>Runs the [PunRPC] method of that name on this object's scripts.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // The target is ignored, so AllViaServer also runs at once, where PUN waits for the
            // server's echo; a name with no [PunRPC] method does nothing, where PUN logs an error.
            foreach (var c in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && m.IsDefined(typeof(PunRPC), false))
                {
                    bool takesInfo = m.GetParameters().Length > parameters.Length;
                    Engine.Call(c, m, takesInfo ? parameters.Append(new PhotonMessageInfo()).ToArray() : parameters);
                }
            }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
    }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public interface IPunInstantiateMagicCallback
    {
        void OnPhotonInstantiate(PhotonMessageInfo info);
    }

    /// <summary>Writing, it collects what is serialized; reading, it hands the values back in order.</summary>
    public class PhotonStream
    {
        readonly List<object> data;
        int read;

        public PhotonStream(bool write, object[] incomingData)
        {
            IsWriting = write;
            data = new List<object>(incomingData ?? new object[0]);
        }

        public bool IsWriting { get; }
        public object[] ToArray() { return data.ToArray(); }

        public void Serialize(ref bool value) { Pass(ref value); }
        public void Serialize(ref int value) { Pass(ref value); }
        public void Serialize(ref string value) { Pass(ref value); }
        public void Serialize(ref Vector3 value) { Pass(ref value); }

        void Pass<T>(ref T value)
        {
            if (IsWriting)
            {
                data.Add(value);
            }
            else
            {
                value = (T)data[read++];
            }
        }
    }
}
