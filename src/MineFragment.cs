/*
 * A square mine cell that links itself to adjacent cells and pairs its walls with theirs through
 * Wall.otherside, so opening one face opens the face facing it. A cell registers only its back and
 * left neighbors, and each link is set in both directions.
 */
using UnityEngine;

public class MineFragment : MonoBehaviour {

	//MineFragment pos
	public int x;
	public int z;
	
	//own walls
	public Wall wallFront;
	public Wall wallLeft;
	public Wall wallRight;
	public Wall wallBack;
	
	//neighbor fragments
	public MineFragment fragFront;
	public MineFragment fragLeft;
	public MineFragment fragRight;
	public MineFragment fragBack;

	private bool debug = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void RegisterNeigbor(MineFragment neighbor){
		if (neighbor)
		{
			Vector3 delta = neighbor.transform.position - transform.position;
			delta.Normalize();
			if (debug){
				Debug.Log(delta);
			}
			// The positions must differ along one axis, since the normalized delta has to equal
			// the unit vector exactly.
			if (delta == Vector3.back){
				if (debug){
					Debug.Log("Back");
				}
				fragBack = neighbor;
				neighbor.fragFront = this;
				wallBack.otherside = fragBack.wallFront;
				fragBack.wallFront.otherside = wallBack;
			}
			if (delta == Vector3.left){
				if (debug){
					Debug.Log("Left");
				}
				fragLeft = neighbor;
				neighbor.fragRight = this;
				wallLeft.otherside = fragLeft.wallRight;
				fragLeft.wallRight.otherside = wallLeft;
			}
		}
	}
}
