/*
 * Sends one of six requests: ViewLevelUP, rewardScreenshot, rewardReview, addInviteFriend, or the
 * Android or iOS receipt endpoint. It then stores the account the server returns. The public
 * methods differ only in endpoint name and JSON body, and each starts the shared Request, whose
 * reply goes to ReadJson. An empty reply calls back false. Otherwise the text is parsed as
 * AccountInfo and passed to CharacterManager, the callback gets true, and the component removes
 * itself.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using System.Text;
using Pathfinding.Serialization.JsonFx;

public class Protocol_Reload : MonoBehaviour {
	private WWW www;
	
	private string url;
	private string param;
	
	private string requestJson;
	
	private System.Action<bool> callback;

    private List<FaceBookUser> value;
	/// <summary>
	/// ViewLevelUpReward, RewardScreenshot and RewardReview all send the same basic body and differ
	/// only in endpoint.
	/// </summary>
	public void ViewLevelUpReward (System.Action<bool> callback)
	{
		this.callback = callback;
		url = "ViewLevelUP";
		
		requestJson = ParameterBuilder.getBasicParam();
		
		Debug.Log("requestJson is " + requestJson);
        StartCoroutine(Request());
	}

    public void RewardScreenshot(System.Action<bool> callback)
    {
        this.callback = callback;
        url = "rewardScreenshot";

        requestJson = ParameterBuilder.getBasicParam();

        Debug.Log("requestJson is " + requestJson);
        StartCoroutine(Request());
    }

    public void RewardReview(System.Action<bool> callback)
    {
        this.callback = callback;
        url = "rewardReview";

        requestJson = ParameterBuilder.getBasicParam();

        Debug.Log("requestJson is " + requestJson);
        StartCoroutine(Request());
    }

    /// <summary>
    /// friendName goes into the body through ParameterBuilder. UIEvent_FriendItem calls this after
    /// a direct request succeeds and destroys its row on true.
    /// </summary>
    public void AddInviteFriend(System.Action<bool> callback, string friendName)
    {
        this.callback = callback;
        url = "addInviteFriend";

        requestJson = ParameterBuilder.getAddInviteFriend(friendName);

        Debug.Log("requestJson is " + requestJson);
        StartCoroutine(Request());
    }

    /// <summary>
    /// Both strings go into the body untouched by this class. The callback only says whether a
    /// non-empty account reply came back.
    /// </summary>
    public void RequestAndroidReceipt(System.Action<bool> callback, string mOriginalJson, string mSignature)
    {
        this.callback = callback;
        url = "requestAndroidReciept";

        requestJson = ParameterBuilder.getAndroidReceiptParam(mOriginalJson, mSignature);

        Debug.Log("requestJson is " + requestJson);
        StartCoroutine(Request());
    }

    public void RequestIOSReceipt(System.Action<bool> callback, string receipt)
    {
        this.callback = callback;
        url = "RequestIOSReceipt";

        requestJson = ParameterBuilder.getRequestIOSReceiptParam(receipt);

        Debug.Log("requestJson is " + requestJson);
        StartCoroutine(Request());
    }
	
	/// <summary>
	/// Callback, url and www are shared fields. A second call before the reply arrives replaces the
	/// first call's callback and response.
	/// </summary>
	private IEnumerator Request () {
		
		Hashtable hash = new Hashtable();
		hash.Add("method", "POST");
		hash.Add("originalMethod", "Google-HTTP-Java-Client/1.16.0-rc (gzip)");
		hash.Add("Content-type", "application/json");
		hash.Add("X-Appengine-Peer", "apiserving");
		
        Debug.Log(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url);

        // The JSON is sent as UTF-8, so non-ASCII text such as friend names reaches the server.
		www = new WWW(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url, System.Text.Encoding.UTF8.GetBytes(requestJson), hash);
		
		yield return www;
		
		ReadJson();
	}
	
	private void ReadJson() {
        Debug.Log(www.text);
		
		string t = www.text;
		
		if(www.size==0)
		{
			callback(false);
		}
		else
		{
			AccountInfo accountInfo = new AccountInfo();
			accountInfo = JsonReader.Deserialize<AccountInfo>(t);
			
			Debug.Log("faceBookId is " + accountInfo.faceBookId);
			CharacterManager.SetAccountInfo(accountInfo);
			callback(true);
			
			Destroy(this);
		}
	}
}
