/*
 * Stands in for Photon Realtime, the client layer under PUN 2: players, room options, states and
 * the callback interfaces.
 */
using System.Linq;
using Photon.Pun;

namespace Photon.Realtime
{
    public class RoomOptions
    {
        public int MaxPlayers;
    }

    public enum DisconnectCause { ClientTimeout }

    public enum ClientState { ConnectingToMasterServer, ConnectedToMasterServer, JoiningLobby, JoinedLobby, Joining, Joined, Leaving, Disconnected }

    public class Player
    {
        public string NickName = "";
        /// <summary>Given by the room; -1 outside one.</summary>
        internal int ActorNumber = -1;

        /// <summary>The next player in the room by actor number, wrapping round.</summary>
        public Player GetNext()
        {
            var players = PhotonNetwork.room?.players.OrderBy(p => p.ActorNumber).ToList();
            return players?.FirstOrDefault(p => p.ActorNumber > ActorNumber) ?? players?.FirstOrDefault();
        }
    }

    public class AppSettings
    {
        public string FixedRegion;
    }

    /// <summary>MonoBehaviourPunCallbacks already receives these callbacks.</summary>
    public interface IInRoomCallbacks { }
    public interface IConnectionCallbacks { }
}
