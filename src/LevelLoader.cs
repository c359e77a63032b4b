using UnityEngine;

// Loads the mine level on every peer and hands the players and the seed on to the GameManager.
// Singleton LevelLoader.LL_SINGLETON
public class LevelLoader : MonoBehaviour {
	public static LevelLoader LL_SINGLETON;
	public int mineLevel = 1;
	public bool restart = false;
	private int playerCount;
	private int randomSeed;
	
	void Awake () {
		LL_SINGLETON = this;
	}
	
	// a restart loads the mine again with the same players and the same seed
	void Update () {
		if(restart){
			restart = false;
			GameManager.GM.ResetPlayers();
			Application.LoadLevel(mineLevel);
		}
	}
	
	[RPC]
	public void LoadLevel(int playerCount, int randomSeed){
		this.playerCount = playerCount;
		this.randomSeed = randomSeed;
		Application.LoadLevel(mineLevel);
	}
	
	void OnLevelWasLoaded(int level){
		GameManager.GM.InitializeLevel(playerCount, int.Parse(Network.player.ToString()), randomSeed);
	}
}
