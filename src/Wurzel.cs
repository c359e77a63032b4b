/*
 * Holds a public flag and logs one message when asked.
 */
using UnityEngine;

public class Wurzel : MonoBehaviour {

	public bool toBeOrNotToBe;

	public void WatchRootsGrowFromBelow() {
		Debug.Log("This might take a while");
	}
}
