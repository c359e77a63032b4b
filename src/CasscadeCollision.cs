/*
 * Forwards collision and trigger entries on this child collider to the Wall on its parent
 * transform. Stay and exit events are ignored.
 */
using UnityEngine;

public class CasscadeCollision : MonoBehaviour {
	Wall parent;
	public bool debug=false;
	// Use this for initialization
	void Start () {
		// The parent object must carry a Wall.
		parent = transform.parent.GetComponent<Wall>();
	}
	
	void OnCollisionEnter (Collision other) {
		Debug.Log("test");
		parent.OnCollisionEnter(other);
	}
	void OnCollisionStay (Collision other) {
	}
	void OnCollisionExit (Collision other) {
	}
	void OnTriggerEnter (Collider other) {
		if(debug){
			Debug.Log("testTrigger");
		}
		parent.OnTriggerEnter(other);
	}
	void OnTriggerStay (Collider other) {
	}
	void OnTriggerExit (Collider other) {
	}
	
}
