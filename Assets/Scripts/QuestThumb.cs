using UnityEngine;

// One quest of the quest panel: its name, description, progress and claim button.
public class QuestThumb : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel valueLabel;
	public GameObject claimButton;

	public void Draw(QuestData questData, string value, bool isClaimable)
	{
		nameLabel.text = questData.name;
		descriptionLabel.text = questData.description;
		valueLabel.text = value;
		// The claim button is hidden, not just disabled, when the quest can't be claimed.
		claimButton.SetActive(isClaimable);
	}
}
