/*
 * Logs the player in through the loginRequest endpoint and loads the account and the friends'
 * records. LoginRequest stores the callback and the JSON body, and Request posts it, waits and
 * hands the reply to ReadJson. An empty reply is retried after three seconds, up to five times,
 * and then reported as false. Otherwise the account goes to CharacterManager, each friend gets a
 * record and a character, the friends are sorted, and the callback gets true before the component
 * removes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections;
using Facebook;
using Pathfinding.Serialization.JsonFx;

public class Protocol_AccountInfo : MonoBehaviour {
	
	private WWW www;

	private string url;
	private string param;

	private string requestJson;
	/// <summary>
	/// This is never reset, so the retry limit covers the whole life of this component.
	/// </summary>
	private int retryCount;

	private Action<bool> callback;
	
	public void LoginRequest(Action<bool> callback) {
		this.callback = callback;
		url = "loginRequest";
		
		requestJson = ParameterBuilder.getLoginParam();
		
		Debug.Log(requestJson);
		StartCoroutine(Request());
	}
	
	private IEnumerator Request () {
		Hashtable hash = new Hashtable();
		hash.Add("method", "POST");
		hash.Add("originalMethod", "Google-HTTP-Java-Client/1.16.0-rc (gzip)");
		hash.Add("Content-type", "application/json");
		hash.Add("X-Appengine-Peer", "apiserving");
		
		Debug.Log(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url);
		
		ApplicationManager.WriteString(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url);
		
		www = new WWW(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url, System.Text.Encoding.Default.GetBytes(requestJson), hash);
		
		yield return www;
		
		ReadJson();
	}
	
	private void ReadJson() {
		Debug.Log(www.text);
		
		string t = www.text;
		// Arrays sent as quoted strings are unwrapped, so the string "[1,2]" becomes the array
		// [1,2]. Escaped double quotes become single quotes, the remaining backslashes are
		// dropped, and *n becomes a newline.
		t = t.Replace("\"[", "[");
		t = t.Replace("]\"", "]");
		t = t.Replace("\\\"", "'");
		t = t.Replace("\\", string.Empty);
		t = t.Replace("*n", "\n");
		
		if(www.size==0)
		{
			// A retry is scheduled while retryCount is 0 to 4, so at most six requests go out
			// before the false callback.
			if(retryCount < 5 && url=="loginRequest")
			{
				StartCoroutine(ReTry());
			}
			else
			{
				callback(false);
			}
		}
		else
		{
			AccountInfoAndRankers accountInfoAndRankers = new AccountInfoAndRankers();
			accountInfoAndRankers = JsonReader.Deserialize<AccountInfoAndRankers>(t);
			
			Debug.Log("faceBookId is " + accountInfoAndRankers.account.faceBookId);
			Debug.Log(accountInfoAndRankers.account.money);
			
			CharacterManager.SetAccountInfo(accountInfoAndRankers.account);
			
			Debug.Log("friends count is " + FaceBookManager.getInstance().friends.data.Count);
			
			for(int i =0; i < FaceBookManager.getInstance().friends.data.Count; i++)
			{
				// Each ranker value is character@record text, so 3@1200 gives recordCharecter 3
				// and record 1200. Every friend id needs such an entry, or this line throws.
				string recordCharecter = accountInfoAndRankers.rankers[FaceBookManager.getInstance().friends.data[i].id].ToString().Split('@')[0];
				string record = accountInfoAndRankers.rankers[FaceBookManager.getInstance().friends.data[i].id].ToString().Split('@')[1];
				FaceBookManager.getInstance().friends.data[i].record = long.Parse(record);
				FaceBookManager.getInstance().friends.data[i].recordCharecter = int.Parse(recordCharecter);
			}
			
			// The resulting order comes entirely from FaceBookUser.Compare.
			FaceBookManager.getInstance().friends.data.Sort(delegate(FaceBookUser a, FaceBookUser b) {
				return a.Compare(a, b);
			});
			
			callback(true);
			
			Destroy(this);
		}
	}
	
	IEnumerator ReTry () {
		yield return new WaitForSeconds(3);
		
		retryCount++;
		LoginRequest(callback);
	}
}
