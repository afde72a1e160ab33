// Stand-in for Photon PUN classic (a game server; not rebuilt): a single client, player 1, the master client.
// Callbacks come at the next frame; RPCs reach the [PunRPC] methods of the view's object: at once for All,
// AllBuffered, MasterClient and the local player, at the next frame in send order for the ...ViaServer targets
// (the server's echo); Others reach nobody, as there is no other client.
using System;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : System.Collections.Generic.Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out object value) ? value : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnConnectedToMaster()
		{
		}

		public virtual void OnJoinedRoom()
		{
		}

		public virtual void OnLeftRoom()
		{
		}

		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
		}

		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
		}
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	AllViaServer,
	AllBufferedViaServer
}

public class PhotonPlayer
{
	public readonly int ID;
	public string NickName = "";
	public readonly Hashtable CustomProperties = new Hashtable();

	public PhotonPlayer(int id)
	{
		ID = id;
	}

	public bool IsMasterClient => this == PhotonNetwork.masterClient;

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		// A null value is stored here as it is, while PUN removes keys whose value is null.
		foreach (var property in propertiesToSet)
			CustomProperties[property.Key] = property.Value;
	}

	public static PhotonPlayer Find(int ID)
	{
		return PhotonNetwork.player.ID == ID ? PhotonNetwork.player : null;
	}

	// the next player by ID; alone in the room there is none
	public PhotonPlayer GetNext()
	{
		return null;
	}
}

// what an RPC method whose last parameter is a PhotonMessageInfo is told of its call: the sender, here always this client
public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;

	internal PhotonMessageInfo(PhotonPlayer sender)
	{
		this.sender = sender;
	}
}

public class RoomOptions
{
	public bool IsVisible;
	public bool IsOpen;
	public byte MaxPlayers;
	public string[] CustomRoomPropertiesForLobby;
	public Hashtable CustomRoomProperties;
}

public class Room
{
	public readonly string Name;
	public readonly Hashtable CustomProperties;

	public Room(string name, Hashtable customProperties)
	{
		Name = name;
		CustomProperties = customProperties;
	}
}

public static class PhotonNetwork
{
	public static readonly PhotonPlayer player = new PhotonPlayer(1);
	public static bool connectedAndReady;
	public static Room room;

	public static bool isMasterClient => true;

	public static PhotonPlayer masterClient => player;

	public static bool ConnectUsingSettings(string gameVersion)
	{
		room = null;
		EngineLoop.Post(() =>
		{
			connectedAndReady = true;
			EngineLoop.Broadcast("OnConnectedToMaster");
		});
		return true;
	}

	// no other client has a room to join
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		EngineLoop.Post(() => EngineLoop.Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, object typedLobby)
	{
		// Only OnJoinedRoom is broadcast here, whereas PUN calls OnCreatedRoom before OnJoinedRoom
		// when it creates a room.
		room = new Room(roomName, roomOptions.CustomRoomProperties);
		EngineLoop.Post(() => EngineLoop.Broadcast("OnJoinedRoom"));
		return true;
	}

	public static bool LeaveRoom(bool becomeInactive)
	{
		room = null;
		EngineLoop.Post(() => EngineLoop.Broadcast("OnLeftRoom"));
		return true;
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		return masterClientPlayer == player;
	}
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer)
			EngineLoop.Post(() => Execute(methodName, parameters));
		else if (target != PhotonTargets.Others)
			Execute(methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer == PhotonNetwork.player)
			Execute(methodName, parameters);
	}

	void Execute(string methodName, object[] parameters)
	{
		if (gameObject == null || !gameObject.GetComponents<UnityEngine.MonoBehaviour>().Contains(this))
			return;
		foreach (UnityEngine.MonoBehaviour behaviour in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object[] args = WithInfo(method.GetParameters(), parameters);
				if (method.Name == methodName && method.IsDefined(typeof(PunRPC)) && Fits(method.GetParameters(), args))
				{
					method.Invoke(behaviour, args.Length == 0 ? null : args);
					break;
				}
			}
		}
	}

	static object[] WithInfo(ParameterInfo[] formal, object[] actual)
	{
		if (formal.Length == actual.Length + 1 && formal[formal.Length - 1].ParameterType == typeof(PhotonMessageInfo))
			return actual.Append(new PhotonMessageInfo(PhotonNetwork.player)).ToArray();
		return actual;
	}

	static bool Fits(ParameterInfo[] formal, object[] actual)
	{
		if (formal.Length != actual.Length)
			return false;
		for (int i = 0; i < formal.Length; i++)
		{
			if (actual[i] != null && !formal[i].ParameterType.IsInstanceOfType(actual[i]))
				return false;
		}
		return true;
	}
}
