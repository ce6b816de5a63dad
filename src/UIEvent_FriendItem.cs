/*
 * Drives one row in the invite list. SetItem fills the name labels, stores the id, name and
 * picture address, and starts the picture download. Clicking invite plays a sound and sends a
 * direct app request to that id. If the reply is not cancelled and has no error, a Protocol_Reload
 * records the invite by name. On server success, callbackInvite refreshes the list and the row
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System;
using Pathfinding.Serialization.JsonFx;

public class UIEvent_FriendItem : MonoBehaviour {

    public UILabel[] nameLabel;
    public UITexture texture;
    public MyUIButtonMessage inviteButton;

    public string id;
    public string name;
    private Action callbackInvite;
    private string url;
	
    public void SetItem(string id, string name, string url, Action callbackInvite)
    {
        this.callbackInvite = callbackInvite;

        // Exactly two labels are written, so nameLabel needs at least two entries.
        for (int i =0; i < 2; i++ )
        {
            nameLabel[i].text = name;
        }
        
        this.url = url;
        this.id = id;
        this.name = name;

        if(!string.IsNullOrEmpty(url))
        {
            StartCoroutine( Down() );
        }
    }

    void OnEnable()
    {
        // Restarts the picture download when re-enabled, but only while no picture has arrived.
        if (url != null && texture.mainTexture == null)
        {
            StartCoroutine(Down());
        }
    }
	
	void Start () {
        inviteButton.SetValueChangedDelegate(delegate(System.Object obj) {
			SoundManager.PlaySound(SFX.BUTTON);
			
			FaceBookManager.getInstance().CallAppRequestAsDirectRequest(id, delegate(FBResult CallAppRequestCallBack) {

                if (!string.IsNullOrEmpty(CallAppRequestCallBack.Error))
                {
                    Debug.Log("Error Response:\n" + CallAppRequestCallBack.Error);
                }
                else
                {
                    Debug.Log(CallAppRequestCallBack.Text);

                    Response response = new Response();

                    response = JsonReader.Deserialize<Response>(CallAppRequestCallBack.Text);
                    // The word error anywhere in the reply text counts as failure, just like the
                    // cancelled flag.
                    if (response.cancelled || CallAppRequestCallBack.Text.Contains("error"))
                    {
                        Debug.Log("Failed");
                    }
                    else
                    {
                        Debug.Log("Success");
                        gameObject.AddComponent<Protocol_Reload>().AddInviteFriend(delegate(bool callback) {
                            if (callback)
                            {
                                Debug.Log("AddInviteFriend  success!!!");
                                callbackInvite();
                                // callbackInvite has already refreshed the count and layout.
                                // Destroying the row's object then also takes the added
                                // Protocol_Reload with it.
                                Destroy(gameObject);
                            }
                            else
                            {
                                Debug.Log("AddInviteFriend  failed!!!");
                            }

                        }, name);
                    }
                }
			});
		});
	}
	
	/// <summary>
	/// Fetches the stored url each time it runs and replaces the texture only when the download
	/// yields one.
	/// </summary>
	IEnumerator Down () {
		WWW www = new WWW(url);
		yield return www;
		
		Texture2D downloaded = www.texture;
		if( downloaded != null )
		{
			texture.mainTexture = downloaded;
		}
	}
}
