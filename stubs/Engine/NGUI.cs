// Stand-in for the NGUI toolkit: widgets keep their values, UIGrid lines its children up and the
// tweens apply from -> to over their duration to the panel, widget or transform of their object.
using UnityEngine;

public class UIRoot : MonoBehaviour {
	public int manualHeight;
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UISlider : MonoBehaviour {
	public float value;
	public UIWidget foregroundWidget;
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour {
	/// <summary>
	/// This does nothing here; NGUI's ResetPosition moves the scroll view back to its starting
	/// position.
	/// </summary>
	public void ResetPosition() {}
}

public class UIGrid : MonoBehaviour {
	public float cellHeight = 100f;

	/// <summary>
	/// Active children go into one column spaced by cellHeight; NGUI's UIGrid also uses cellWidth,
	/// maxPerLine and sorting.
	/// </summary>
	public void Reposition() {
		int row = 0;
		for(int i = 0; i < transform.childCount; i++)
			if(transform.GetChild(i).gameObject.activeSelf)
				transform.GetChild(i).localPosition = new Vector3(0, -cellHeight * row++, 0);
	}
}

public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
}

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }
	public Style style;
	public float duration = 1f;
	public float delay;
	float elapsed;

	void Update() {
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp((elapsed - delay) / duration, 0f, style == Style.Once ? 1f : float.MaxValue);
		if(style == Style.PingPong) t = (int)t % 2 == 0 ? t % 1f : 1f - t % 1f;
		else if(style == Style.Loop) t = t % 1f;
		Apply(t);
	}

	protected abstract void Apply(float t);
}

public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;

	protected override void Apply(float t) {
		float a = from + (to - from) * t;
		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null) panel.alpha = a;
		else if(GetComponent<UIWidget>() != null) GetComponent<UIWidget>().alpha = a;
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;

	protected override void Apply(float t) {
		if(GetComponent<UIWidget>() != null) GetComponent<UIWidget>().color = Color.Lerp(from, to, t);
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}
