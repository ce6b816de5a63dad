/*
 * Runs the invite-friends popup. Start wires the close button, fades in the ranking board, starts
 * CallFriendList and draws progress through ReloadUI. CallFriendList builds a UIEvent_FriendItem
 * row for each invitable friend not yet in the account's invite list, then lays out the grid and
 * shows the scroll panel. Each row calls ReloadItem after a confirmed invite, which redraws
 * progress and re-lays out the grid. Progress runs to 40 invites, with a milestone every 10.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class UIEvent_Invite : MonoBehaviour {

#region uiObejct

    public UISlider uiSlider;
    public UILabel[] inviteFriendCount;
    public GameObject[] checkMissionGameObject;
    public UIScrollView scrollView;
    public UIGrid uiGrid;
    public UIDragScrollView friendItemPrefab;
    public CommonProperty commonProperty;

	[Serializable]
	public class CommonProperty
	{
        public GameObject rankingBoard;
        public MyUIButtonMessage closeButton;
	}
#endregion
	/// <summary>
	/// This is false only during the first ReloadUI from Start, so opening the popup never shows a
	/// bonus, while later refreshes can.
	/// </summary>
	bool isOnce = false;
	void Start () 
	{
		SetDelegateForCommonProperty();
		
		UIPanel panel = commonProperty.rankingBoard.GetComponent<UIPanel>();
		TweenAlpha tween = commonProperty.rankingBoard.AddComponent<TweenAlpha>();
		FadeInForScrollView(panel, tween);
        CallRanking();
		
		ReloadUI();
	}

    private void ReloadUI()
    {
        int inviteFriendCount = CharacterManager.GetAccountInfo().inviteFreinds.Count;

        if(isOnce)
		{
			// Only an exact hit opens a bonus. For example, the invite that moves the count from
			// 19 to 20 opens bonus 1.
			if( inviteFriendCount == 10)
			{
	        	UIFactory.CreateInviteBonus(0);
	        }
			else if( inviteFriendCount == 20 )
			{
				UIFactory.CreateInviteBonus(1);
			}
			else if( inviteFriendCount == 30 )
			{
				UIFactory.CreateInviteBonus(2);
			}
			else if( inviteFriendCount == 40 )
			{
				UIFactory.CreateInviteBonus(3);
			}
		}
		isOnce = true;

		// For example, 25 invites give a slider value of 0.625 and the label text "invite friend :
		// 25 / 40".
		uiSlider.value = inviteFriendCount / 40.0f;
        for (int i = 0; i < this.inviteFriendCount.Length; i++)
        {
            this.inviteFriendCount[i].text = "invite friend : " + inviteFriendCount + " / 40" ;
        }

        for (int i = 0; i < checkMissionGameObject.Length; i++)
        {
            checkMissionGameObject[i].SetActive(false);
        }
        // At least four mission markers are expected, and each one lights once its multiple of 10
        // is reached.
        if( inviteFriendCount >= 10 )
        {
            checkMissionGameObject[0].SetActive(true);
        }
        if( inviteFriendCount >= 20 )
        {
            checkMissionGameObject[1].SetActive(true);
        }
        if( inviteFriendCount >= 30 )
        {
            checkMissionGameObject[2].SetActive(true);
        }
        if( inviteFriendCount >= 40 )
        {
            checkMissionGameObject[3].SetActive(true);
        }
    }

    private void CallRanking()
    {
        StartCoroutine( CallFriendList() );
    }

    IEnumerator CallFriendList()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < FaceBookManager.getInstance().invitableFriends.data.Count; i++)
        {
            // Friends are matched by display name, not by id. Find yields null when there is no
            // match, so IsNullOrEmpty picks out the friends still to list.
            string sameName = CharacterManager.GetAccountInfo().inviteFreinds.Find(x => x == FaceBookManager.getInstance().invitableFriends.data[i].name);

            if( String.IsNullOrEmpty( sameName ) == false )
            {
                continue;
            }

            UIDragScrollView ui = Instantiate(friendItemPrefab) as UIDragScrollView;
            ui.scrollView = scrollView;
            ui.transform.parent = uiGrid.transform;
            ui.transform.localScale = Vector3.one;
            ui.transform.localPosition = Vector3.zero;
            ui.GetComponent<UIEvent_FriendItem>().SetItem(FaceBookManager.getInstance().invitableFriends.data[i].id,
                                                            FaceBookManager.getInstance().invitableFriends.data[i].name,
                                                            FaceBookManager.getInstance().invitableFriends.data[i].picture.data.url, ReloadItem);
        }

        // Two more frames pass so the new rows exist before the scroll view and grid are reset.
        // The panel gets full alpha only after that.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        scrollView.ResetPosition();
        uiGrid.Reposition();
        yield return new WaitForEndOfFrame();
        scrollView.GetComponent<UIPanel>().alpha = 1.0f;
    }

    private void ReloadItem()
    {
        Debug.Log("리로드");
        ReloadUI();
        StartCoroutine( ResetPosition() );
    }
    
    IEnumerator ResetPosition()
    {
        yield return new WaitForEndOfFrame();
        scrollView.ResetPosition();
        uiGrid.Reposition();
    }
	
	void SetDelegateForCommonProperty()
	{
        commonProperty.closeButton.SetValueChangedDelegate(delegate(System.Object obj) {
			SoundManager.PlaySound(SFX.BUTTON);
			// Destroy takes effect at the end of the frame, so the lobby call below still runs.
			Destroy(gameObject);
            UIEvent_Lobby.SetTurnOnCharacter();
		});
	}
	
	void FadeInForScrollView(UIPanel panel, TweenAlpha tween)
	{
		panel.alpha = 0.0f;
		tween.from = 0.0f;
		tween.to = 1.0f;
		tween.duration = 0.1f;
		tween.delay = 0.4f;
		// The tween waits 0.4 s and then runs 0.1 s, so removing it at 0.5 s matches the end of
		// the fade.
		Destroy(tween, 0.5f);
	}
}
