using UnityEngine;

/// <summary>
/// After each frame the camera rig stands at the target's x and y plus weight.
/// </summary>
public class Follow2DCharacter : MonoBehaviour {

	public Vector2 weight = new Vector2(15f, 9f);
	public Transform target;

	void LateUpdate() {

		if(target == null) return;

		transform.position = new Vector3(target.position.x + weight.x, target.position.y + weight.y, transform.position.z);
	}
}
