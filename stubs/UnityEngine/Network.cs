// Stand-in for the Unity engine: a local network with no remote peers.
using System;

namespace UnityEngine {

	public enum RPCMode { Server, Others, All }

	public struct NetworkPlayer {
		public string externalIP { get { return "127.0.0.1"; } }
		public override string ToString() { return "0"; }
	}

	public static class Network {
		public static bool isServer { get; internal set; }
		public static bool isClient { get; internal set; }
		/// <summary>
		/// Always empty here, so the lobby counts one player; Unity lists each connected peer.
		/// </summary>
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }

		public static void InitializeServer(int connections, int listenPort, bool useNat) {
			isServer = true;
			Debug.Log("Server listening on port " + listenPort);
		}

		public static void Connect(string IP, int remotePort) {
			isClient = true;
			Debug.Log("Connected to " + IP + ":" + remotePort);
			Host.Broadcast("OnConnectedToServer");
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) {
			return Object.Instantiate(prefab, position, rotation);
		}
	}

	public class NetworkView : Behaviour {
		public bool isMine { get { return true; } }

		// Calls the method on every script of this object; Others reaches nobody here.
		public void RPC(string name, RPCMode mode, params object[] args) {
			if (mode == RPCMode.All || mode == RPCMode.Server && Network.isServer)
				Host.Send(gameObject, name, args);
		}
	}
}
