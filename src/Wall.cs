using UnityEngine;

public class Wall : MonoBehaviour {
	
	public Wall otherside;
	private bool open=false;
	private Collider collider;

	private bool debug=false;

	/// <summary>
	/// Setting Open changes this wall and its paired wall together; without a paired wall the
	/// setter does nothing.
	/// </summary>
	public bool Open {
		set {
			//Make sure that we have a neighbor first
			if (otherside) {
				//Let the other side know that we're opening the wall
				otherside.RequestForOpeningFromOtherside(value);
				//So that we're doing the same
				OpenUp(value);
			}
		}
		get {
			return open;
		}
	}
	
	// Use this for initialization
	void Start () {
		collider = gameObject.GetComponentInChildren<Collider>();
	}
	
	// Update is called once per frame
	void Update () {
		// A wall with no paired wall is an outer boundary. It is turned red and made solid once,
		// since isTrigger then stays false.
		if(!otherside && collider.isTrigger){
			transform.GetChild(0).renderer.material.color = Color.red;
			collider.isTrigger = false;
		}
	}
	
	//Method requesting from the neighbor wall to open itself
	public void RequestForOpeningFromOtherside(bool openThisWall) {
		OpenUp(openThisWall);
	}
	
	//Actual opening/closing the wall
	private void OpenUp(bool openThisWall) {
		//save the new state
		open = openThisWall;
		//Either activate all children or disable all the children
		gameObject.SetActiveRecursively(!open);
	}
	
	public void OnCollisionEnter (Collision other) {
		if(debug){
			Debug.Log("Collision");
		}
		// Only the exact tag Player opens this wall, while DestructibleWall accepts any tag
		// starting with Player.
		if (other.gameObject.CompareTag("Player")){
			Open = true;
			if(debug){
				Debug.Log("Collision2");
			}
		}
	}
	
	public void OnTriggerEnter (Collider other) {
		if(debug){
			Debug.Log("Collision");
		}
		if (other.gameObject.CompareTag("Player")){
			Open = true;
			if(debug){
				Debug.Log("Collision2");
			}
		}
	}
} //class
