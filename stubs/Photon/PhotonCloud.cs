/*
 * Stands in for the Photon cloud (a plain stand-in, not a rebuilt server): the rooms of one
 * region, held in memory in this process. This client is the only one connected; a test may seat
 * another player in its room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;

namespace Photon.Realtime
{
    public class Room
    {
        internal string name;
        internal int maxPlayers;
        internal readonly List<Player> players = new List<Player>();
        internal Player master;
        internal int lastActor;

        public byte PlayerCount { get { return (byte)players.Count; } }
    }

    public static class PhotonCloud
    {
        internal static readonly List<Room> rooms = new List<Room>();

        /// <summary>The host's "disconnect": the connection drops.</summary>
        public static void Drop() { PhotonNetwork.Drop(); }

        /// <summary>For a test: another player takes a seat in this client's room.</summary>
        public static Player AddPlayer(string nickName)
        {
            var player = new Player { NickName = nickName };
            Seat(PhotonNetwork.room, player);
            return player;
        }

        internal static Room JoinRandom(Player player)
        {
            Room room = rooms.FirstOrDefault(r => r.maxPlayers == 0 || r.players.Count < r.maxPlayers);
            if (room != null)
            {
                Seat(room, player);
            }
            return room;
        }

        internal static Room Create(string name, int maxPlayers, Player player)
        {
            name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
            if (rooms.Any(r => r.name == name))
            {
                return null;
            }
            var room = new Room { name = name, maxPlayers = maxPlayers };
            rooms.Add(room);
            Seat(room, player);
            return room;
        }

        internal static void Seat(Room room, Player player)
        {
            player.ActorNumber = ++room.lastActor;
            room.players.Add(player);
            room.master = room.master ?? player;
        }

        internal static void Leave(Room room, Player player)
        {
            if (room == null)
            {
                return;
            }
            room.players.Remove(player);
            room.master = room.master == player ? room.players.FirstOrDefault() : room.master;
            rooms.RemoveAll(r => r.players.Count == 0);
        }
    }
}
