/*
 * Models one six-sided cave cell in a generated maze. Each of its six slots holds a neighbor, a
 * passage-open flag and the slot number by which that neighbor sees this cell. SetNeighbor links
 * two cells both ways. SetConnection opens or closes a passage on both sides by swapping closing
 * points for map paths. PossibleConnections offers linked but unopened slots to the generator.
 * GenerateContent places random items, and CopyConnections rebuilds another cell's layout here.
 */
using UnityEngine;
using System.Collections;

public class CaveSegment : MonoBehaviour {

	/// <summary>
	/// Shared by all segments; CalcRadius derives the other two sizes from it.
	/// </summary>
	public static float outerRadius = 5f;
	/// <summary>
	/// Distance from the centre to a side, outerRadius times sqrt(0.75); 5 gives about 4.33.
	/// </summary>
	public static float innerRadius = 4.33f;
	
	/// <summary>
	/// 1.5 times outerRadius, so 5 gives 7.5.
	/// </summary>
	public static float offsetDistance = 7.5f;
	
	public CaveSegment[] neighbors;
	public bool[] connectingToNeighbors;
	/// <summary>
	/// For each slot, the slot number on the neighbor there that leads back to this segment.
	/// </summary>
	public int[] connectingToNeighborsEntryPointNr;
	
	private bool iWasHere = false;
	/// <summary>
	/// Count of opened passages; PossibleConnections treats a neighbor with exactly one as a dead
	/// end.
	/// </summary>
	private int connectionCount = 0;
	private int neighborCount = 0;
	
	public Transform[] entryExitPoints;
	public Transform[] closingPoints;
	
	public Transform[] fackelPositions;
	/// <summary>
	/// Index into fackelPositions; GenerateContent picks 0 to 5, so six positions are needed.
	/// </summary>
	public int fackelPos;
	
	public GameObject fackel;
	public GameObject destructibleWall;
	public GameObject indestructibleWall;
	
	public GameObject crystal;
	public GameObject[] mapPaths;
	public GameObject mapCenter;
	public GameObject mapCover;
	
	public GameObject[] crystalPositions;
	public GameObject redCrystal;
	public GameObject greenCrystal;
	public GameObject blueCrystal;
	public GameObject wurzel;
	public GameObject mapTrigger;
	public bool hasMapTrigger = false;
	
	public CaveSegment[] Neighbors {
		get{
			return neighbors;
		}
	}
	public bool[] ConnectingToNeighbors {
		set {
			connectingToNeighbors = value;
		}
		get{
			return connectingToNeighbors;
		}
	}
	
	public bool IWasHere {
		set {
			iWasHere = value;
		}
		get {
			return iWasHere;
		}
	}
	
	public int ConnectionCount {
		set {
			connectionCount = value;
		}
		get {
			return connectionCount;
		}
	}
	
	public int NeighborCount {
		set {
			neighborCount = value;
		}
		get {
			return neighborCount;
		}
	}
	
	/// <summary>
	/// Arrays are sized for the six slots, and map paths start hidden until a connection shows
	/// them.
	/// </summary>
	public void Awake(){
		neighbors = new CaveSegment[6];
		connectingToNeighbors = new bool[6];
		connectingToNeighborsEntryPointNr = new int[6];
		foreach(GameObject go in mapPaths){
			go.SetActiveRecursively(false);
		}
	}
	
	public static void CalcRadius(float outerRadius){
		CaveSegment.outerRadius = outerRadius;
		CalcRadius();
	}
	
	public static void CalcRadius(){
		// For outerRadius 5: sqrt(0.75 * 25) = 4.330, and the offset is 5 + 2.5 = 7.5.
		innerRadius = Mathf.Sqrt(0.75f * Mathf.Pow(outerRadius,2));
		offsetDistance = outerRadius + (outerRadius / 2);
	}
	
	//Set Seg as my neighbor through its entry-/exit-point no myExitPoint.
	// it gets the entry/exit point itsEntryPoint 
	public void SetNeighbor(CaveSegment seg, int myExitPoint, int itsEntryPoint){ 
		// A neighbor is counted only when the slot was empty, so replacing one keeps the count.
		if(neighbors[myExitPoint]==null) {
			NeighborCount++;
		}
		connectingToNeighborsEntryPointNr[myExitPoint] = itsEntryPoint;
		neighbors[myExitPoint] = seg;
		// The recursion stops once the other segment already points back here, so a link takes at
		// most two calls.
		if(seg.Neighbors[itsEntryPoint] != this ){
			seg.SetNeighbor(this,itsEntryPoint,myExitPoint);
		}
	}
	
	//Sets or deletes a connection of myself with my neighbor at myExitPoint entry/exit
	// If my neighbor at this myExitPoint enrty/exit has me as its neighbor at the complementing
	// entry/exit point than we're establishing/deleting a bidirectional connection.
	public void SetConnection(int myExitPoint, bool connected){
		// The counter moves on every call, even one that repeats the current state.
		connectionCount += connected?1:-1;
		if(neighbors[myExitPoint] == null){
			Debug.LogError("Trying to establish Connection with nonexistent Neighbor!");
		}
		ConnectingToNeighbors[myExitPoint] = connected;
		// Closing points show while closed and map paths show while open.
		closingPoints[myExitPoint].gameObject.SetActiveRecursively(!connected);
		mapPaths[myExitPoint].SetActiveRecursively(connected);
		
		// The same changes are mirrored on the neighbor's matching slot only when that slot points
		// back at this segment.
		if(neighbors[myExitPoint]!=null && neighbors[myExitPoint].Neighbors[connectingToNeighborsEntryPointNr[myExitPoint]]!=null && neighbors[myExitPoint].Neighbors[connectingToNeighborsEntryPointNr[myExitPoint]]==this){
			Neighbors[myExitPoint].ConnectingToNeighbors[connectingToNeighborsEntryPointNr[myExitPoint]] = connected;
			Neighbors[myExitPoint].closingPoints[connectingToNeighborsEntryPointNr[myExitPoint]].gameObject.SetActiveRecursively(!connected);
			Neighbors[myExitPoint].mapPaths[connectingToNeighborsEntryPointNr[myExitPoint]].SetActiveRecursively(connected);
			Neighbors[myExitPoint].ConnectionCount += connected?1:-1;
		}else{
			Debug.LogError("Oouups! The unlikely event occured, where one Segment has a Neighbor but the Neighbor doesn't have it as one.");
		}
	}
	
