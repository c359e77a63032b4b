/*
 * Builds a grid of (2x+1) by (2z+1) fragments from the caveFragment prefab, centred on the origin
 * with 6 units between cells. Each cell is linked to its left and back neighbors once those exist.
 */
using UnityEngine;


public class MineGenerator : MonoBehaviour {
	
	public GameObject caveFragment;

	//Size of the MineField
	public int x ;
	public int z ;
	
	private MineFragment[,] fragments;

	private bool debug=false;
	// Use this for initialization
	void Start () {
		fragments = new MineFragment[(x * 2)+1,(z * 2)+1];
		for (int iX = -x; iX < x+1; iX++){
			for (int iZ = -z; iZ < z+1; iZ++){
				if (debug){
					Debug.Log("iX: "+iX +" x: "+x+" iZ: "+iZ+" z: "+z);
				}
				// For x = 2, iX runs from -2 to 2 and is stored at indices 0 to 4.
				fragments[iX+x,iZ+z] = (Instantiate(caveFragment,(Vector3.right*6*iX)+(Vector3.forward*6*iZ),Quaternion.identity) as GameObject).GetComponent<MineFragment>();
				fragments[iX+x,iZ+z].x = iX;
				fragments[iX+x,iZ+z].z = iZ;
				if(iX+x > 0){
					fragments[iX+x,iZ+z].RegisterNeigbor(fragments[(iX+x)-1,iZ+z]);
				}
				if(iZ+z > 0) {
					fragments[iX+x,iZ+z].RegisterNeigbor(fragments[iX+x,(iZ+z)-1]);
				}
			}
		}
		caveFragment.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
