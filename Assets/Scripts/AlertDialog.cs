/*
 * Builds a popup from the AlertDialog prefab under the UI root, sets its texts, shows only the
 * requested buttons and scales it in from zero. Every static Show method goes through Create.
 * Clicking a shown button shrinks the popup, destroys it and then runs that button's action.
 * Confirm and Yes share the confirm action, and No gets the cancel action.
 */
using System.Collections.Generic;
using UnityEngine;

// A message popup (the prefab's script) with a title and Confirm or Yes/No buttons; each button closes it and runs its action.
public class AlertDialog : MonoBehaviour
{
	public delegate void AnimateFinishedDelegate();

	/// <summary>
	/// Create checks each button with Contains, so the order of the list and any duplicates in it
	/// do not matter.
	/// </summary>
	public enum ButtonType
	{
		Confirm,
		Yes,
		No
	}

	public enum DialogType
	{
		Caution,
		Success,
		NoCoin,
		NoDiamond,
		NoEnergy
	}

	public const float ANIM_SHOW_TIME = 0.2f;
	public const float ANIM_HIDE_TIME = 0.15f;

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UI2DSprite icon;
	public GameObject confirmButton;
	public GameObject yesButton;
	public GameObject noButton;

	private static AlertDialog Create(string title, string message, List<ButtonType> buttonTypes, AnimateFinishedDelegate confirmAction, AnimateFinishedDelegate cancelAction)
	{
		GameObject prefab = Resources.Load("Prefabs/AlertDialog") as GameObject;
		AlertDialog dialog = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), prefab).GetComponent<AlertDialog>();
		dialog.titleLabel.text = title;
		dialog.messageLabel.text = message;
		// The icon starts hidden. Only the sprite overload of ShowSuccessPopup turns it on again,
		// after Create returns.
		dialog.icon.gameObject.SetActive(false);
		dialog.SetButton(dialog.confirmButton, buttonTypes.Contains(ButtonType.Confirm), confirmAction);
		dialog.SetButton(dialog.yesButton, buttonTypes.Contains(ButtonType.Yes), confirmAction);
		dialog.SetButton(dialog.noButton, buttonTypes.Contains(ButtonType.No), cancelAction);
		// Starting from zero scale makes the tween grow the popup to full size over
		// ANIM_SHOW_TIME.
		dialog.transform.localScale = Vector3.zero;
		TweenScale.Begin(dialog.gameObject, ANIM_SHOW_TIME, Vector3.one);
		return dialog;
	}

	private void SetButton(GameObject button, bool isActive, AnimateFinishedDelegate action)
	{
		button.SetActive(isActive);
		// Assigning onClick replaces any earlier handler on the button instead of adding another
		// one.
		UIEventListener.Get(button).onClick = delegate
		{
			Hide(action);
		};
	}

	private void Hide(AnimateFinishedDelegate action)
	{
		// The action runs in the tween's one-shot finished event, right after Destroy is
		// requested, so the popup is already closing when the action runs.
		TweenScale tweenScale = TweenScale.Begin(gameObject, ANIM_HIDE_TIME, Vector3.zero);
		EventDelegate eventDelegate = new EventDelegate(delegate
		{
			Destroy(gameObject);
			if (action != null)
			{
				action();
			}
		});
		eventDelegate.oneShot = true;
		tweenScale.AddOnFinished(eventDelegate);
	}

	public static void ShowDialog(string title, string message, List<ButtonType> buttonTypes, AnimateFinishedDelegate confirmAction = null, AnimateFinishedDelegate cancelAction = null)
	{
		Create(title, message, buttonTypes, confirmAction, cancelAction);
	}

	public static void ShowCautionPopup(string title, string message, AnimateFinishedDelegate confirmAction = null)
	{
		ShowDialog(title, message, new List<ButtonType> { ButtonType.Confirm }, confirmAction);
	}

	public static void ShowSuccessPopup(string title, string message, AnimateFinishedDelegate confirmAction = null)
	{
		ShowDialog(title, message, new List<ButtonType> { ButtonType.Confirm }, confirmAction);
	}

	/// <summary>
	/// Works like the plain overload, then turns on the icon of the returned dialog and sets its
	/// sprite.
	/// </summary>
	public static void ShowSuccessPopup(string title, string message, Sprite sprite, AnimateFinishedDelegate confirmAction = null)
	{
		AlertDialog dialog = Create(title, message, new List<ButtonType> { ButtonType.Confirm }, confirmAction, null);
		dialog.icon.gameObject.SetActive(true);
		dialog.icon.sprite2D = sprite;
	}

	/// <summary>
	/// The code line and the message appear as two lines of one body text.
	/// </summary>
	public static void ShowConfirmPopup(string title, string codeMessage, string message, AnimateFinishedDelegate confirmAction = null)
	{
		ShowDialog(title, codeMessage + "\n" + message, new List<ButtonType> { ButtonType.Confirm }, confirmAction);
	}

	public static void ShowYesNoPopup(string title, string message, AnimateFinishedDelegate yesAction, AnimateFinishedDelegate noAction = null)
	{
		ShowDialog(title, message, new List<ButtonType> { ButtonType.Yes, ButtonType.No }, yesAction, noAction);
	}
}
