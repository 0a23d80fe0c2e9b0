// Stand-in for NGUI value controls (UIProgressBar, UISlider, UIScrollBar, UIInput): they hold a value and call onChange / onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int numberOfSteps;
	protected float mValue = 1f;

	// 0..1; a change calls onChange.
	public float value
	{
		get => numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue;
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			// onChange fires on any change of the raw value, even one that leaves the stepped
			// value the same and even on an inactive bar. NGUI fires it only when value itself
			// changes on an active object. ForceUpdate draws nothing here.
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
	public virtual void ForceUpdate() { }
}

public class UISlider : UIProgressBar
{
	public float sliderValue { get => value; set => this.value = value; }
}

public class UIScrollBar : UISlider
{
	float mSize = 1f;
	public float scrollValue { get => value; set => this.value = value; }
	public float barSize { get => mSize; set => mSize = Mathf.Clamp01(value); }
}

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);
	public static UIInput current;
	public UILabel label;
	public int characterLimit;
	public string defaultText = "";
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>(), onChange = new List<EventDelegate>();
	string mValue = "";

	public string value
	{
		get => mValue;
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = mValue == "" ? defaultText : mValue;
			var before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
	public string text { get => value; set => this.value = value; }

	// Types text at the end as a keyboard would: each character passes onValidate (0 rejects it) and the character limit.
	public void Insert(string text)
	{
		var s = mValue;
		foreach (var ch in text)
		{
			if (characterLimit > 0 && s.Length >= characterLimit) break;
			var c = onValidate != null ? onValidate(s, s.Length, ch) : ch;
			if (c != 0) s += c;
		}
		value = s;
	}

	public void Submit()
	{
		var before = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = before;
	}
}
