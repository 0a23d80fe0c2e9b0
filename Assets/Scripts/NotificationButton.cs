/*
 * Shows a "new" marker driven by the notification manager. Awake hides the marker, then registers
 * this button's type with a callback that sets the marker's visibility and a refresh callback that
 * queries again through GetNotification.
 */
using UnityEngine;

public class NotificationButton : MonoBehaviour {

	public NotificationManager.ButtonType buttonType;
	public NotificationManager.ButtonEvent callback;

	public UI2DSprite newIconSprite;
	public UILabel valueLabel;

	void Awake () {
		// Hidden first, so the marker stays off until the manager reports.
		DeActiveSprite();
		Init();
	}

	public void Init() {
		Main.NotificationManager.RegisterNotificationEvent(
			gameObject, buttonType,
			(isActive) => {
				newIconSprite.gameObject.SetActive(isActive);
			},
			() => {
			GetNotification();
		});
	}

	public void GetNotification() {
		Main.NotificationManager.GetNotificationEvent(
			gameObject, buttonType,
			(isActive) => {
				newIconSprite.gameObject.SetActive(isActive);
			});
	}

	public void SetLabel(string text) { valueLabel.text = text; }

	public void DeActiveSprite() {
		newIconSprite.gameObject.SetActive(false);
	}
}
