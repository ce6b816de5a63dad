/*
 * Wraps the Facebook SDK behind one shared instance from getInstance. Init, login, logout, feed
 * posts and app requests hand results to the caller's callback. InitFriendsInfo chains three Graph
 * API calls, each started in the previous one's callback, so email, friends and invitableFriends
 * are set in that order. Its callback runs once: true after the last call, or false at the first
 * error, with fields already loaded kept.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// The player's Facebook session, email, friends and invitable friends.
/// </summary>
public class FaceBookManager {

	[Serializable]
	public class FriendList {
		public List<FaceBookUser> data = new List<FaceBookUser>();
	}

	private static FaceBookManager instance;

	public FriendList friends = new FriendList();
	public FriendList invitableFriends = new FriendList();
	public string email;

	public static FaceBookManager getInstance() {
		if(instance == null)
			instance = new FaceBookManager();
		return instance;
	}

	public void CallFBInit(Action callback) {
		FB.Init(delegate() {
			callback();
		});
	}

	public void CallFBLogin(Action<bool> callback) {
		FB.Login("email,user_friends", delegate(FBResult result) {
			// Success needs both an active session and no error text.
			callback(FB.IsLoggedIn && string.IsNullOrEmpty(result.Error));
		});
	}

	public void CallFBLogout() {
		FB.Logout();
	}

	/// <summary>
	/// Loads the email, the friends and the invitable friends; false on the first error.
	/// </summary>
	public void InitFriendsInfo(Action<bool> callback) {
		FB.API("me?fields=email", HttpMethod.GET, delegate(FBResult me) {
			if(!string.IsNullOrEmpty(me.Error)) {
				callback(false);
				return;
			}
			// The me answer is read as a JSON table, and only its email entry is kept; a missing
			// entry leaves email null.
			email = (string)JsonReader.Deserialize<Hashtable>(me.Text)["email"];
			LoadFriends("me/friends", delegate(FriendList list) {
				friends = list;
				LoadFriends("me/invitable_friends", delegate(FriendList invitable) {
					invitableFriends = invitable;
					callback(true);
				}, callback);
			}, callback);
		});
	}

	void LoadFriends(string query, Action<FriendList> next, Action<bool> callback) {
		FB.API(query, HttpMethod.GET, delegate(FBResult result) {
			if(!string.IsNullOrEmpty(result.Error))
				callback(false);
			else
				next(JsonReader.Deserialize<FriendList>(result.Text));
		});
	}

	public void CallFBFeed(FacebookDelegate callback, string link, string picture, long record) {
		FB.Feed(link: link, linkName: "My record", linkCaption: string.Format("{0:#,##0}", record) + "m", picture: picture, callback: callback);
	}

	public void CallAppRequestAsDirectRequest(string id, FacebookDelegate callback) {
		FB.AppRequest("Come and run with me!", new string[] { id }, "Invite", callback);
	}
}
