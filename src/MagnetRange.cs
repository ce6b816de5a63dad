using UnityEngine;
using System.Collections;

/// <summary>
/// A trigger on the Magnet layer under an item. Once magnetic, the item flies to the target until
/// it is eaten.
/// </summary>
public class MagnetRange : MonoBehaviour {

	public float speed = 40.0f;

	private bool isMagnetic;

	public void ChangeToMagnetic(GameObject target) {

		if(isMagnetic) return;

		isMagnetic = true;
		StartCoroutine(FlyTo(target.transform));
	}

	IEnumerator FlyTo(Transform target) {

		Transform item = transform.parent;

		while(target != null) {

			Vector3 delta = target.position + new Vector3(0, 1.0f, 0) - item.position;
			float step = speed * Time.deltaTime;
			float length = Mathf.Abs(delta.x) + Mathf.Abs(delta.y);

			item.position = length <= step ? item.position + delta : item.position + delta * (step / length);
			yield return null;
		}
	}
}
