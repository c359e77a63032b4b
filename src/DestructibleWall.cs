/*
 * Vanishes when touched by anything tagged with a Player prefix. Collisions deactivate it
 * silently, while trigger entries first play a clip.
 */
using UnityEngine;

public class DestructibleWall : MonoBehaviour {

	public AudioClip[] hit;
	
	// Use this for initialization
	void Start () {
	}
	
	public void OnCollisionEnter (Collision other) {
		if (other.gameObject.tag.StartsWith("Player")){
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public void OnTriggerEnter (Collider other) {
		if (other.tag.StartsWith("Player")){
			if(hit.Length<=0){
				Debug.LogWarning("Hit Sounds Missing, needs at least one!");
			}
			// The exclusive int bound lets any clip in hit be chosen.
			AudioSource.PlayClipAtPoint(hit[Random.Range(0,hit.Length)],transform.position);
			gameObject.SetActiveRecursively(false);
		}
	}
} //class
