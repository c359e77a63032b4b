using UnityEngine;
using System.Collections;

// Builds the mine: six sections of rings of cave segments around the central piece, stitched
// into one hexagon. Section 0 is carved as a maze from the seed, the others copy it.
public class MazeGenerator : MonoBehaviour {
	public GameObject caveSegment;
	public GameObject centralPiece; // cave segment holding the goal chest
	public int rings = 3;
	public float outerRadius = 5f;
	public Material ringMat;
	public Material[] playerMats; // one per player (6)
	
	public int players;
	public int randomSeed;
	public GameManager gm;
	
	private Section[] sections;
	
	public void Generate(){
		//the same seed gives every peer and every restart the same mine
		Random.seed = randomSeed;
		CaveSegment.CalcRadius(outerRadius);
		CaveSegment central = (Instantiate(centralPiece, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<CaveSegment>();
		sections = new Section[6];
		for(int nr = 0; nr < 6; nr++){
			sections[nr] = new GameObject("Section" + nr).AddComponent<Section>();
			sections[nr].GenerateBareSection(nr, rings, caveSegment, rings*(rings+1)/2, central, ringMat);
			//turn the triangle to its place in the hexagon
			sections[nr].transform.rotation = Quaternion.Euler(0, 60*nr, 0);
		}
		for(int nr = 0; nr < 6; nr++){
			sections[nr].StitchTogetherWithNextSection(sections[(nr+1)%6]);
		}
		
		//only section 0 is carved, everything else counts as visited
		central.IWasHere = true;
		for(int nr = 1; nr < 6; nr++){
			foreach(CaveSegment seg in sections[nr].segments){
				seg.IWasHere = true;
			}
		}
		//depth first: one way between any two segments
		ArrayList path = new ArrayList();
		path.Add(sections[0].segments[0]);
		sections[0].segments[0].IWasHere = true;
		while(path.Count > 0){
			CaveSegment seg = (CaveSegment)path[path.Count-1];
			ArrayList ways = new ArrayList();
			foreach(int i in seg.PossibleConnections(false)){
				if(!seg.Neighbors[i].IWasHere){
					ways.Add(i);
				}
			}
			if(ways.Count == 0){
				path.RemoveAt(path.Count-1);
				continue;
			}
			int way = (int)ways[Random.Range(0, ways.Count)];
			seg.SetConnection(way, true);
			seg.Neighbors[way].IWasHere = true;
			path.Add(seg.Neighbors[way]);
		}
		sections[0].segments[0].SetConnection(central, true);
		
		foreach(CaveSegment seg in sections[0].segments){
			seg.GenerateContent();
		}
		for(int nr = 1; nr < 6; nr++){
			sections[nr].Mimic(sections[0]);
			sections[nr].segments[0].SetConnection(central, true);
		}
		gm.MazeGenerated();
	}
	
	public Material GetPlayerMat(int player){
		return playerMats[player];
	}
	
	//the outer corner segment of the player's section, so the players start spread round the hexagon
	public Transform GetStartPos(int player){
		return sections[player*6/players].segments[rings*(rings-1)/2].transform;
	}
}
