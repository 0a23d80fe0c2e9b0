using UnityEngine;

// A friend's thumb on the friend scene: shows the friend and, clicked, takes the friend to the next battle.
public class FriendChooseButton : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public GameObject selected;
	public Friend friend;

	public void DrawFriend(Friend friend)
	{
		this.friend = friend;
		nameLabel.text = friend.name;
		levelLabel.text = "Lv." + friend.level;
		// isUse marks the friend picked for the next battle.
		selected.SetActive(friend.isUse);
	}

	public void ChooseFriend()
	{
		MonoInstance<FriendController>.Instance.SetSelectedFriend(friend);
		// Every sibling must carry a FriendChooseButton. All of them are redrawn because
		// SetSelectedFriend clears isUse on the whole list.
		foreach (Transform thumb in transform.parent)
		{
			FriendChooseButton button = thumb.GetComponent<FriendChooseButton>();
			button.selected.SetActive(button.friend.isUse);
		}
	}

	private void OnClick()
	{
		ChooseFriend();
	}
}
