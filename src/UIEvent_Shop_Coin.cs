/*
 * Coin shop with five items: each button opens a buy confirmation and, when confirmed and the
 * account holds enough money, asks the server to buy that item by index. All item handlers are
 * removed while a purchase is in flight and are restored by BuyItemCallBack whatever the outcome.
 * The close button stays active and returns to the lobby character.
 */
using UnityEngine;

public class UIEvent_Shop_Coin : MonoBehaviour {
	/// <summary>
	/// Needs at least five entries, because SetDelegate indexes items 0 to 4.
	/// </summary>
	public MyUIButtonMessage[] items;
	public MyUIButtonMessage closeButton;
	
	
	void Start () {
		closeButton.SetValueChangedDelegate ((obj) => {
			SoundManager.PlaySound(SFX.BUTTON);
			Destroy(this.gameObject);
			UIEvent_Lobby.SetTurnOnCharacter();
		});
		SetDelegate();
	}
	
	void DisableDelegate()
	{
		// Clears only the item buttons; the close button keeps its handler.
		for (int i  = 0; i < items.Length; i++) {
			items[i].SetValueChangedDelegate(null);
		}
	}

	void SetDelegate()
	{
		items[0].SetValueChangedDelegate ((obj) => {
			
			Debug.Log("item 0");
			SoundManager.PlaySound(SFX.BUTTON);
			
			UIFactory.CreatePopupBuy(( isOK ) =>
			{
				if (isOK) {
					
					// Item thresholds are 10, 50, 100, 240 and 480; below the threshold the
					// handler returns without a request, leaving the handlers attached.
					if (CharacterManager.GetAccountInfo().money < 10) {
						
						return;
					}
					
					
					
					gameObject.AddComponent<Protocol_BuyProduct>().BuyRuby(BuyItemCallBack, 0);
					DisableDelegate();
				}
				
			});
			
		});
		
		items[1].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 1");
			SoundManager.PlaySound(SFX.BUTTON);
			UIFactory.CreatePopupBuy(( isOK ) =>
			{
				if (isOK) {
					
					if (CharacterManager.GetAccountInfo().money < 50) {
						
						return;
					}
					
					gameObject.AddComponent<Protocol_BuyProduct>().BuyRuby(BuyItemCallBack, 1);
					DisableDelegate();
				}
				
			});
			
			
			
		});
		
		items[2].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 2");
			SoundManager.PlaySound(SFX.BUTTON);
			UIFactory.CreatePopupBuy(( isOK ) =>
			{
				if (isOK) {
					
					if (CharacterManager.GetAccountInfo().money < 100) {
						return;
					}
					
					gameObject.AddComponent<Protocol_BuyProduct>().BuyRuby(BuyItemCallBack, 2);
					DisableDelegate();
				}
				
			});
		});
		
		items[3].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 3");
			SoundManager.PlaySound(SFX.BUTTON);
			UIFactory.CreatePopupBuy(( isOK ) =>
			{
				if (isOK) {
					
					if (CharacterManager.GetAccountInfo().money < 240) {
						return;
					}
					
					gameObject.AddComponent<Protocol_BuyProduct>().BuyRuby(BuyItemCallBack, 3);
					DisableDelegate();
				}
				
			});
			
			
		});
		
		items[4].SetValueChangedDelegate ((obj) => {
			Debug.Log("item 4");
			SoundManager.PlaySound(SFX.BUTTON);
			UIFactory.CreatePopupBuy(( isOK ) =>
			{
				if (isOK) {
					
					if (CharacterManager.GetAccountInfo().money < 480) {
					
						return;
					}
					
					gameObject.AddComponent<Protocol_BuyProduct>().BuyRuby(BuyItemCallBack, 4);
					DisableDelegate();
				}
				
			});
		});
	}
	
	void BuyItemCallBack ( bool success  )
	{
	
		// Handlers are reattached before the result is checked, so a failed purchase can be
		// retried.
		SetDelegate();
		
		if (success) {
			UIFactory.CreatePopupComplete();
			Debug.Log ("buy item success!!!");
			
			UIEvent_Lobby.CallbackReloadMoney();
		} else {
			
			Debug.Log ("buy item failed!!!");
			
		}
	
	}
}
