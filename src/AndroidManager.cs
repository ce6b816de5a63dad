/*
 * Connects Unity to the current Android activity for in-app purchases. A singleton stores the
 * activity in Awake, and the static methods call Java methods on it by name to start billing, buy
 * a product or consume a purchase. ResponseConsumeItem takes a purchase JSON string and sends its
 * receipt fields through Protocol_Reload, then consumes the item and tells the shop UI only after
 * the check succeeds.
 */
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
    public class ResponseConsumeItemProperty
    {
        public string mOriginalJson;

        public string mSignature;
    }

    private AndroidJavaObject _activity;

    public static AndroidManager Instance;

    private void Awake()
    {
        // A second instance leaves Instance unchanged but still fetches the activity below.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("AndroidManager already have a Instance!");
        }
        Debug.Log("Awake() ");
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static void RequestInappInit()
    {
        Debug.Log("RequestInappInit() ");
        // The static methods need Instance to be set by Awake first, or they dereference null.
        Instance._activity.Call("InitInApp");
    }

    public static void RequestBuyProduct(string productId)
    {
        Debug.Log("RequestBuyProduct() ");
        Instance._activity.Call("buyProduct", productId);
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the singleton.
        if (Instance == this)
            Instance = null;
    }

    private void ResponseConsumeItem(string purchaseStr)
    {
        Debug.Log("ResponseConsumeItem is called ");
        ResponseConsumeItemProperty responseConsumeItemProperty = new ResponseConsumeItemProperty();
        // This replaces the object made on the previous line.
        responseConsumeItemProperty = JsonReader.Deserialize<ResponseConsumeItemProperty>(purchaseStr);
        // This adds a new Protocol_Reload component for each response, and a false result does
        // nothing here.
        base.gameObject.AddComponent<Protocol_Reload>().RequestAndroidReceipt(delegate (bool callback)
        {
            if (callback)
            {
                // The whole original purchase string is passed on, not just the parsed fields.
                RequestCosumeItem(purchaseStr);
                UIEvent_Shop_Ruby.InappCallback(true);
            }
        }, responseConsumeItemProperty.mOriginalJson, responseConsumeItemProperty.mSignature);
    }

    public static void RequestCosumeItem(string purchaseStr)
    {
        Instance._activity.Call("cosumeThisItem", purchaseStr);
    }
}
