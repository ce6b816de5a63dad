/*
 * Shows only the step at index, hiding the others (index must be inside step), and makes close
 * destroy the popup.
 */
using UnityEngine;

public class UIEvent_InviteBonus : MonoBehaviour {
    public MyUIButtonMessage closeButton;
    public GameObject[] step;

    public void SetBonus(int index)
    {
        for(int i = 0; i < step.Length; i++)
        {
            step[i].gameObject.SetActive(false);
        }

        step[index].SetActive(true);
		closeButton.SetValueChangedDelegate(delegate(object obj) {
            Destroy(gameObject);
        });
    }
}
