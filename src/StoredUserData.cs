/*
 * Keeps a per-user stack of purchased product ids and receipts in PlayerPrefs, with every key
 * prefixed by the Facebook user id. A count key records how many entries exist. addItem pushes at
 * index count, getLastItem reads the top entry and removeLastItem pops it.
 */
using UnityEngine;
using System.Collections.Generic;


public class StoredUserData
{
    public StoredUserData()
    {

    }

	public static int getMyItemCount()
	{
        int counter = PlayerPrefs.GetInt(FB.UserId + "_productCount");
        Debug.Log("getMyItemCount " + counter.ToString());
		// A missing count key reads as 0, so a new user starts with an empty stack.
		return PlayerPrefs.GetInt(FB.UserId + "_productCount", 0);
	}

	public static void addItem(string productId, string receipt)
	{
        int counter = getMyItemCount();
        Debug.Log("addItem itemCount" + counter.ToString());
        // With a count of 2, the entries sit at indices 0 and 1, so this writes index 2 and the
        // count becomes 3.
        PlayerPrefs.SetString(FB.UserId + "_product" + counter.ToString(), productId);
        PlayerPrefs.SetString(FB.UserId + "_productReciept" + counter.ToString(), receipt);
        PlayerPrefs.SetInt(FB.UserId + "_productCount", counter + 1);
    }

    public static string[] getLastItem()
    {
        int lastIndex = getMyItemCount() - 1;
        if(lastIndex >= 0)
        {
            string product = PlayerPrefs.GetString(FB.UserId + "_product" + lastIndex.ToString(), string.Empty);
            string receipt = PlayerPrefs.GetString(FB.UserId + "_productReciept" + lastIndex.ToString(), string.Empty);
            List<string> ret = new List<string>();
            ret.Add(product);
            ret.Add(receipt);

            Debug.Log("getLastItem LastIndex" + lastIndex.ToString());
            Debug.Log("getLastItem product" + product);
            Debug.Log("getLastItem receipt" + receipt);

            return ret.ToArray(); // if not have Data return String.empty
        }

        // Null means there are no entries; an entry inside the count whose keys are missing yields
        // empty strings instead.
        return null;
    }

    public static bool removeLastItem()
    {
        int lastIndex = getMyItemCount() - 1;

        Debug.Log("removeLastItem LastIndex" + lastIndex.ToString());

        if(lastIndex >= 0)
        {
            // The entries are blanked, not deleted, and the next addItem overwrites this index.
            PlayerPrefs.SetString(FB.UserId + "_product" + lastIndex.ToString(), string.Empty);
            PlayerPrefs.SetString(FB.UserId + "_productReciept" + lastIndex.ToString(), string.Empty);
            PlayerPrefs.SetInt(FB.UserId + "_productCount", lastIndex);
            return true;
        }

        return false;
    }
}
