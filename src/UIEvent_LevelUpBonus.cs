/*
 * Writes the coin amount with thousands separators into the first two labels, so 12345 shows as "X
 * 12,345". Close then destroys the popup.
 */
using UnityEngine;

public class UIEvent_LevelUpBonus : MonoBehaviour {
    public UILabel[] label;
    public MyUIButtonMessage close;


    public void SetInfo(int coin)
    {
        for (int i = 0; i < 2; i++ )
        {
        	label[i].text = "X " + string.Format("{0:#,##0}", coin);
        }
        close.SetValueChangedDelegate(delegate(System.Object obj) {
			Destroy(gameObject);
		});
    }
}
