/*
 * Builds the text bodies sent to the server. Each body is a flat JSON-like object made with
 * ToStringBuilder and is usually keyed by the Facebook user id. The login and ranking bodies join
 * friend ids with '@', reading the friends from the FaceBookManager instance.
 */
using UnityEngine;
using System.Collections.Generic;

class ParameterBuilder {
    public static string getLoginParam() {
        string ids = string.Empty;

        // Every id is followed by '@', so friends A and B give "A@B@", and no friends give an
        // empty string.
        for(int i = 0; i < FaceBookManager.getInstance().friends.data.Count; i++)
        {
            ids = ids + FaceBookManager.getInstance().friends.data[i].id + "@";
        
        }
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .Append("email", FaceBookManager.getInstance().email)
                .Append("ids", ids)
            .ToString();
    }

    public static string getRecordResultParam( long exp, long record, long coin, int charecter ) {
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .Append("exp", exp)
            .Append("record", record)
            .Append("coin", coin)
                .Append("charecter", charecter)
            .ToString();
    }

    public static string getBuyRubyParam(int item) {
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .Append("item", item)
            .ToString();
    }

    public static string getBuyItemParam(int character_id, int product) {
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .Append("character_id", character_id)
            .Append("item", product)
            .ToString();
    }

    public static string getBuyCharacterParam(int character_id) {
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .Append("character_id", character_id)
            .ToString();
    }

    public static string getBasicParam() {
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .ToString();
    }

    public static string getAddInviteFriend(string name) {
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .Append("friendName", name)
            .ToString();
    }

    public static string getRankingParam(List<FaceBookUser> users) {

        // Starts with the user's own id U and puts '@' before each friend, so friends A and B give
        // "U@A@B"; an empty list sends only U.
        string ids = FB.UserId;

        for(int i = 0 ; i < users.Count ; i ++) {

            ids = ids + "@" + users[i].id;
        }

        return new ToStringBuilder()
            .Append("ids", ids)
            .ToString();
    }

	public static string getAndroidReceiptParam(string mOriginalJson, string mSignature) {
		return new ToStringBuilder()
			.Append("faceBookId", FB.UserId)
			.WithOutDDaAppend("mOriginalJson", mOriginalJson)
			.Append("mSignature", mSignature)
				.ToString();
	}

    public static string getRequestIOSReceiptParam(string receipt) {
        return new ToStringBuilder()
            .Append("faceBookId", FB.UserId)
            .Append("receipt", receipt)
            .ToString();
    }
}
