// Stand-in for Unity's standard first person input controller: a script and nothing more.
using UnityEngine;

public class FPSInputController : MonoBehaviour {
}
