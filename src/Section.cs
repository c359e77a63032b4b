using UnityEngine;

public class Section : MonoBehaviour {
	GameObject caveSegment;
	CaveSegment centralPiece;
	int radius;
	Material ringMat;
	public CaveSegment[] segments;
	public int nr;

	//Will currently only work correctly when the sections are connected to a central piece!
	public void GenerateBareSection(int nr, int r, GameObject caveSegment, int segmentCount, CaveSegment centralPiece, Material ringMat){
		this.caveSegment = caveSegment;
		this.nr = nr;
		this.centralPiece = centralPiece;
		this.ringMat = ringMat;
		radius = r;
		if (r < 1) {
			Debug.LogError("Number of Rings (radius) lower than 1! This is neither possible nor usefull, change it!");
		}
		// Ring k holds k segments, so segmentCount must be at least r(r+1)/2; for r = 3 that is 6.
		segments = new CaveSegment[segmentCount];
		GenerateBareSectionsRing (1, 0);
		
	}

	void GenerateBareSectionsRing(int ring, int currentSegment){
		// Ring k starts at index k(k-1)/2 and its segments sit side by side, 2*innerRadius apart,
		// at depth 1.5*outerRadius*k.
		for (int i = 1; i <= ring; i++) {
			//Create Cave Segment and get necessary CaveSegment-Component from the gameobject
			segments[currentSegment] = ((GameObject)Instantiate(caveSegment, new Vector3(-CaveSegment.innerRadius*ring + CaveSegment.innerRadius*2*(i-1), 0, (CaveSegment.outerRadius+CaveSegment.outerRadius/2)*ring), Quaternion.identity)).GetComponent<CaveSegment>();
			segments[currentSegment].transform.parent = transform;
			segments[currentSegment].name = "ring_no_" + ring + "_segment_no_" + currentSegment;
		
			//define ringnumber 'radius/2' as ring to be highlighted and coloured.
			if(ring == radius/2)
				foreach(MeshRenderer mr in segments[currentSegment].GetComponentsInChildren<MeshRenderer>())
					mr.material.color = ringMat.color;
	
			//1 ring: adjacent to the central piece
			if(ring  == 1)
				segments[currentSegment].SetNeighbor(centralPiece, 2, (5 + nr)%6);
		
			//outer ring: imagine you see the previous rings as having a pseudo-hexagon form: so to the left and right there are a little straight walls where the next section should be attached!
			if(ring > 1){
				//connect right
				if( i != ring)
					segments[currentSegment].SetNeighbor(segments[currentSegment - (ring-1)], 2, 5);
				//connect left
				if(i != 1){
					//left top
					segments[currentSegment].SetNeighbor(segments[currentSegment - ring], 3, 0);
				
					//left bottom
					segments[currentSegment].SetNeighbor(segments[currentSegment-1], 4, 1);
				}
			}
		
			//new Rings are getting connected to last rings
			if(i == ring){
				//connect left
				segments[currentSegment].SetNeighbor(segments[currentSegment-(ring-1)], 1, 3);
				//connect right
				if(ring > 1){
					// This reaches the segment 2*ring-2 slots back in the previous ring. For ring
					// 3, slot 5 links to slot 1.
					segments[currentSegment].SetNeighbor(segments[currentSegment - ring - (ring -2)] // this difference is allways the same (n - 2n  +1 = -n +1 = -(n-1))
					, 2, 4);
				}
			}

			currentSegment++;
		}
		// Rings are built from the inside out, because each ring links to segments that the
		// previous ring already created.
		if (ring < radius) {
			GenerateBareSectionsRing (ring+1, currentSegment);
		}
	}

	public void StitchTogetherWithNextSection(Section nextSection){
		int counter = 0;
		for (int i=1; i <= radius; i++) {
			// Counter adds up to i(i-1)/2, the first index of ring i. Counter+(i-1) is that ring's
			// last segment; for i = 3 this gives 3 and 5.
			counter = counter + ( i - 1);
			//connect it on one side
			
			segments[counter + (i - 1)].SetNeighbor(nextSection.segments[counter]
			                                      , 1, 3);
			if(i >1){
				//connect it on the other side:
				
				segments[counter + (i - 1)].SetNeighbor(nextSection.segments[counter - (i-1)]
				                                        , 2, 4);
			}
		}
	}

	public void Mimic(Section sec){
		for (int j=0; j<segments.Length; j++) {
				segments[j].CopyConnections(sec.segments[j]);
		}
	}

	public void AttachToCentralPiece(){
		// The side used on the central piece turns with nr, so each section attaches to a
		// different face of the hexagon.
		segments[0].SetNeighbor (centralPiece, (2 + nr)%6, (5 + nr)%6);
	}

}
