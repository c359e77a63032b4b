/*
 * Plays the kiste open animation and sound once, on the first trigger entry by a Player-tagged
 * collider. A goal chest also ends the game.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
	public GameObject kiste;
	public AudioClip creeaaak;
	public bool goal = false;
	private bool open = false;
	public int points = 1000;
	// Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter(Collider other) {
		if(open){
			return;
		}
        if (other.tag.StartsWith("Player")) {
			kiste.animation.Play("open");
			AudioSource.PlayClipAtPoint(creeaaak,transform.position);
			open = true;
			if(goal){
				// A tag of Player3 credits player 3.
				GameManager.GM.GameOver(int.Parse(other.tag.Substring(other.tag.Length-1,1)),points);
			}
		}
    }
}
