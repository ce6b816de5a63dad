/*
 * Loops random lobby animations named by a prefix plus the object's name, restarting each time the
 * object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyAnimation : MonoBehaviour {

	string[] name = new string[] {"Idle ", "Run ", "Walk ", "Idle 2 ", "Talk ", "Success " };



	void OnEnable() {

		StartCoroutine(StartAnimation());

	}


	IEnumerator StartAnimation() {

		Animation animation = transform.GetComponent<Animation>();
		int index = 0;

		while(true) {

			AnimationClip curClip = animation.clip;
			index = Random.Range(0, name.Length);

			// Timing uses the default clip: a 2-second clip fades over 0.4 seconds, then waits
			// 1.6.
			float mixedTime = curClip.length * 0.2f;


			animation.CrossFadeQueued(name[index] + gameObject.name, mixedTime, QueueMode.PlayNow);

			yield return new WaitForSeconds( curClip.length - mixedTime );

		}
	}

}
