/*
 * Uploads a screenshot in two steps. getUploadURL posts an empty JSON object to getUploadUrl, and
 * the reply body becomes the address for the file. UploadFileRequest then sends the stored bytes
 * as a multipart form field named file. ReadUploadImgURL passes the second reply's text to the
 * callback. An empty reply at either step calls back false with an empty string.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

public class Protocol_Upload : MonoBehaviour {
	private WWW www;
	
	private string url;
	private string param;
	
	private string requestJson;
	private byte[] screenshot;
	
	private System.Action<bool, string> callback;
	
	public void getUploadURL(System.Action<bool, string> callback, byte[] screenshot) {
		this.callback = callback;
		url = "getUploadUrl";
		this.screenshot = screenshot;
		
		requestJson = "{}";
		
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

		if(www.size==0)
		{
            callback(false, string.Empty);
		}
		else
		{
            // The reply text is used as the upload address exactly as received, with no trimming
            // or parsing.
            StartCoroutine( UploadFileRequest(www.text) );
		}
	}
	
	private IEnumerator UploadFileRequest (string url) {
		Debug.Log("UploadFileRequest URL " + url);
		
		WWWForm form = new WWWForm();
		form.headers.Add("User-Agent", "Apache-HttpClient/UNAVAILABLE (java 1.4)");
		form.headers.Add("Host", "upload-backend.example");
		form.headers.Add("Content-type", "multipart/form-data");
		
		form.AddBinaryData("file", screenshot);
		www = new WWW(url, form);
		
		yield return www;
		
		ReadUploadImgURL(www.text);
	}
	
	private void ReadUploadImgURL(string url) {
		Debug.Log( www.text );
		
		if(www.size==0)
		{
			callback(false, string.Empty);
			// A failed upload destroys the whole object this component is on. A successful one
			// removes only the component.
			Destroy(gameObject);
		}
		else
		{
			callback(true, url);
			Destroy(this);
		}
	}
}
