using UnityEngine;
using System.Collections;

// Main-Class of the Game.
// Hosts the event-functions for the ingame events.
// Singleton GameManager.GM
public class GameManager : MonoBehaviour {
	public string playerName = "Player1";
	private Lobby lob;
	/// <summary>
	/// Index of the local miner in miners.
	/// </summary>
	public int playerNum; // defines the player number for own instance (analog to playernum in miner)
	private Miner[] miners; // contains all miners
	private Miner[] highscoreMiners;
	private int registeredPlayers; // defines the anzount of players which are registered by the GM (max 6)
	public GameObject playerPrefab; // contins the rese of the player for instantiating
	public string version = "rev20";
	public InputManager inputManager;
	
	public static GameManager GM;
	//current state of the GameManager
	private enum GameState { Lobby, LoadingLevel, Initialize, Running, Finished};
	private MazeGenerator gen;
	private GameState state = GameState.Lobby;
	
	public GameObject mapTrigger;

	/// <summary>
	/// Returns 0 while the own miner isn't registered: in the lobby, after a restart's reset, and
	/// once finished, because GameOver empties the miners slots while ranking.
	/// </summary>
	public int MyScore {
		get{
			if(miners[playerNum]!=null){
				return miners[playerNum].Score;
			}
			return 0;
		}
	}

	public int RegisteredPlayers{
		get {
			return registeredPlayers;
		}
	}
	
	// Called before the first frame
	void Awake () {
		//Dont't todestroy this object between different scenes
		DontDestroyOnLoad(transform.gameObject);
		//save me as GameManager.GM
		GM = this;
	}
	
	// Use this for initialization
	void Start () {	
		//récherche des objets
		lob = GetComponent<Lobby>();
		//Initialisierung des Array
		miners = new Miner[6];
	}
	
	// allows to reload the level with teh same player compositiona and the same randomse & positions
	public void RestartLevel(){
		LevelLoader.LL_SINGLETON.restart = true;
	}
	
	// Update is called once per frame
	void  Update (){
		switch (state){
		    case GameState.Lobby:
		        break;
		    case GameState.Initialize:
		        break;
		}
	}
	
	void OnGUI(){
		if(state == GameState.Finished){
			GUILayout.BeginArea(new Rect(Screen.width/3, Screen.height/3,Screen.width*2/3,Screen.height*2/3));
			GUILayout.BeginVertical();
			GUILayout.Label("Game Over");
			GUILayout.Space(20);
			foreach(Miner m in highscoreMiners){
				GUILayout.BeginHorizontal();
				GUILayout.Label(m.PlayerName);
				GUILayout.Label(""+m.Score);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
	
	//Event-Function called after the start-button was pushed
	[RPC]
	public void CloseLobby(){
		lob.enabled = false;
		state = GameState.LoadingLevel;
	}
	
	//Initialize the new Level (if started fresh or beginning of a new level)
	public void InitializeLevel(int playerCount, int playerNum, int randomSeed){
		state = GameState.Initialize;
		// Clears the previous roster; miners register again as they spawn.
		miners = new Miner[6];

		this.playerNum = playerNum;
		gen = FindObjectOfType(typeof(MazeGenerator)) as MazeGenerator;
		gen.players = playerCount;
		gen.randomSeed = randomSeed;
		gen.gm = this;
		gen.Generate();
	}
	
	//Resets the array of the players in case of a restart of the level
	public void ResetPlayers(){
		miners = new Miner[6];
		registeredPlayers = 0;
	}
	
	//registers a new miner
	public void RegisterMiner(Miner m){
		// The miner is stored even in the lobby. It is counted and colored only after
		// InitializeLevel has assigned gen.
		miners[m.PlayerNumber] = m;
		if(state == GameState.Lobby){
			return;
		}
		registeredPlayers ++;
		//sets the player's color for the miner
		m.SetColor(gen.GetPlayerMat(m.PlayerNumber));
	}
	
	//Stops the game and shows the highscore
	public void GameOver(int goalGetter, int goalScore){
		// The goal bonus goes to the player who reached the chest before ranking.
		miners[goalGetter].Score += goalScore;
		
		state = GameState.Finished;
		//disable the player controls
		foreach(Miner m in miners){
			// Skips the empty slots, so every registered miner is frozen.
			if(m==null){
				continue;
			}
			m.GetComponent<CharacterMotor>().enabled = false;
			m.GetComponent<FPSInputController>().enabled = false;
			m.GetComponentInChildren<Pickax>().enabled = false;
		}
		
		ArrayList sortedMiners = new ArrayList();
		//very inperformant sorting algoritm ... worst way to solve the problem 
		 for(int i = 0; i < registeredPlayers; i++){
			// Starting at -1 lets a miner with score 0 still be picked.
			int score = -1;
			int player = -1;
			Debug.Log("i"+i);
			for(int j = 0; j < miners.Length;j++){
				Debug.Log("j"+j+" "+score+" "+player);
				if(miners[j]==null){
					continue;
				}
				if(miners[j].Score > score){
					player = j;
					score = miners[j].Score;
				}
				Debug.Log("j2"+j+" "+score+" "+player);
			}
			Debug.Log(""+miners[player].PlayerName+" "+miners[player].Score);
			sortedMiners.Add(miners[player]);
			miners[player] = null;
		}
		
		highscoreMiners = sortedMiners.ToArray(typeof(Miner)) as Miner[];
		Debug.Log(""+highscoreMiners.Length);
		foreach(Miner m in highscoreMiners){
			Debug.Log(""+m.PlayerName+" "+m.Score);
		}
	}
	
	//Event-function called by the Mazegenerator
	public void MazeGenerated(){
		//take control of the free player 
		InstantiateAndTakeControl(gen.GetStartPos(playerNum));
		
		Instantiate (mapTrigger, gen.GetStartPos(playerNum).position + Vector3.down, gen.GetStartPos(playerNum).rotation);
 		inputManager.enabled = true;
		state = GameState.Running;
	}
	
	//instantiate own player player and give it control
	public void InstantiateAndTakeControl (Transform trans){
		//instantiates the registered players miners
		GameObject instPlayer = Network.Instantiate(playerPrefab,trans.position , trans.rotation, 0) as GameObject;//Loads player prefab
		//give it a name
		instPlayer.GetComponent<Miner>().SetPlayer(playerNum,playerName);
		//enable the script components of the player rese
		Behaviour[] behaviourComponents = instPlayer.GetComponents<Behaviour>();
		foreach (Behaviour b in behaviourComponents){
			b.enabled = true;
		}
		if(state==GameState.Initialize){
			instPlayer.GetComponentInChildren<Camera>().backgroundColor = new Color(0,0,0);
		}
		
		//enabling camera-components for the player itsef
		behaviourComponents = instPlayer.GetComponentInChildren<Camera>().gameObject.GetComponents<Behaviour>();
		foreach (Behaviour b in behaviourComponents){
			b.enabled = true;
		}
	}
}
