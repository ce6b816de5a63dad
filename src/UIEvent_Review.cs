/*
 * Review prompt: closing destroys it, and the review button opens the store page from the account
 * info and asks the server for the review reward, logging only the result.
 */
using UnityEngine;

public class UIEvent_Review : MonoBehaviour {
	public MyUIButtonMessage gotoReview;
	public MyUIButtonMessage closeButton;
	
	void Start () {
		closeButton.SetValueChangedDelegate ((obj) => {
			Destroy(this.gameObject);
		});
		
		gotoReview.SetValueChangedDelegate ((obj) => {
		
			Application.OpenURL (CharacterManager.GetAccountInfo().androidURL);
			
			gameObject.AddComponent<Protocol_Reload>().RewardReview(( callback ) => {
			
				if (callback) {
					Debug.Log("RewardReview  success!!!");
					
				} else {
						Debug.Log("RewardReview  failed!!!");
				}
			});
		});
	}
}
