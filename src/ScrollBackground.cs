/*
 * Scrolls the renderer's texture sideways by game time times speed.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
	public float speed;
 
 	void Update () {
    		renderer.material.mainTextureOffset = new Vector2(Time.time * speed , 0);
   	}
}
