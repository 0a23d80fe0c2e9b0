/*
 * Creates a help panel under the UI root and toggles it: clicking this object shows the panel, and
 * clicking its dim background hides it. Init must run first, because CreatePanel sets both the
 * panel and the dim object that the show, hide and hook methods use.
 */
using System;
using UnityEngine;

public class HelpButton : MonoInstance<HelpButton>
{
	public GameObject helpPanel;

	[HideInInspector]
	public GameObject dim;

	private UIPanel panel;

	public void Init()
	{
		this.CreatePanel();
	}

	public void AddOnClickToClosePanel(UIEventListener.VoidDelegate onClickEvent)
	{
		this.AddOnClickEvent(this.dim, onClickEvent);
	}

	public void AddOnClickToOpenHelpPanel(UIEventListener.VoidDelegate onClickEvent)
	{
		this.AddOnClickEvent(base.gameObject, onClickEvent);
	}

	/// <summary>
	/// A null target is skipped, so a close hook added before Init has set the dim is dropped.
	/// </summary>
	private void AddOnClickEvent(GameObject button, UIEventListener.VoidDelegate onClickEvent)
	{
		if (button.IsNotNull())
		{
			UIEventListener.Get(button).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(button).onClick, onClickEvent);
		}
	}

	/// <summary>
	/// NGUI sends OnClick by name to this object when it is clicked.
	/// </summary>
	private void OnClick()
	{
		this.ShowPanel();
	}

	private void ShowPanel()
	{
		this.panel.gameObject.SetActive(true);
	}

	private void HidePanel()
	{
		this.panel.gameObject.SetActive(false);
	}

	private void CreatePanel()
	{
		this.panel = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), this.helpPanel).GetComponent<UIPanel>();
		this.dim = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.panel.gameObject, "BG_Dim");
		UIEventListener.Get(this.dim).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.dim).onClick, new UIEventListener.VoidDelegate(this.ClosePanel));
		this.HidePanel();
	}

	public void ClosePanel(GameObject go)
	{
		this.HidePanel();
	}
}
