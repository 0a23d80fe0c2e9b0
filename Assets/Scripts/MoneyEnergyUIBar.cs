/*
 * A top bar that shows the player's level, energy, diamonds and coins and forwards bar button
 * clicks. Awake finds the children by name and fills the labels from the player data. It routes
 * the add, settings, status and title-bar clicks through one handler, which raises OnAddingButton
 * with the clicked object's name. The settings and status buttons and the title bar are
 * null-checked before use, while the add buttons and labels are used without checks.
 */
using UnityEngine;

public class MoneyEnergyUIBar : MonoInstance<MoneyEnergyUIBar> {

    public delegate void Action(string buttonName);

    public event Action OnAddingButton;

    GameObject _addEnergyBtn;
    GameObject _addDiamondBtn;
    GameObject _addCoinBtn;
    GameObject _settingButton;
    GameObject _statusButton;

    UILabel _levelLabel;
    UILabel _energyLabel;
    UILabel _diamondLabel;
    UILabel _coinLabel;
    TitleBarController _titleController;

    /// <summary>
    /// Applied to the title bar in Awake, but SetActiveButton then overrides it with the negation
    /// of ActiveSettingsBtn.
    /// </summary>
    public bool ActiveTitleBarBtn = true;
    public bool ActiveSettingsBtn;
    public bool ActiveHeroProfileBtn;

    #region safeArea

    float _ratioWidth;
    float _rationHeight;
    float _ratioTarget;
    float _settlement;


    #endregion

    GameObject _currentUnit;

    protected override void Awake() {
        _addEnergyBtn = GameObjectUtil.Instance.FindChildGameObject(gameObject, "AddEnergy");
        _addDiamondBtn = GameObjectUtil.Instance.FindChildGameObject(gameObject, "AddDiamond");
        _addCoinBtn = GameObjectUtil.Instance.FindChildGameObject(gameObject, "AddCoin");
        _settingButton = GameObjectUtil.Instance.FindChildGameObject(gameObject, "SettingBtn");
        _statusButton = GameObjectUtil.Instance.FindChildGameObject(gameObject, "StatusBtn");

        _energyLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "EnergyLabel").GetComponent<UILabel>();
        _diamondLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "DiamondLabel").GetComponent<UILabel>();
        _coinLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "CoinLabel").GetComponent<UILabel>();
        _levelLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "LevelLabel").GetComponent<UILabel>();
        _titleController = GameObjectUtil.Instance.FindChildGameObject(gameObject, "TitleBar").GetComponent<TitleBarController>();

        UIEventListener.Get(_addEnergyBtn).onClick += OnClickAddButton;
        UIEventListener.Get(_addDiamondBtn).onClick += OnClickAddButton;
        UIEventListener.Get(_addCoinBtn).onClick += OnClickAddButton;
        if (_settingButton.IsNotNull()) { UIEventListener.Get(_settingButton).onClick += OnClickAddButton; }
        if (_statusButton.IsNotNull()) { UIEventListener.Get(_statusButton).onClick += OnClickAddButton; }
        if (_titleController.IsNotNull()) { _titleController.OnClickAction += OnClickAddButton; }

        // The labels show the values from Awake and change only when a Set method is called.
        SetLevelLabel((int) Main.GameManager.player.level);
        SetEnergyLabel((int) Main.GameManager.player.energy.value, Main.GameManager.player.baseLevelStatus.maxEnergy);
        SetDiamondLabel((int) Main.GameManager.player.playerDiamond);
        SetCoinLabel((int) Main.GameManager.player.playerCoin);

        if (_titleController.IsNotNull()) {
            _titleController.TitleBarActive = ActiveTitleBarBtn;
        }

        // Runs after the title bar assignment above, so with a title bar present,
        // ActiveSettingsBtn false leaves the bar active and true hides it, whatever
        // ActiveTitleBarBtn holds.
        SetActiveButton = ActiveSettingsBtn;
    }

    /// <summary>
    /// Write-only; it shows or hides the settings and status buttons together and sets the title
    /// bar to the opposite state.
    /// </summary>
    public bool SetActiveButton {
        set {
            Debug.Log("SetActiveButton :: " + value);
            if (_settingButton.IsNotNull()) { _settingButton.SetActive(value); }
            if (_statusButton.IsNotNull()) { _statusButton.SetActive(value); }
            if (_titleController.IsNotNull()) { _titleController.TitleBarActive = !value; }
        }
    }

    /// <summary>
    /// Listeners tell buttons apart by object name, e.g. "AddCoin" or "SettingBtn".
    /// </summary>
    void OnClickAddButton(GameObject unit) {
        _currentUnit = unit;
        if (OnAddingButton.IsNotNull()) { OnAddingButton(_currentUnit.name); }
    }

    public void SetLevelLabel(int level) {
        _levelLabel.text = "LV." + level;
    }

    public void SetEnergyLabel(int energy, int maxEnergy) {
        // '#,0' groups thousands and shows at least one digit, so 1500 and 2000 give "1,500/2,000"
        // in a culture that groups with commas.
        _energyLabel.text = energy.ToString("#,0") + "/" + maxEnergy.ToString("#,0");
    }

    public void SetDiamondLabel(int diamond) {
        _diamondLabel.text = diamond.ToString("#,0");
    }

    public void SetCoinLabel(int coin) {
        _coinLabel.text = coin.ToString("#,0");
    }

    public void SetTitleDisplay(string title) {
        _titleController.TitleLabel = title;
    }
}
