/*
 * Drives one shop tile. Init fills labels and icons from a purchase record and subscribes the buy
 * button. A click asks for confirmation, then either hands the record to the purchase manager or
 * shows a not-enough-diamonds alert. On success the manager's callback starts a coroutine that
 * spawns trail particles from the tile icon onto the status bar. Only after the last particle does
 * it reset the purchase event and refresh the status bar from the player data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseThumb : MonoBehaviour {
    public InAppPurchaseObject iapObject;
	public InAppPurchaseObject.PurchaseType type;
	public int id;
	public string storeId;
	public int value;
	public int bonus;
	public float price;
	public string description;

	public GameObject bonustab;
    public GameObject buyBtn;
    public GameObject particle;
    public GameObject sumContainer;

	public UILabel bonusLabel;
	public UILabel title;
    public UILabel totalLabel;
	public UILabel priceLabel;
    public UILabel realPriceLabel;
    public UILabel bonusValueLabel;
    public UILabel originalValueLabel;

	public UI2DSprite thumbIcon;
    public UI2DSprite costIcon;
    public UI2DSprite[] currencyIcons;

	public GameObject particleTrail;

	/// <summary>
	/// Init must run before any click, because Clicked and the particle coroutine both read
	/// iapObject.
	/// </summary>
	public void Init(InAppPurchaseObject inappObj) {
		iapObject = inappObj;
		thumbIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(iapObject.icon);
		thumbIcon.MakePixelPerfect();
		thumbIcon.CalculateBounds();

		// The title object is only ever activated here, so a record without a title leaves it in
		// whatever state the scene gave it.
		if (!string.IsNullOrEmpty(iapObject.title)) {
			title.gameObject.SetActive(true);
			title.text = iapObject.title;
		}
        
		// The bracketed hex prefix and the closing "[-]" are label color markup wrapped around the
		// total value.
		totalLabel.text = Localization.Get("in_app_total") + "    " + "[33FF00FF]" + iapObject.totalValue.ToCurrency() + "[-]";
		Sprite icon = null;
		// Diamond offers are priced in real money. Coin and energy offers show a plain number
		// beside the cost icon, and Clicked checks their price against the player's diamonds.
		switch (iapObject.type) {
			case (InAppPurchaseObject.PurchaseType.Coin):
				icon = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("currency_coin");
                SetPriceLabel();
				break;
			case InAppPurchaseObject.PurchaseType.Diamond:
                icon = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("currency_diamond");
                SetPriceLabel(true);
                break;
			case InAppPurchaseObject.PurchaseType.Energy:
                icon = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("currency_energy");
                SetPriceLabel();
				break;
			}

		// Every currency icon gets the same sprite, and a type that matches no case leaves them
		// all null.
		foreach (var sprite in currencyIcons) {
            sprite.sprite2D = icon;
        }

		// With no bonus, the container that shows the base value plus the bonus is hidden
		// entirely.
		if (iapObject.bonusValue > 0){
			bonusValueLabel.text = "[FFD800FF] + " + iapObject.bonusValue.ToCurrency() + "[-]"; 
			originalValueLabel.text = iapObject.value.ToCurrency();
		} else {
			sumContainer.SetActive(false);
		}
		

		SetBonusTab();

        // The handler is added rather than assigned, so each Init call on the same tile adds one
        // more subscription.
        UIEventListener.Get(buyBtn).onClick += Clicked;
    }

    private void SetPriceLabel(bool isRealMoney = false)
    {
        // Real-money prices hide the cost icon and get a "$" suffix, so a price of 4.99 shows
        // "4.99$".
        if(isRealMoney)
        {
            costIcon.gameObject.SetActive(false);
            priceLabel.gameObject.SetActive(false);
            realPriceLabel.gameObject.SetActive(true);
            realPriceLabel.text = iapObject.price + "$";
        }
        else
        {
            realPriceLabel.gameObject.SetActive(false);
            priceLabel.gameObject.SetActive(true);
            costIcon.gameObject.SetActive(true);
            priceLabel.text = iapObject.price.ToString();
        }
    }

	private void SetBonusTab() {
		// The bonus percentage is rounded up: value 1000 with bonus 150 gives 15%, and bonus 1
		// gives 1%. A zero bonus gives 0% and hides the tab.
		var bonus = Mathf.CeilToInt(((float) iapObject.bonusValue / iapObject.value) * 100);
		if (bonus > 0) {
			bonustab.SetActive(true);
			bonusLabel.text = bonus.ToCurrency() + "%";
		} else {
			bonustab.SetActive(false);
		}
	}

    private void Clicked(GameObject go)
    {
        if (iapObject.IsNull()) {
            return;
        }

        string msgStr = string.Empty;
        switch (iapObject.type)
        {
            case InAppPurchaseObject.PurchaseType.Coin:
                msgStr = Localization.Get("system_button_coin");
                break;
            case InAppPurchaseObject.PurchaseType.Diamond:
                msgStr = Localization.Get("system_button_diamond");
                break;
            case InAppPurchaseObject.PurchaseType.Energy:
                msgStr = Localization.Get("system_button_energy");
                break;
        }

        string msg = string.Format(Localization.Get("in_app_purchase_confirm_message"), iapObject.totalValue.ToCurrency(), msgStr);

        AlertDialog.ShowYesNoPopup(Localization.Get("in_app_purchase_confirm_title"), msg,
            () =>
            {
                // Diamond offers go straight to the manager. Other types need the diamond balance,
                // cut to an int, to reach the price cut to an int, so a price of 50.9 needs 50
                // diamonds.
                if (iapObject.type == InAppPurchaseObject.PurchaseType.Diamond || (int)Main.GameManager.player.playerDiamond >= (int)iapObject.price)
                {
                    // StartEmit runs only through the manager's success callback, not when the
                    // dialog is confirmed.
                    Main.InAppPurchaseManager.Purchase(iapObject, () =>
                    {
                        StartEmit();
                    });
                }
                else
                {
                    // The alert receives the price and the current diamond balance formatted as
                    // currency.
                    PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond,
                        new List<object>(){iapObject.price, ((int)Main.GameManager.player.playerDiamond).ToCurrency()});
                }
            }
        );
    }

	private void StartEmit() {
        StartCoroutine(EmitParticle());
        Debug.Log("STARTTTTTT");
    }

    private void Emit() {
		Debug.Log("YO!");
		int round = 7;

		switch(iapObject.type) {
			case InAppPurchaseObject.PurchaseType.Coin:
				round = Mathf.CeilToInt(iapObject.totalValue / 3000);
				break;
			case InAppPurchaseObject.PurchaseType.Diamond:
				round = Mathf.CeilToInt(iapObject.totalValue / 15);
				break;
			case InAppPurchaseObject.PurchaseType.Energy:
				round = Mathf.CeilToInt(iapObject.totalValue / 15);
				break;
		}
		round = Mathf.Clamp(round, 1, 10);

		for (var i = 1; i <= round; i++) {
			GameObject particle = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<StatusBar>.Instance.emitterPanel, particleTrail);
			particle.transform.position = thumbIcon.transform.position;
			particle.GetComponent<ParticleMove>().Init(iapObject.type, i);
		}

		Main.EventManager.ResetInAppPurcahseEvent();
		MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
	}

	private IEnumerator EmitParticle() {
		Debug.Log("YO!");
		// Spawning starts only after the current frame has finished rendering.
		yield return new WaitForEndOfFrame();
		// The value 7 only survives when the type matches no case.
		int round = 7;
		switch(iapObject.type) {
			case InAppPurchaseObject.PurchaseType.Coin:
				// The division is on ints, so it is already truncated before CeilToInt: 8999 coins
				// gives 2 particles, not 3.
				round = Mathf.CeilToInt(iapObject.totalValue / 3000);
				break;
			case InAppPurchaseObject.PurchaseType.Diamond:
				round = Mathf.CeilToInt(iapObject.totalValue / 15);
				break;
			case InAppPurchaseObject.PurchaseType.Energy:
				round = Mathf.CeilToInt(iapObject.totalValue / 15);
				break;
		}
		// Clamping gives at least one and at most ten particles: 10 diamonds gives 0, raised to 1,
		// and 300 gives 20, cut to 10.
		round = Mathf.Clamp(round, 1, 10);

		for (var i = 1; i <= round; i++) {
            // The wait before particle i is 0.5/i seconds (0.5, 0.25, 0.167 and so on), so ten
            // particles take about 1.46 seconds in all.
            yield return new WaitForSeconds(0.5f / i);
            GameObject particle = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<StatusBar>.Instance.emitterPanel, particleTrail);
			particle.transform.position = thumbIcon.transform.position;
			particle.GetComponent<ParticleMove>().Init(iapObject.type, i);
		}

		// The event reset and status bar refresh wait until every particle has spawned.
		Main.EventManager.ResetInAppPurcahseEvent();
		MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
	}
}
