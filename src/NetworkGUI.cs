using UnityEngine;

public class NetworkGUI : MonoBehaviour {
	
	public int listenPort = 50000;
	public int remotePort = 50000;
	public string ip = "127.0.0.1";
		
		
	void OnGUI()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("listen Port");
			// int.Parse throws on empty or non-numeric text, so this field must always hold a
			// number.
			listenPort = int.Parse(GUILayout.TextField(listenPort.ToString()));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label("remote Port");
			remotePort = int.Parse(GUILayout.TextField(remotePort.ToString()));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label("IP");
			ip = GUILayout.TextField(ip);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Start Server"))
				Network.InitializeServer(2,listenPort, false);
			if (GUILayout.Button("Connect"))
				Network.Connect(ip, remotePort);
			GUILayout.EndHorizontal();
		}
		
	void OnPlayerConnected(NetworkPlayer player){
		Debug.Log("Player  at: "+player.externalIP+" Connected");
	}
}
