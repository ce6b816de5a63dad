/*
 * Ruby shop that maps five buttons to store product IDs and hands the chosen ID to the Android
 * purchase bridge. Pressing any item removes all item handlers and schedules them back after one
 * second. The static InappCallback receives the store result; on success it shows the completion
 * popup, refreshes the lobby money and reattaches the handlers through the static instance.
 */
using UnityEngine;

public class UIEvent_Shop_Ruby : MonoBehaviour {


	/// <summary>
	/// Set only by the first Awake; ReloadMoney uses it to reach the open shop.
	/// </summary>
	static UIEvent_Shop_Ruby instance;
	
	public const string ruby10 = "com.galdano.anirun.Ruby10";
	public const string ruby55 = "com.galdano.anirun.Ruby55";
	public const string ruby120 = "com.galdano.anirun.Ruby120";
	public const string ruby400 = "com.galdano.anirun.Ruby400";
	public const string ruby750 = "com.galdano.anirun.Ruby750";
	
	public MyUIButtonMessage[] items;
	public MyUIButtonMessage closeButton;

	
	void Awake()
	{
		if (null == instance) {
			instance = this;
		} else {
		
			Debug.LogError("UIEvent_Shop_Ruby already have a Instance!");
		}

	}
	
	void Start () {
		closeButton.SetValueChangedDelegate ((obj) => {
			SoundManager.PlaySound(SFX.BUTTON);
			Destroy(this.gameObject);
			UIEvent_Lobby.SetTurnOnCharacter();
		});
		SetDelegate();
	}
	
	void SetDelegate()
	{
		items[0].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 0");
			SoundManager.PlaySound(SFX.BUTTON);
			buyItem( ruby10 );
			DisableDelegate();
		});
		
		items[1].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 1");
			SoundManager.PlaySound(SFX.BUTTON);
			buyItem( ruby55 );
			DisableDelegate();
			
		});
		
		items[2].SetValueChangedDelegate ((obj) => {
		
			Debug.Log("item 2");
			SoundManager.PlaySound(SFX.BUTTON);
			buyItem( ruby120 );
			DisableDelegate();
			
		});
		
		items[3].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 3");
			SoundManager.PlaySound(SFX.BUTTON);
			buyItem( ruby400 );
			DisableDelegate();
			
		});
		
		items[4].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 4");
			SoundManager.PlaySound(SFX.BUTTON);
			buyItem( ruby750 );
			DisableDelegate();
		});
	}
	
	void DisableDelegate()
	{
		for (int i  = 0; i < items.Length; i++) {
			items[i].SetValueChangedDelegate(null);
		}
		// Invoke calls SetDelegate by name, so the buttons return after one second even if the
		// purchase result has not arrived.
		Invoke("SetDelegate" , 1f);
	}
	
	public static void  buyItem(string productId)
	{
		AndroidManager.RequestBuyProduct(productId);
	}
	
	
	/// <summary>
	/// A failed result only logs; the handlers come back through the timed SetDelegate.
	/// </summary>
	public static void InappCallback( bool result )
	{
	
		if (result) {
			
			Debug.Log("구매 성공");
			ReloadMoney();
		
		
		} else {
			Debug.Log("구매 실패");
		}
		
	}
	
	public static void ReloadMoney()
	{
		
		UIFactory.CreatePopupComplete();
		
		UIEvent_Lobby.CallbackReloadMoney();
		
		if (instance != null) {
			instance.SetDelegate();
		}
	}
}
