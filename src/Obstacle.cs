using UnityEngine;
using System.Collections;

public class Obstacle : MonoBehaviour {

	public int damage;

	public void DisableObstalce() {

		GetComponent<Collider2D>().enabled = false;
	}

	/// <summary>
	/// Kicked off the course: it flies up and ahead for a second, then it is gone.
	/// </summary>
	public void DisapearObstalce() {

		DisableObstalce();
		StartCoroutine(FlyAway());
	}

	IEnumerator FlyAway() {

		float time = 0;

		while(time < 1.0f) {

			time += Time.deltaTime;
			transform.position = transform.position + new Vector3(30.0f, 20.0f, 0) * Time.deltaTime;
			yield return null;
		}

		Destroy(gameObject);
	}
}
