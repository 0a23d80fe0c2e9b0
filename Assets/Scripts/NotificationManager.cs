/*
 * Decides whether UI buttons show a new-content marker, based on flags in the player's
 * notification data. Buttons register through RegisterNotificationEvent: once isAPILoading is true
 * they are evaluated at once. Otherwise their callback waits in regCallback until
 * SendCallBackToNotificationButton sets the flag and invokes the queue. GetNotificationEvent
 * computes each button's state, may attach click handlers that clear and save a flag, and keeps
 * some buttons so NotifyButtonToUpdate can re-initialise them later. ClearAll and ClearDelegate
 * reset this shared state.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour 
{
    /// <summary>
    /// True once data is ready for evaluation. SendCallBackToNotificationButton sets it and
    /// ClearAll resets it.
    /// </summary>
    public bool isAPILoading = false;

    public enum ButtonType
    {
        Inventory,
        Training,
        Guardian,
        Skill,
        Inbox,
		Quest,
        Quest_Achievement,
		Quest_DailyQuest,
		World,
        Inventory_Weapon,
        Inventory_Shield,
        Inventory_Suit,
        Inventory_Helm,
        Inventory_Garbage,
        Shop,
		SocialHome,
		Social

    }

	public delegate void RegisterEvent();
	/// <summary>
	/// Holds callbacks from buttons that registered before data was ready. A RegisterEvent receives
	/// no button or type.
	/// </summary>
	public event RegisterEvent regCallback;


	public delegate void ButtonEvent(bool isActive);

	/// <summary>
	/// Before data is ready only callback is stored. This method does not keep button, type or
	/// buttonEvent in that case.
	/// </summary>
	public void RegisterNotificationEvent(GameObject button, ButtonType type, ButtonEvent buttonEvent, RegisterEvent callback)
	{
		if (isAPILoading) 
		{
			GetNotificationEvent (button, type, buttonEvent);
		} 
		else 
		{
			regCallback += callback;
		}
	}

	public void SendCallBackToNotificationButton()
	{
		isAPILoading = true;
		// Queued callbacks are not removed after running, so a second call runs them again;
		// ClearAll or ClearDelegate empties the queue.
		if (regCallback != null)
			regCallback ();
	}

	public void ClearAll()
	{
		isAPILoading = false;
		regCallback = null;
	}

	public void ClearDelegate()
	{
		// Drops queued callbacks and the stored training and inventory buttons. The shop and
		// social references and isAPILoading stay as they are.
		regCallback = null;

        inventoryButton = null;
        trainingButton = null;
	}

	/// <summary>
	/// Computes isActive for the button's type and always calls callback with it. Types with no
	/// case, such as Inbox and World, report false. For the achievement and daily quest tabs it
	/// also sets the label to the success count from the player data.
	/// </summary>
	public void GetNotificationEvent(GameObject button, ButtonType type, ButtonEvent callback)
	{
        bool isActive = false;
		switch (type) 
		{
            case ButtonType.Quest:
                {
                    isActive = CheckQuest();
                }
                break;
            case ButtonType.Quest_Achievement:
                {
                    isActive = CheckAchievement();
                    button.GetComponent<NotificationButton>().SetLabel(Main.GameManager.player.achievements.CheckAchievementSuccess().ToString());
                }
                break;
            case ButtonType.Quest_DailyQuest:
                {
                    isActive = CheckDailyQuest();
                    button.GetComponent<NotificationButton>().SetLabel(Main.GameManager.player.dailyQuests.CheckDailyQuestSuccess().ToString()); 
                }
                break;
            case ButtonType.Inventory:
                {
                    isActive = CheckInventory();
                    // Kept so NotifyButtonToUpdate(ButtonType.Inventory) can re-initialise this
                    // button; a later registration of the same type replaces it.
                    inventoryButton = button.GetComponent<NotificationButton>();
                }
                break;
            case ButtonType.Inventory_Weapon:
                {
                    isActive = CheckInventory_Weapon();
                    // On click, the weapon flag is cleared, the shared playerNewItem object is
                    // handed to SaveManager and the marker is hidden. Assigning onClick replaces
                    // any click handler already set on this button's listener; the other item tabs
                    // below follow the same pattern.
                    UIEventListener.VoidDelegate onClick = delegate
                    {
                        Main.GameManager.player.playerNotification.playerNewItem.newWeapon = false;
                        Singleton<SaveManager>.Instance.playerNewItem = Main.GameManager.player.playerNotification.playerNewItem;
                        button.GetComponent<NotificationButton>().DeActiveSprite();
                    };
                    UIEventListener.Get(button).onClick = onClick;
                }
                break;
            case ButtonType.Inventory_Shield:
                {
                    isActive = CheckInventory_Shield();
                    UIEventListener.VoidDelegate onClick = delegate
                    {
                        Main.GameManager.player.playerNotification.playerNewItem.newShield = false;
                        Singleton<SaveManager>.Instance.playerNewItem = Main.GameManager.player.playerNotification.playerNewItem;
                        button.GetComponent<NotificationButton>().DeActiveSprite();
                    };
                    UIEventListener.Get(button).onClick = onClick;
                }
                break;      
            case ButtonType.Inventory_Suit:
                {
                    isActive = CheckInventory_Suit();
                    UIEventListener.VoidDelegate onClick = delegate
                    {
                        Main.GameManager.player.playerNotification.playerNewItem.newSuit = false;
                        Singleton<SaveManager>.Instance.playerNewItem = Main.GameManager.player.playerNotification.playerNewItem;
                        button.GetComponent<NotificationButton>().DeActiveSprite();
                    };
                    UIEventListener.Get(button).onClick = onClick;
                }
                break;
            case ButtonType.Inventory_Helm:
                {
                    isActive = CheckInventory_Helm();
                    UIEventListener.VoidDelegate onClick = delegate
                    {
                        Main.GameManager.player.playerNotification.playerNewItem.newHelm = false;
                        Singleton<SaveManager>.Instance.playerNewItem = Main.GameManager.player.playerNotification.playerNewItem;
                        button.GetComponent<NotificationButton>().DeActiveSprite();
                    };
                    UIEventListener.Get(button).onClick = onClick;
                }
                break;
            case ButtonType.Inventory_Garbage:
                {
                    isActive = CheckInventory_Garbage();
                    UIEventListener.VoidDelegate onClick = delegate
                    {
                        Main.GameManager.player.playerNotification.playerNewItem.newGarbage = false;
                        Singleton<SaveManager>.Instance.playerNewItem = Main.GameManager.player.playerNotification.playerNewItem;
                        button.GetComponent<NotificationButton>().DeActiveSprite();
                    };
                    UIEventListener.Get(button).onClick = onClick;
                }
                break;
            case ButtonType.Guardian:
                {
                    isActive = CheckGuardian();
                    UIEventListener.VoidDelegate onClick = delegate
                    {
                        // Unlike the item tabs, the guardian and skill handlers clear and save the
                        // flag but do not hide the marker themselves.
                        Main.GameManager.player.playerNotification.playerNewGuardian.newGuardian = false;
                        Singleton<SaveManager>.Instance.playerNewGuardian = Main.GameManager.player.playerNotification.playerNewGuardian;
                    };
                    UIEventListener.Get(button).onClick = onClick;
                }
                break;
            case ButtonType.Skill:
                {
                    isActive = CheckSkill();
                    UIEventListener.VoidDelegate onClick = delegate
                    {
                        Main.GameManager.player.playerNotification.playerNewSkill.newSkill = false;
                        Singleton<SaveManager>.Instance.playerNewSkill = Main.GameManager.player.playerNotification.playerNewSkill;
                    };
                    UIEventListener.Get(button).onClick = onClick;
                }
                break;
            case ButtonType.Training:
                {
                    trainingButton = button.GetComponent<NotificationButton>();
                    isActive = CheckTrainingComplete();
                }
                break;
            case ButtonType.Shop:
                {
                    shopButton = button.GetComponent<NotificationButton>();
                    isActive = CheckShopFreeGacha();
                }
                break;
			case ButtonType.SocialHome:
				{
					isActive = CheckSocialHomeScene();
				}
				break;
			case ButtonType.Social:
				{
					socialButton = button.GetComponent<NotificationButton>();
					isActive = CheckSocial();
				}
				break;
        }
        // Invoked synchronously for every type, including those with no case.
        callback(isActive);
    }

    /// <summary>
    /// Inventory = 0,
    /// Training = 1,
    /// Guardian = 2,
    /// Skill = 3,
    /// </summary>
    /// <param name="type"></param>
    public void NotifyButtonToUpdate(ButtonType type)
    {
        // Only the four types with a stored button are handled. A reference that is null because
        // its button never registered or was cleared is skipped.
        switch(type)
        {
            case ButtonType.Training:
                {
                    if(trainingButton.IsNotNull())
                    {
                        trainingButton.Init();
                    }
                }
                break;
            case ButtonType.Inventory:
                {
                    if (inventoryButton.IsNotNull())
                    {
                        inventoryButton.Init();
                    }
                }
                break;
            case ButtonType.Shop:
                {
                    if(shopButton.IsNotNull())
                    {
                        shopButton.Init();
                    }
                }
                break;
			case ButtonType.Social:
				{
					if(socialButton.IsNotNull())
					{
						socialButton.Init();
					}
				}
				break;
        }
    }

    public bool CheckShopFreeGacha()
    {
        return Main.GameManager.player.playerNotification.playerFreeShop.freeShop;
    }

    public bool CheckTrainingComplete()
    {
        return Main.GameManager.player.playerNotification.playerNewTraining.newTraining;
    }

    public bool CheckInventory()
    {
        return Main.GameManager.player.playerNotification.playerNewItem.newItem;
    }

    public bool CheckInventory_Weapon()
    {
        return Main.GameManager.player.playerNotification.playerNewItem.newWeapon;
    }
    public bool CheckInventory_Shield()
    {
        return Main.GameManager.player.playerNotification.playerNewItem.newShield;
    }
    public bool CheckInventory_Suit()
    {
        return Main.GameManager.player.playerNotification.playerNewItem.newSuit;
    }
    public bool CheckInventory_Helm()
    {
        return Main.GameManager.player.playerNotification.playerNewItem.newHelm;
    }
    public bool CheckInventory_Garbage()
    {
        return Main.GameManager.player.playerNotification.playerNewItem.newGarbage;
    }
    public bool CheckGuardian()
    {
        return Main.GameManager.player.playerNotification.playerNewGuardian.newGuardian;
    }

	public bool CheckQuest()
	{
		// True when at least one quest is counted, rather than read from a boolean flag like most
		// checks here.
		return Main.GameManager.player.playerNotification.questCount > 0;

	}

    public bool CheckAchievement()
    {
        return Main.GameManager.player.playerNotification.playerNewAchievement.newAchievement;
    }
    public bool CheckSkill()
    {
        return Main.GameManager.player.playerNotification.playerNewSkill.newSkill;
    }

    public bool CheckDailyQuest()
    {
        return Main.GameManager.player.playerNotification.playerNewDailyQuest.newDailyQuest;
    }

	public bool CheckSocialHomeScene()
	{
		return Main.GameManager.player.playerNotification.socialCount > 0;
	}

	public bool CheckSocial()
	{
		// True only when friend data is loaded and has at least one pending entry.
		if (Singleton<FriendsModelContainer>.Instance.memberFriendData.IsNotNull ()) 
		{
			return  Singleton<FriendsModelContainer>.Instance.memberFriendData.pendingData.Count > 0;
		}
		else 
		{
			return false;	
		}
	}

    /// <summary>
    /// Buttons captured by GetNotificationEvent and refreshed by NotifyButtonToUpdate; each holds
    /// the last button registered for its type.
    /// </summary>
    private NotificationButton trainingButton = null;
    private NotificationButton inventoryButton = null;
    private NotificationButton shopButton = null;
	private NotificationButton socialButton = null;
}
