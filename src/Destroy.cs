using UnityEngine;

public class Destroy : MonoBehaviour {
	
	public float _destroyTime;

	// Use this for initialization
	void Start () {
		// Destroy(this, ...) removes only this component after the delay, not the GameObject.
		Destroy(this, _destroyTime);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
