/*
 * Fills one leaderboard row for a Facebook user and loads the user's picture asynchronously;
 * OnEnable restarts the download if the row was hidden before it finished.
 */
using UnityEngine;
using System.Collections;
using Pathfinding.Serialization.JsonFx;

public class UIEvent_RankItem : MonoBehaviour {
	public UITexture animalTexture;
	public UITexture picture;
	public UILabel[] nameLabel;
	public UILabel distance;
	public UILabel rankLabel;
	
	public Texture2D[] animals;
	FaceBookUser user;
	
	public void SetInformation(int rank , FaceBookUser user)
	{
		this.user = user;
		rankLabel.text = rank.ToString();
		
		for (int i =0; i < 2; i++) {
			nameLabel [i].text = user.name;
			
		}
		
		
		// Thousands separators are added, e.g. a record of 12345 shows as "12,345m".
		distance.text = string.Format("{0:#,##0}" , user.record) +"m";
		
		animalTexture.mainTexture = animals[user.recordCharecter];
		
		StartCoroutine(Download());
	}
	
	IEnumerator Download ()
	{
		
		WWW www = new WWW (user.picture.data.url);
		
		yield return www;
		
		Texture2D downloaded = www.texture;
		// An empty or failed download keeps the current picture.
		if (www.size == 0 || downloaded == null)
		{
			yield break;
		}
		
		picture.mainTexture = downloaded;
	}
	
	void OnEnable()
	{
		// Coroutines stop when the object is deactivated, so a row shown again retries the
		// download.
		if (picture.mainTexture == null && user != null) {
			StopAllCoroutines();
			StartCoroutine(Download());
			
		}
		
	}



}
