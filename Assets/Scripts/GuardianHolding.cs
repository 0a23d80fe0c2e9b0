/*
 * Shows how a guardian's stats differ from a previous value, one label per stat plus an element
 * icon. Every stat method computes the difference as a new value minus an old one and shows it the
 * same way. A rise is written in green with a leading "+", a drop in red, and no change as empty
 * text. Element also swaps the element icon, and ClearAllLabel blanks every difference label at
 * once.
 */
using UnityEngine;

public class GuardianHolding : MonoBehaviour
{
	/// <summary>
	/// Each label has to be assigned in the Inspector; the stat method of the same name writes to
	/// it.
	/// </summary>
	public UILabel hpDifferentLabel;

	public UILabel atkDifferentLabel;

	public UILabel mgDifferentLabel;

	public UILabel criDifferentLabel;

	public UILabel guarDifferentLabel;

	public UILabel healDifferentLabel;

	public UILabel coinDifferentLabel;

	public UILabel eleDifferentLabel;

	/// <summary>
	/// Element sets this icon.
	/// </summary>
	public UI2DSprite elementIcon;

	private void Start()
	{
	}

	/// <summary>
	/// Example: state 120 and old 100 give 20, shown green as "+" followed by 20 formatted with
	/// ToCurrency; state 90 gives -10 in red. On zero only the text is blanked, so the last colour
	/// stays.
	/// </summary>
	public void Hp(int state, int heroState, int old)
	{
		int num = state - old;
		if (num > 0)
		{
			hpDifferentLabel.color = Color.green;
			hpDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			hpDifferentLabel.text = string.Empty;
		}
		else
		{
			hpDifferentLabel.color = Color.red;
			hpDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// Same difference display as Hp, for attack.
	/// </summary>
	public void Atk(int state, int heroState, int old)
	{
		int num = state - old;
		if (num > 0)
		{
			atkDifferentLabel.color = Color.green;
			atkDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			atkDifferentLabel.text = string.Empty;
		}
		else
		{
			atkDifferentLabel.color = Color.red;
			atkDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// Same difference display as Hp, on the mg label.
	/// </summary>
	public void Mg(int state, int heroState, int old)
	{
		int num = state - old;
		if (num > 0)
		{
			mgDifferentLabel.color = Color.green;
			mgDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			mgDifferentLabel.text = string.Empty;
		}
		else
		{
			mgDifferentLabel.color = Color.red;
			mgDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// Same difference display as Hp, on the guar label.
	/// </summary>
	public void Guar(int state, int heroState, int old)
	{
		int num = state - old;
		if (num > 0)
		{
			guarDifferentLabel.color = Color.green;
			guarDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			guarDifferentLabel.text = string.Empty;
		}
		else
		{
			guarDifferentLabel.color = Color.red;
			guarDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// Same difference display as Hp, for heal.
	/// </summary>
	public void Heal(int state, int heroState, int old)
	{
		int num = state - old;
		if (num > 0)
		{
			healDifferentLabel.color = Color.green;
			healDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			healDifferentLabel.text = string.Empty;
		}
		else
		{
			healDifferentLabel.color = Color.red;
			healDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// Same difference display as Hp, on the cri label.
	/// </summary>
	public void Cri(int state, int heroState, int old)
	{
		int num = state - old;
		if (num > 0)
		{
			criDifferentLabel.color = Color.green;
			criDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			criDifferentLabel.text = string.Empty;
		}
		else
		{
			criDifferentLabel.color = Color.red;
			criDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// Same difference display as Hp, for coin.
	/// </summary>
	public void Coin(int state, int heroState, int old)
	{
		int num = state - old;
		if (num > 0)
		{
			coinDifferentLabel.color = Color.green;
			coinDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			coinDifferentLabel.text = string.Empty;
		}
		else
		{
			coinDifferentLabel.color = Color.red;
			coinDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// The icon sprite name is the enum name plus "_EL", e.g. Fire gives "Fire_EL". The difference
	/// here is heroState minus old.
	/// </summary>
	public void Element(ElementType elementName, int elementValue, int heroState, int old)
	{
		elementIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(elementName.ToString() + "_EL");
		int num = heroState - old;
		if (num > 0)
		{
			eleDifferentLabel.color = Color.green;
			eleDifferentLabel.text = "+" + num.ToCurrency();
		}
		else if (num == 0)
		{
			eleDifferentLabel.text = string.Empty;
		}
		else
		{
			eleDifferentLabel.color = Color.red;
			eleDifferentLabel.text = num.ToCurrency();
		}
	}

	/// <summary>
	/// Only the texts are blanked; label colours and the element icon keep their last values.
	/// </summary>
	public void ClearAllLabel()
	{
		hpDifferentLabel.text = string.Empty;
		atkDifferentLabel.text = string.Empty;
		mgDifferentLabel.text = string.Empty;
		guarDifferentLabel.text = string.Empty;
		healDifferentLabel.text = string.Empty;
		criDifferentLabel.text = string.Empty;
		coinDifferentLabel.text = string.Empty;
		eleDifferentLabel.text = string.Empty;
	}
}
