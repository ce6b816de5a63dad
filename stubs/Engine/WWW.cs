// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request (or a file:// read) that
// blocks until the reply; `yield return www` goes on in the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine {

	public class WWWForm {
		public Dictionary<string, string> headers = new Dictionary<string, string>();
		internal MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddBinaryData(string fieldName, byte[] contents) { content.Add(new ByteArrayContent(contents), fieldName, fieldName + ".png"); }
	}

	public class WWW : YieldInstruction {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		// Headers that the engine's client does not let a script set.
		static readonly string[] refused = { "Host", "Content-Length" };
		public byte[] bytes = new byte[0];
		public string error;
		public bool isDone = true;

		public WWW(string url) : this(url, (HttpContent)null, null) {}

		public WWW(string url, WWWForm form) : this(url, form.content, form.headers) {}

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, new ByteArrayContent(postData), Headers(headers)) {}

		static Dictionary<string, string> Headers(Hashtable headers) {
			Dictionary<string, string> made = new Dictionary<string, string>();
			if(headers != null) foreach(DictionaryEntry e in headers) made[e.Key.ToString()] = e.Value.ToString();
			return made;
		}

		WWW(string url, HttpContent body, Dictionary<string, string> headers) {
			try {
				if(url.StartsWith("file://")) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
				HttpRequestMessage request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = body };
				if(headers != null) foreach(KeyValuePair<string, string> h in headers) {
					// A multipart body keeps its own content type, which carries the boundary.
					if(h.Key.Equals("Content-type", StringComparison.OrdinalIgnoreCase)) {
						if(body is ByteArrayContent) body.Headers.TryAddWithoutValidation(h.Key, h.Value);
					} else if(!Array.Exists(refused, r => r.Equals(h.Key, StringComparison.OrdinalIgnoreCase)))
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
				HttpResponseMessage response = client.Send(request);
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if(!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch(Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public int size { get { return bytes.Length; } }
		public Texture2D texture { get { return bytes.Length == 0 ? null : new Texture2D(1, 1) { name = "downloaded " + bytes.Length + " bytes" }; } }
	}
}
