using UnityEngine;

public class NetworkGUI : MonoBehaviour {
	
	public int listenPort = 50000;
	public int remotePort = 50000;
	public string ip = "127.0.0.1";
	// the port fields' text as typed, so a field may be empty or half typed while editing
	private string listenText, remoteText;
		
		
	void OnGUI()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("listen Port");
			// a port keeps its last number while its text is no number
			int port;
			listenText = GUILayout.TextField(listenText ?? listenPort.ToString());
			if (int.TryParse(listenText, out port)) listenPort = port;
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label("remote Port");
			remoteText = GUILayout.TextField(remoteText ?? remotePort.ToString());
			if (int.TryParse(remoteText, out port)) remotePort = port;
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
