/*
 * Provides an unlock panel with coin, diamond and cancel buttons. Start attaches NGUI click
 * listeners that raise OnClickUnlock with the matching PriceType, or raise OnCancel, and only when
 * there are subscribers. The price properties store a value and update their label, and visible
 * shows or hides the panel's GameObject.
 */
using UnityEngine;

public class UnlockWayCondition : MonoBehaviour
{
	public delegate void OnClickButton(PriceType priceType);

	public delegate void OnClickCancel();

	public GameObject coinButton;

	public GameObject dimonButton;

	public GameObject cancelBtn;

	public UILabel pricesCoinLabel;

	public UILabel pricesDimonLabel;

	public int slot;

	private int _coinPrices;

	private int _dimonPrices;

	public event OnClickCancel OnCancel;

	public event OnClickButton OnClickUnlock;

	private void Start()
	{
		// Listeners are attached in Start, so clicks before the first frame, or while the object
		// has never been active, raise nothing.
		UIEventListener.Get(coinButton).onClick += onClickCoinButton;
		UIEventListener.Get(dimonButton).onClick += onDimonCoinButton;
		UIEventListener.Get(cancelBtn).onClick += onClickCancel;
	}

	private void onClickCoinButton(GameObject unit)
	{
		if (this.OnClickUnlock.IsNotNull())
		{
			this.OnClickUnlock(PriceType.Coin);
		}
	}

	private void onDimonCoinButton(GameObject unit)
	{
		if (this.OnClickUnlock.IsNotNull())
		{
			this.OnClickUnlock(PriceType.Diamond);
		}
	}

	private void onClickCancel(GameObject go)
	{
		if (this.OnCancel.IsNotNull())
		{
			this.OnCancel();
		}
	}

	public bool visible
	{
		get
		{
			return base.gameObject.activeSelf;
		}
		set
		{
			base.gameObject.SetActive(value);
		}
	}

	public int coinPrices
	{
		get
		{
			return _coinPrices;
		}
		set
		{
			_coinPrices = value;
			// Prices are shown as plain integers, without the currency formatting used elsewhere.
			pricesCoinLabel.text = _coinPrices.ToString();
		}
	}

	public int dimonPrices
	{
		get
		{
			return _dimonPrices;
		}
		set
		{
			_dimonPrices = value;
			pricesDimonLabel.text = _dimonPrices.ToString();
		}
	}
}
