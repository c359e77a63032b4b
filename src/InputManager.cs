using UnityEngine;

// Enabled by the GameManager once the mine runs.
public class InputManager : MonoBehaviour {
}