	//Get a list of possible new connections (without overridng existing connections) This method
	//exposes possibe extension vactors for the maze generation algorithm, 
	//returns array of connectionPoints numbers (which are always for walls in the order from 0 to 5
	public int[] PossibleConnections(bool ignoreDeadEnds){
		System.Collections.ArrayList nowall = new System.Collections.ArrayList();
		for(int i = 0; i < 6; i++){
			// Skips empty slots and passages that are already open.
			if(Neighbors[i]!= null && ConnectingToNeighbors[i]==false){
				// With ignoreDeadEnds, neighbors with exactly one passage are left out.
				if(!(ignoreDeadEnds && Neighbors[i].ConnectionCount==1)){
					nowall.Add(i);
				}
			}
		}
		// The ArrayList holds boxed ints; ToArray with typeof(int) produces an int array, which is
		// empty when nothing qualifies.
		return (int[])nowall.ToArray(typeof(int));
	}
	
	//if the neighber exists, sets up the connection to it
	public void SetConnection(CaveSegment seg, bool connected){
		for(int i = 0; i < 6; i++){
			// Only the first slot holding seg is used.
			if(neighbors[i]!=null && neighbors[i] == seg){
				SetConnection(i,connected);
				return;
			}
		}
	}
	
	//copies all neighbors of seg an euther creates to connectit to nons or copies its connections
	public void CopyConnections(CaveSegment seg)
	{
		// This assigns the array reference, so both segments share one flags array afterwards.
		ConnectingToNeighbors = seg.ConnectingToNeighbors;
		for(int i = 0; i < 6 ; i++){
			closingPoints[i].gameObject.SetActiveRecursively(!ConnectingToNeighbors[i]);
			mapPaths[i].SetActiveRecursively(ConnectingToNeighbors[i]);	
			// A crystal of the same type is spawned in the same slot index when seg has one there.
			if(seg.crystalPositions[i].GetComponentInChildren<Crystal>() != null){
				switch (seg.crystalPositions[i].GetComponentInChildren<Crystal>().crystalType){
				case Crystal.Type.Blue:
					(Instantiate(blueCrystal,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
					break;
				case Crystal.Type.Green:
					(Instantiate(greenCrystal,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
					break;
				case Crystal.Type.Red:
					(Instantiate(redCrystal,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
					break;
				}
			}
			// A Wurzel in seg's slot yields a wurzel copy here, so a slot can receive both a
			// crystal and a wurzel.
			if(seg.crystalPositions[i].GetComponentInChildren<Wurzel>() != null){
				(Instantiate(wurzel,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
			}
		}
		fackelPos = seg.fackelPos;
		// The same fackel slot is reused, but this copy is not parented to its position.
		Instantiate(fackel,fackelPositions[fackelPos].position,fackelPositions[fackelPos].rotation);
		if(seg.hasMapTrigger){
			// This copy sits at the segment's centre, without the upward offset or parenting used
			// in GenerateContent.
			Instantiate(mapTrigger,transform.position,transform.rotation);
			hasMapTrigger = true;
		}
	}
	
	public void GenerateContent(){
		// The upper bound of the int Random.Range is exclusive, so the result is 0 to 5.
		fackelPos = Random.Range(0,6);
		(Instantiate(fackel,fackelPositions[fackelPos].position,fackelPositions[fackelPos].rotation) as GameObject).transform.parent = fackelPositions[fackelPos];
		for(int i = 0 ; i < 6 ; i++){
			// Each closed slot gets an item with a chance of 1 in 6.
			if(!connectingToNeighbors[i] && Random.Range(0,6) == 0){
				// Values run 0 to 10: 0 to 3 blue (4 in 11), 4 to 6 green (3), 7 and 8 red (2), 9
				// and 10 wurzel (2).
				int stuff = Random.Range(0,11);
				if(stuff < 4){//Blaue Materie
					(Instantiate(blueCrystal,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
				}else if(stuff < 7){//gruene Materie
					(Instantiate(greenCrystal,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
				}else if(stuff < 9){//rote Materie
					(Instantiate(redCrystal,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
				}else if(stuff < 11){// Wuuurzzeeel!!!
					(Instantiate(wurzel,crystalPositions[i].transform.position,crystalPositions[i].transform.rotation) as GameObject).transform.parent = crystalPositions[i].transform;
				}
			}
		}
		
		// One segment in 20, on average, gets a map trigger one unit above its centre.
		if(Random.Range(0,20)==0){
			(Instantiate(mapTrigger,transform.position+Vector3.up,transform.rotation) as GameObject).transform.parent = transform;
			hasMapTrigger = true;
		}
	}
	
	void OnTriggerEnter(Collider other) {
        // Matches tags that start with Player and end in this client's playerNum; for example,
        // Player2 matches when playerNum is 2.
        if (other.tag.StartsWith("Player") && other.tag.EndsWith(""+((GameManager)FindObjectOfType(typeof(GameManager))).playerNum)) {
			mapCover.SetActiveRecursively(false);
		}
    }
}
