/*
 * Menu screen that shows an upgrade's comment, name and icon, which SetValues copies into its
 * serialized UI fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInfoScreen : MenuScreen
{
	[SerializeField]
	private Text commentText;

	[SerializeField]
	private Text upgradeName;

	[SerializeField]
	private Image spriteHolder;

	public void SetValues(UpgradeDefinition upgradeDefinition)
	{
		commentText.text = upgradeDefinition.Comment;
		upgradeName.text = upgradeDefinition.Name;
		spriteHolder.sprite = upgradeDefinition.Icon;
	}
}
