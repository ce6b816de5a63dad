/*
 * Owns the NGUI root for the scene. It rescales the root to the screen's aspect ratio and parents
 * new windows under itself or popups under popupTransform. DestroyAllUI clears the windows but
 * keeps the three GUI cameras.
 */
using UnityEngine;

public class NGUIManager : MonoBehaviour {

    static NGUIManager Instance;

    public Transform popupTransform;

    void Awake() {
        if(Instance == null)
            Instance = this;
        else
            Debug.LogError("NGUIManager already have a Instance!");
    }

    void Start() {
        UIRoot root = GetComponent<UIRoot>();
        float W = Screen.width * 720f / Screen.height;
        // For example, at 1920x1080, W = 1920*720/1080 = 1280 and manualHeight = 921600/1280 =
        // 720.
        root.manualHeight = (int)(921600f / W);
    }

    void OnDestroy() {
        if(Instance == this)
            Instance = null;
    }

    public static void CreateWindowUI(GameObject uiObject) {

        uiObject.transform.parent = Instance.transform;
        // Assigning parent keeps the world transform, so scale and position are reset to place the
        // object at the parent's origin.
        uiObject.transform.localScale = Vector3.one;
        uiObject.transform.localPosition = Vector3.zero;
    }

    public static void CreatePopupUI(GameObject uiObject) {

        uiObject.transform.parent = Instance.popupTransform;
        uiObject.transform.localScale = Vector3.one;
        uiObject.transform.localPosition = Vector3.zero;
    }

    public static void DestroyAllUI() {

        for(int i = 0 ; i < Instance.transform.childCount ; i++) {
            if(Instance.transform.GetChild(i).name != "Camera_GUI" && Instance.transform.GetChild(i).name != "Camera_GUI_Popup" && Instance.transform.GetChild(i).name != "Camera_GUI_Warning") {
                Debug.Log(Instance.transform.GetChild(i).name);
                // Destroy takes effect at the end of the frame, so childCount and the child
                // indices stay steady during this loop.
                Destroy(Instance.transform.GetChild(i).gameObject);
            }
        }
    }

}
