/*
 * Shows a loading screen whose percentage climbs by a random 0 to 9 per step, with waits of up to
 * 15 frame times, until it reaches 100. Awake stores the instance for the static DestroyLoading.
 * SetCallback picks the ending. With no callback, the screen destroys itself half a second after
 * reaching 100. With a callback, the callback runs half a second after 100, and the screen then
 * stays until DestroyLoading is called.
 */
using UnityEngine;
using System.Collections;

public class UIEvent_Loading : MonoBehaviour {

    private static UIEvent_Loading Instance;
    public UILabel[] loadingLabel;
    public UISlider uiSlider;
    private bool isEnd;
	
	System.Action callback;
	
	void Awake() {
		Instance = this;
		isEnd = false;
	}
	
	void OnDestroy() {
		Instance = null;
	}
    public void SetCallback(System.Action callback)
    {
		this.callback = callback;

        if(callback == null)
        {
            StartCoroutine(StartLoop());
        }
        else
        {
            Debug.Log("sdfsdf");
            StartCoroutine(StartLoopUntilDestroyLoading());
        }
    }
	
	/// <summary>
	/// This needs a live screen, because Instance is null before Awake and after OnDestroy. The
	/// flag is checked once per frame.
	/// </summary>
	public static void DestroyLoading() {
		Instance.isEnd = true;
		
	}
	
	IEnumerator StartLoopUntilDestroyLoading () {
		
        int curValue = 0;
		uiSlider.value = 0;
		while( curValue < 100 )
		{
			yield return new WaitForSeconds( UnityEngine.Random.Range( 0, Time.deltaTime * 15 ) );
			
			int rand = UnityEngine.Random.Range( 0, 10 );
			// The value is capped at 100. For example, 95 plus 8 shows 100 and ends the loop.
			curValue = (curValue+rand) > 100 ? 100 : (curValue+rand);
			for (int i = 0; i < loadingLabel.Length; i++)
	            loadingLabel[i].text = "Loading " + curValue + "%";
			uiSlider.value = curValue/100.0f;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		if( callback != null )
		{
			callback();
		}
		
		while(true)
		{
			yield return new WaitForEndOfFrame();
			if(isEnd)
			{
				Destroy(Instance.gameObject);
				isEnd = true;
				break;
			}
		}
		
	}
	
	IEnumerator StartLoop () {
		
        int curValue = 0;
		uiSlider.value = 0;
		while( curValue < 100 )
		{
			yield return new WaitForSeconds( UnityEngine.Random.Range( 0, Time.deltaTime * 15 ) );
			
			int rand = UnityEngine.Random.Range( 0, 10 );
			curValue = (curValue+rand) > 100 ? 100 : (curValue+rand);
			for (int i = 0; i < loadingLabel.Length; i++)
	            loadingLabel[i].text = "Loading " + curValue + "%";
			uiSlider.value = curValue/100.0f;
		}
		
		if( callback != null )
		{
			callback();
		}
		
		yield return new WaitForSeconds(0.5f);
		
        Destroy(gameObject);
	}
}
