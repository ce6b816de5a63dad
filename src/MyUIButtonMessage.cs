/*
 * Reacts to OnHover, OnPress and OnClick calls by sending a named message to a target object, by
 * calling a delegate, or both. OnHover and OnPress turn their boolean into one of the four hover
 * and press triggers. OnClick matches the click trigger. A match goes through Send. Only OnClick
 * calls the delegate from SetValueChangedDelegate, passing the data field.
 */
using UnityEngine;
using System;

/// <summary>
/// Attach this script to a UI button to make it call the specified function on the target object.
/// </summary>

public class MyUIButtonMessage : MonoBehaviour
{
    private Action<object> inputDelegate;
    public object data;
    public GameObject target;
    public string functionName;
    public Trigger trigger;
    public enum Trigger
    {       
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }
    public bool includeChildren;
    public void SetValueChangedDelegate( Action<object> del )
	{
		inputDelegate = del;
	}

    void OnHover(bool isOver)
    {
        if ((isOver && trigger == Trigger.OnMouseOver) ||
            (!isOver && trigger == Trigger.OnMouseOut))
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if ((isPressed && trigger == Trigger.OnPress) ||
            (!isPressed && trigger == Trigger.OnRelease))
        {
            Send();
        }
    }

    protected virtual void OnClick ()
	{
        if (trigger == Trigger.OnClick)
        {
            Send();
        }

        // This runs on every click, whatever trigger is chosen and without the enabled check in
        // Send. The popups in this program hook their close buttons here.
        if (inputDelegate != null) {
            inputDelegate(data);
        }
	}

    void Send()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
            return;

        if (target == null)
            target = gameObject;

        if (includeChildren)
        {
            Transform[] transforms = target.GetComponentsInChildren<Transform>();

            foreach( Transform t in transforms )
            {
                // GetComponentsInChildren includes the target itself, so the target also gets the
                // message. The argument is always this button's object, and a missing receiver is
                // not an error.
                t.gameObject.SendMessage( functionName, gameObject, SendMessageOptions.DontRequireReceiver );
            }
        }
        else
        {
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
