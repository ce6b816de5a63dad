using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ShakeCamera : MonoBehaviour
{ 
	public float duration = 1f;
	public float magnitude = 1f;
 
	public void ShakeCam()
	{
        StartCoroutine(Shake()); 
	}
 
	/// <summary>
	/// The x and y offsets are added to the start position, so the shake is centred on it. The
	/// start position is restored at the end.
	/// </summary>
	private IEnumerator Shake() 
	{
		float elapsed = 0.0f;
        Vector3 originalCamPos = transform.position;
        while (elapsed < duration) 
		{
            elapsed += Time.deltaTime;          
            float percentComplete = elapsed / duration;         
            // Full strength for the first 75% of the duration, then fading linearly to zero. For
            // example, at 90% the damper is 1 - (3.6 - 3) = 0.4.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
          	// map value to [-1, 1]
            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;
 
            transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
              		
            yield return null;
        }
		transform.position = originalCamPos;

    }
}
