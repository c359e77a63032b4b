/*
 * Keeps a networked miner's player number, name and score in step across peers through NetworkView
 * RPCs. It plays footstep clips spaced by distance walked under movement input, and tints its map
 * marker and model.
 */
using UnityEngine;


[RequireComponent (typeof (NetworkView))]
public class Miner : MonoBehaviour {

	public GameObject mapPoint;
	public GameObject minerGraphics;
	public AudioClip[] steps;
	/// <summary>
	/// Distance still to walk before the next footstep; reset to stepInterval each time a step
	/// sounds.
	/// </summary>
	float stepIntervalCooldown;
	int playerNumber;
	string playerName;
	Vector3 posLastFrame;
	float stepInterval = 1.5f;
	public int PlayerNumber { get { return playerNumber; } }
    private int score;
    public int Score {
        get {
            return score;
        }
        set {
            score = value;
            // Only other peers get the value; RPCSetScore writes the field, not the property, so
            // receivers never send it back.
            networkView.RPC("RPCSetScore", RPCMode.Others, score);
        }
    }
    [RPC]
    public void RPCSetScore(int score)
    {
        this.score = score;
    }
	public string PlayerName { get { return playerName; } }
	// Use this for initialization
	void Start () {
        posLastFrame = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
			if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.5f || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.5f) {
				if (stepIntervalCooldown <= 0) {
					AudioSource.PlayClipAtPoint(steps[Random.Range(0, steps.Length)], transform.position);
					stepIntervalCooldown = stepInterval;
				} else {
					// Airborne frames take the position as sampled before it is counted, so jumping
					// never counts as walking.
					if (GetComponent<CharacterMotor>().IsJumping())
						posLastFrame = transform.position;
					// Counts down by distance, not time: with 1.5 and 0.1 units moved per frame, a
					// step sounds after 15 moving frames.
					stepIntervalCooldown -= (posLastFrame - transform.position).magnitude;
					posLastFrame = transform.position;
				}
			}
	}
	public void SetPlayer(int playerNumber, string playerName)
    {
		// RPCMode.All also runs the handler on this peer, so every copy registers and retags
		// itself.
		networkView.RPC("SetPlayerRPC", RPCMode.All, playerNumber, playerName);
	}

	[RPC]
	void SetPlayerRPC(int playerNumber, string playerName)
    {
		this.playerNumber = playerNumber;
		this.playerName = playerName;
		((GameManager)FindObjectOfType(typeof(GameManager))).RegisterMiner(this);
		// Children are tagged too, so a collider anywhere in the hierarchy carries the player
		// prefix.
		gameObject.tag = "Player" + playerNumber;
		foreach (Transform trans in gameObject.GetComponentsInChildren<Transform>())
        {
			trans.gameObject.tag = "Player" + playerNumber;
		}
	}
	
	public void SetColor(Material col){
		mapPoint.GetComponentInChildren<MeshRenderer> ().material.color = col.color;
		foreach(MeshRenderer rend in mapPoint.GetComponentsInChildren<MeshRenderer> ()) {
			rend.material.color = col.color;
		}
		minerGraphics.GetComponentInChildren <MeshRenderer> ().material.color = col.color;
	}
}
