using UnityEngine;

/// <summary>
/// In-level floating texts: damage numbers over hit zones and the speech lines of agents.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public HUDText DamageText;
	public DialogText DialogText;
	public bl_HUDText EnemyTags;

	public static HUDManager Instance
	{
		get { return Singleton<HUDManager>.Instance; }
	}

	/// <summary>
	/// A line said by the agent whose head is trans.
	/// </summary>
	public void ShowDialog(string text, Transform trans, Color color, int size, bool floating = false)
	{
		if (DialogText)
		{
			DialogText.NewText(text, trans, color, size, floating ? DialogText.TextType.FloatingText : DialogText.TextType.StaticText);
		}
	}

	/// <summary>
	/// A damage number rising from trans; combo hits show as the large sprite text.
	/// </summary>
	public void ShowDamageMessage(string text, Transform trans, Color color, int size, bool isCombo = false)
	{
		if (DamageText)
		{
			DamageText.NewText(text, trans, color, size, isCombo ? HUDText.TextType.FloatingSpriteText : HUDText.TextType.FloatingText);
		}
	}

	/// <summary>
	/// Removes the enemy tag shown at index; a negative index means the enemy has none.
	/// </summary>
	public void hideEnemyTag(int index)
	{
		if (EnemyTags && index >= 0 && index < EnemyTags.texts.Count)
		{
			EnemyTags.texts[index].Despawn();
		}
	}
}
