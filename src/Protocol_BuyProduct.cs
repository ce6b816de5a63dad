/*
 * Buys rubies, an item or a character on the server and refreshes the local account from the
 * reply. Each public method stores the callback, the endpoint name and a JSON body from
 * ParameterBuilder, then starts Request. Request posts the body with fixed headers and passes the
 * reply to ReadJson. An empty reply reports false. Otherwise the cleaned text is read as
 * AccountInfo, handed to CharacterManager and reported as true, and the component removes itself.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class Protocol_BuyProduct : MonoBehaviour {
	private WWW www;
	
	private string url;
	private string param;
	
	private string requestJson;
	
	private System.Action<bool> callback;
	
	/// <summary>
	/// Callback, url and www are single fields. A second purchase on this component before the
	/// first reply replaces the first one's callback and response.
	/// </summary>
	public void BuyRuby(System.Action<bool> callback, int product) {
		this.callback = callback;
		url = "buyRuby";
		
		requestJson = ParameterBuilder.getBuyRubyParam(product);
		
		Debug.Log(requestJson);
		StartCoroutine(Request());
	}
	
	public void BuyItem(System.Action<bool> callback, int character_id, int product) {
		this.callback = callback;
		url = "buyItem";
		
		requestJson = ParameterBuilder.getBuyItemParam(character_id, product);
		
		Debug.Log(requestJson);
		StartCoroutine(Request());
	}
	
	public void BuyCharacter(System.Action<bool> callback, int character_id) {
		this.callback = callback;
		url = "buyCharecter";
		
		requestJson = ParameterBuilder.getBuyCharacterParam(character_id);
		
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
		
		www = new WWW(ApplicationManager.ServerURL + "_ah/spi/com.galdano.anirun.endpoint.AccountInfoEndpoint." + url, System.Text.Encoding.Default.GetBytes(requestJson), hash);
		
		yield return www;
		
		ReadJson();
	}
	
	private void ReadJson() {
		Debug.Log(www.text);
		
		string t = www.text;
		t = t.Replace("\"[", "[");
		t = t.Replace("]\"", "]");
		t = t.Replace("\\\"", "'");
		t = t.Replace("\\", string.Empty);
		t = t.Replace("*n", "\n");
		
		if(www.size==0)
		{
			callback(false);
		}
		else
		{
			AccountInfo accountInfo = new AccountInfo();
			accountInfo = JsonReader.Deserialize<AccountInfo>(t);
			
			Debug.Log("faceBookId is " + accountInfo.faceBookId);
			Debug.Log(accountInfo.money);
			Debug.Log(accountInfo.coin);
			Debug.Log(accountInfo.characters.Count);
			
			CharacterManager.SetAccountInfo(accountInfo);
			callback(true);
			
			Destroy(this);
		}
	}
}
