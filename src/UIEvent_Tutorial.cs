/*
 * Nearly freezes game time for about five real seconds while the tutorial shows, then restores
 * normal speed and removes itself.
 */
using UnityEngine;
using System.Collections;

public class UIEvent_Tutorial : MonoBehaviour {
	
	
	void OnEnable()
	{
		Time.timeScale = 0.000001f;
		StartCoroutine (Resume());
	}
	
	IEnumerator Resume()
	{
		yield return new WaitForSeconds (5f * Time.timeScale);
		Time.timeScale = 1;
		Destroy (this.gameObject);
	}
}
