using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using System.Text;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// Posts a run result. The server's account reply then replaces the local account info.
/// </summary>
public class Protocol_RecordResult : MonoBehaviour {
	private WWW www;
	
	private string url;
	private string param;
	
	private string requestJson;
	
	private System.Action<bool> callback;

    private List<FaceBookUser> value;

	public void RecordResult(System.Action<bool> callback, long exp, long record, long coin, int charecter)
	{
		this.callback = callback;
		url = "recordResult";
		
		requestJson = ParameterBuilder.getRecordResultParam(exp, record, coin, charecter);
		
		ApplicationManager.WriteString("requestJson :   " + requestJson );
		Debug.Log("requestJson is " + requestJson);
        StartCoroutine(Request());
	}
	
	private IEnumerator Request () {
		Hashtable hash = new Hashtable();
		hash.Add("method", "POST");
		hash.Add("originalMethod", "Google-HTTP-Java-Client/1.16.0-rc (gzip)");
		hash.Add("Content-type", "application/json");
		hash.Add("X-Appengine-Peer", "apiserving");
		
        Debug.Log(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url);
		
        www = new WWW(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url, System.Text.Encoding.Default.GetBytes(requestJson), hash);
		
		
		yield return www;
		// Logs the transport error, whether or not there is one, before the body is read.
		ApplicationManager.WriteString(www.error);
		ReadJson();
	}
	
	private void ReadJson() {
        Debug.Log(www.text);
		
		// Unlike the purchase and login replies, this body is deserialized without unescaping.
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
