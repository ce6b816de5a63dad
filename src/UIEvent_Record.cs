/*
 * Result screen after a run: shows distance, coins, experience and friend pictures, reports the
 * result to the server for logged-in players, and offers a Facebook share that can earn a
 * once-a-day reward. The close and share handlers are attached only through SetDelegate. Guests
 * reach it at once; other players reach it only after the server accepts the record. Both buttons
 * detach their own handler on press and act 0.2 seconds later through Invoke.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;


public class UIEvent_Record : MonoBehaviour {

	public UILabel distanceLabel;
	public UILabel[] getCoinLabel;
	public UILabel[] expLabel;
	public MyUIButtonMessage shareButton;
	public MyUIButtonMessage closeButton;
	
	public UITexture[] texture;
	
	public GameObject tapRight;
	
	public long lastRecord;
	
	public Texture2D[] characterTexutres;
	public UITexture characterTexture;
	
	
	void Start()
	{
		// The review prompt appears only for logged-in players who have not written a review.
		if(!CharacterManager.GetAccountInfo().writeReview &&  !UIEvent_Login.guestLogin)
		{
			UIFactory.CreateReviewUI();
		}
		
		if ( CharacterManager.GetAccountInfo().givedTodayScreenshot) {
			
			shareButton.gameObject.SetActive(false);
		}
		
		SoundManager.PlayBGM(SFX.LOBBY);
		GameManager.CloseGame();
	}
	
	public void SetRecord (int exp, int coin, int distance , int selectIndex)
	{
		// The exp argument is replaced by coin plus distance; e.g. coin 120 and distance 3400 show
		// and send 3,520.
		exp = coin + distance;
		distanceLabel.text = string.Format("{0:#,##0}" , distance) + "m";
		
		for (int i =0; i < 2; i++) {
		
			getCoinLabel[i].text = string.Format("{0:#,##0}" , coin);
		}
		
		for (int i = 0; i < 2; i++) {
	
			expLabel[i].text = string.Format("{0:#,##0}" , exp);
		}
		
		this.lastRecord = distance;
		if (UIEvent_Login.guestLogin) {
		
			tapRight.gameObject.SetActive(false);

			Debug.Log("로그인 안함");
			
			SetDelegate();

		} else {
			// If the server call fails, SetDelegate is not reached and the close and share buttons
			// get no handler from this class.
			gameObject.AddComponent<Protocol_RecordResult>().RecordResult (( callback ) => {
			
				if (callback == true) {
					SetDelegate();
					
				} else {
					Debug.Log("RecordResult  failed!!!");
				}
			}, exp , distance , coin , GameManager.GetCurrentIndex());
		}
				

		for (int i = 0; i < texture.Length; i++) {
			if(GameManager.GetTextureFriend(i) != null)
			texture[i].mainTexture = GameManager.GetTextureFriend(i);
		}

		characterTexture.mainTexture = characterTexutres[selectIndex];
	}
	
	void SetDelegate()
	{
	
		closeButton.SetValueChangedDelegate((obj) => {
			SoundManager.PlaySound(SFX.BUTTON);
			// Clearing the handler first stops repeated taps from queueing more closes.
			closeButton.SetValueChangedDelegate(null);
			Invoke("InvokeCloseButton" , 0.2f);
			ClearWarnning();
	  
		});
		
		shareButton.SetValueChangedDelegate ((obj) => {

			SoundManager.PlaySound(SFX.BUTTON);
			shareButton.SetValueChangedDelegate(null);
			Invoke("InvokeShareButton" , 0.2f);
		
		});
	}

	void ClearWarnning()
	{
		

		
		// Hides the panel tagged Warning and removes its alpha tween so that nothing animates it
		// back into view.
		UIPanel uiPanel = GameObject.FindGameObjectWithTag("Warning").GetComponent<UIPanel>();
		if(uiPanel == null)
		{
		
			return;
		}
		
		uiPanel.alpha = 0;
		
		
		TweenAlpha tw = uiPanel.gameObject.GetComponent<TweenAlpha>();
		if (tw == null) {
		
			return ;
		}
		
		if (tw) {
			Destroy(tw);
		}
	}
	
	
	

	void InvokeCloseButton()
	{
		if (UIEvent_Login.guestLogin) {
			Destroy(this.gameObject);
			NGUIManager.DestroyAllUI();
			UIFactory.CreateLoginUI();
			
			
		} else {
		
			UIFactory.CreateLoadingUI(null);
			UIFactory.CreateLobbyUI();
			Destroy (this.gameObject);
		}
	}
	
	void InvokeShareButton()
	{
		ScreenToFacebook();
		shareButton.gameObject.SetActive(false);
	}
	
	void ScreenToFacebook()
	{
		
		FaceBookManager.getInstance().CallFBFeed ((FBResult CallFBFeedCallBack) => {
		
		
			if (string.IsNullOrEmpty(CallFBFeedCallBack.Error) == false) {
				Debug.Log ("Error Response: " + CallFBFeedCallBack.Error);
			} else {
			
			
				Response response = new Response();
				response = JsonReader.Deserialize<Response>(CallFBFeedCallBack.Text);
				
				if(response.cancelled )
				{
					Debug.Log ("cancelld" );
				} else {
					// The reward request goes out only when today's screenshot bonus has not yet
					// been given; a successful reward shows the bonus popup and hides the share
					// button.
					if ( CharacterManager.GetAccountInfo().givedTodayScreenshot == false) {
						Debug.Log("ScreenShot feed Success Response: " + CallFBFeedCallBack.Text);
					
						gameObject.AddComponent<Protocol_Reload>().RewardScreenshot(( callback ) => {
						
							if (callback) {
								Debug.Log("RewardScreenshot  success!!!");
								UIFactory.CreatePopupFacebookBonus();
								
								shareButton.gameObject.SetActive(false);
								
							} else {
									Debug.Log("RewardScreenshot  failed!!!");
							}
						});
					}
			
				}
			}
		
		},
		CharacterManager.GetAccountInfo().feedLinkURL ,
		CharacterManager.GetAccountInfo().feedImageURL , lastRecord);
	}
}
