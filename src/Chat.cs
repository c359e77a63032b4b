/*
 * Draws the own score in the top quarter of the screen and the chat in the bottom quarter. Send
 * broadcasts the name and text by RPC to every peer, and each peer appends the line to its local
 * log. Only the last lengthOfChatlog lines are shown.
 */
using UnityEngine;
using System.Collections;

public class Chat : MonoBehaviour {
	
	private string chatInput;
	private ArrayList chatLog;
	public int lengthOfChatlog = 4;
	public Texture crystalIcon;
	
	private GameManager gm;
	
	// Use this for initialization
	void Start () {
		chatLog = new ArrayList();
		chatLog.Add("Welcome To It's Mine, this is the chat.");
		chatLog.Add("Please adher to the Rules of Decency and don't spam or insult your fellow Players.");
		chatInput = "";
		gm = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnGUI () {
		GUILayout.BeginArea (new Rect (0f, 0f, Screen.width, Screen.height /4));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace ();
		GUILayout.Label(crystalIcon);
		GUILayout.Label(""+gm.MyScore);
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		GUILayout.BeginArea (new Rect (0f, Screen.height - (Screen.height /4), Screen.width, Screen.height /4));
		GUILayout.BeginVertical ();
		GUILayout.FlexibleSpace ();
		// With 6 entries and a length of 4, this gives GetRange(2, 4), the newest four; with 2
		// entries it gives GetRange(0, 2).
		foreach(string s in chatLog.GetRange(Mathf.Clamp(chatLog.Count-lengthOfChatlog,0,chatLog.Count), Mathf.Clamp(lengthOfChatlog,0,chatLog.Count) ) ){
			GUILayout.Label(s);
		}
		
		GUILayout.BeginHorizontal();
		// Input is capped at 150 characters.
		chatInput = GUILayout.TextField(chatInput,150);
		if(GUILayout.Button("Send")){
			networkView.RPC("SendChat",RPCMode.All,GetComponent<GameManager>().playerName,chatInput);
			chatInput = "";
		}
		GUILayout.EndHorizontal();
		
		
		GUILayout.EndVertical ();
		GUILayout.EndArea ();
	}
	
	[RPC]
	public void SendChat(string playerName, string chatInput){
		chatLog.Add("<"+playerName+">: "+ chatInput);
	}
}
