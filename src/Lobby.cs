using UnityEngine;

// Lobby screen: shows the players and the name field; the server, or a player who isn't
// networked, starts the game for everyone.
public class Lobby : MonoBehaviour {
	
	void OnGUI(){
		GUILayout.BeginVertical();
		GUILayout.Label("Lobby");
		GUILayout.Label("Players: " + (Network.connections.Length + 1));
		GameManager.GM.playerName = GUILayout.TextField(GameManager.GM.playerName);
		if((Network.isServer || !Network.isClient) && GUILayout.Button("Start")){
			networkView.RPC("CloseLobby", RPCMode.All);
			// one seed for all, so every peer builds the same mine
			networkView.RPC("LoadLevel", RPCMode.All, Network.connections.Length + 1, Random.Range(0, int.MaxValue));
		}
		GUILayout.EndVertical();
	}
}
