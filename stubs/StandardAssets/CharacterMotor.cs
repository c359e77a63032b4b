// Stand-in for Unity's standard character motor: while enabled it walks its object by the
// Horizontal and Vertical axes; jumping is the Jump button held.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
	public float walkingSpeed = 3f;

	void Update () {
		transform.Translate(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * walkingSpeed * Time.deltaTime);
	}

	public bool IsJumping () {
		return Input.GetButton("Jump");
	}
}
