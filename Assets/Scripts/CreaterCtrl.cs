/*
 * Runs the character creation scene. It fills the hair, eye and mouth scroll views from appearance
 * data, shows a male and a female preview character, and sends the chosen name and look to the
 * server. The look to submit is held in two CreateNewBeans, one per gender, and only the one
 * matching the player's gender at submit time is copied into Main.GameManager.player.
 * customizeType decides which panel is shown and which scroll view's items are refreshed.
 * onChangeGender is a lock shared with GenderChoose that blocks gender switches while a preview is
 * swapping in.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreaterCtrl : SceneInstance<CreaterCtrl>, ITutorialController
{
	public enum CustomizeType
	{
		Hair,
		Eye,
		Mouth
	}
    public CustomizeType customizeType = CustomizeType.Hair;
	public PlayerCreateSceneDisplayCharacterMale playerMaleObject;
	public PlayerCreateSceneDisplayCharacterFemale playerFemaleObject;
	public GameObject playerSimplePrefab;
	public GameObject playerSimpleContrainer;
	public MiniLoading miniLoading;

	public CreateNewBeans createMale;
	public CreateNewBeans createFemale;

	public GameObject appearancePref;
    public GameObject hairPanel;
    public GameObject eyePanel;
	public GameObject mouthPanel;
    public ReuseScrollView hairScrollView;
    public ReuseScrollView eyeScrollView;
    public ReuseScrollView mouthScrollView;

    /// <summary>
    /// Filled in Awake with one entry per CustomizeType, so scrollViewDictForEach finds a view for
    /// every defined type.
    /// </summary>
    private Dictionary<CustomizeType, ReuseScrollView> scrollViewDict;

    public StyleChoose hairButton;
    public StyleChoose eyeButton;
    public StyleChoose mouthButton;

    public GenderChoose maleButton;
    public GenderChoose femaleButton;

    /// <summary>
    /// True from GeneratePlayerSimple until DeleySortOrder ends 0.5 s later; GenderChoose ignores
    /// clicks while it is set.
    /// </summary>
    public bool onChangeGender;

	[SerializeField] private NameInput nameInput;

	protected override void Awake(){
		base.Awake();

        scrollViewDict = new Dictionary<CustomizeType, ReuseScrollView>()
        {
            {CustomizeType.Hair, hairScrollView},
            {CustomizeType.Eye, eyeScrollView},
            {CustomizeType.Mouth, mouthScrollView}
        };

		// Male picks start from the player's current saved look; female picks start from fixed
		// default part names.
		createMale = new CreateNewBeans(){
			eye = Main.GameManager.player.eye,
			hair = Main.GameManager.player.hair,
			mouth = Main.GameManager.player.mouth,
		};

		createFemale = new CreateNewBeans(){
			eye = "Chibigal",
			hair = "Princess",
			mouth = "Littlesmile",
		};

		MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());

        // Runs before the three Create calls, which read their lists from
        // UserAppearanceModelContainer.
        UserAppearanceDataPaser.GetAppearanceData();
        CreateHair();
        CreateEye();
        CreateMouth();
    }

	protected override void Start()
	{
		base.Start();
		miniLoading.StartLoad ();

		// Both previews start at sort order -5; only the delayed step after GeneratePlayerSimple
		// raises the chosen one to 1.
		playerFemaleObject.BypassLoad();
		playerFemaleObject.SetOrder(-5);

		playerMaleObject.BypassLoad();
		playerMaleObject.SetOrder(-5);

		//チュートリアルを起動
		if (!Main.GameManager.player.isTutorialComplete)
		{
			Main.TutorialManager.StartSequence(OnSequenceDone);
		}

		Main.SoundManager.PlayBGMFromEnum(SoundManager.BgmName.SimpleBGM);

		// Opens the hair panel one second after Start.
		StartCoroutine(ActivePanel());
    }

	IEnumerator ActivePanel(){
		yield return new WaitForSeconds(1);
		hairButton.Clicked();
	}

    /// <summary>
    /// Returns false for CreateCharacter_2 and CreateCharacter_Save and true for every other key,
    /// unknown keys included. The Save step also sends the tutorial to the Home scene.
    /// </summary>
    public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
    {
		Debug.Log("CreaterCtrl OnSequenceDone :: " + key);
        switch (key)
        {
            case "CreateCharacter_0":
                return true;
            case "CreateCharacter_1":
                return true;
            case "CreateCharacter_2":
                return false;
            case "CreateCharacter_Save":
                Main.TutorialManager.ChangeScene(GameManager.Scene.Home);
                return false;
            default:
                return true;
        }
    }
		

	public void GeneratePlayerSimple()
	{
        // The lock is set before any coroutine starts, so another gender click within the next 0.5
        // s is ignored. Both previews drop to -5 so the previous one goes back down. A gender
        // other than Male or Female starts no coroutine, which leaves the lock and the loading
        // indicator on.
        onChangeGender = true;
		miniLoading.StartLoad ();

        playerMaleObject.SetOrder(-5);
		playerFemaleObject.SetOrder(-5);

        switch (Main.GameManager.player.gender)
		{
			case Gender.Male:
                playerMaleObject.SetDefult();
                StartCoroutine(DeleySortOrder(playerMaleObject));
                break;
			case Gender.Female:
                playerFemaleObject.SetDefult();
                StartCoroutine(DeleySortOrder(playerFemaleObject));
                break;
		}
	}

    /// <summary>
    /// After 0.5 s it stops the loading indicator, clears the lock and raises the target preview to
    /// order 1.
    /// </summary>
    IEnumerator DeleySortOrder(PlayerCreateSceneDisplayCharacter target){
        yield return new WaitForSeconds(0.5f);
        miniLoading.StopLoad ();
        onChangeGender = false;
        target.SetOrder(1);
    }
		

    #region Restrict Name
    #pragma warning disable
    static List<string> Parser(JSONObject json)
    {
        // Reads the "Word" array of the JSON as a list of strings.
        List<JSONObject> list = json["Word"].GetJsonObjectList();
        return list.Select(x => x.GetString()).ToList();
    }
    /// <summary>
    /// Loads and parses the restricted word file on every call. It returns false as soon as any
    /// listed word appears anywhere in the input and true otherwise; for example, a listed word
    /// "bad" rejects "xbadx".
    /// </summary>
    public static bool CheckNoRestrictWord(string input)
    {
        TextAsset textResource = Resources.Load("Data/UserAppearance/Restrict") as TextAsset;

        JSONObject json = new JSONObject(textResource.text);
		List<string> list = Parser(json);
        foreach(var elem in list)
        {
            if (input.IndexOf(elem) != -1) return false;
        }
        return true;
    }
    #pragma warning restore
    #endregion

	public void AcceptCustomize()
	{
        string name = nameInput.GetString();

        UnityEngine.Debug.Log("NAME IS RETRIC " + CreaterCtrl.CheckNoRestrictWord(name));

        // Restricted words are checked before the empty test. Both failures show the invalid-name
        // message: the restricted case with an empty title, the empty case with an error title.
        if (CheckNoRestrictWord(name))
        {
            if (!string.IsNullOrEmpty(name))
            {
                // The name and look are written to the player before the server answers, so they
                // stay set even if the request fails.
                Main.GameManager.player.name = name;
            }
            else
            {
                string title = DialogMessageUtil.GetErrorTitle(DialogMessageUtil.DialogType.LoadingFailedAndConfirm);
                string message = Localization.Get("api_create_character_invalid_name");
                AlertDialog.ShowCautionPopup(title, message, null);
                return;
            }

            var apiLoading = new APILoadingDialog();
            apiLoading.StartAPILoading();

            CreateNewBeans create = (Main.GameManager.player.gender == Gender.Male) ? MonoInstance<CreaterCtrl>.Instance.createMale : MonoInstance<CreaterCtrl>.Instance.createFemale;

            Main.GameManager.player.hair = create.hair;
            Main.GameManager.player.eye = create.eye;
            Main.GameManager.player.mouth = create.mouth;
            Player player = Main.GameManager.player;

            MemberCreateRequest parameter = new MemberCreateRequest(player.name, player.hair, player.eye, player.mouth, player.gender);

            Debug.Log("FACE "+player.mouth);
            Debug.Log("Hair "+player.hair);
            Debug.Log("Eye "+player.eye);

            // The callback always stops the loading dialog first and then branches on the result
            // code.
            MonoSingleton<MemberAPI>.Instance.MemberCreateCharacter(parameter, delegate(int code, string message)
            {
                apiLoading.StopAPILoading();

                if (API_Code.CodeIsSuccess(code))
                {
                    Main.GameManager.player.isCreatedCharacter = true;

                    // After the fade, an unfinished tutorial moves to its next step; otherwise the
                    // scene changes to Home.
                    ShowSceneFader(true, delegate() {
                        if (!Main.GameManager.player.isTutorialComplete)
                        {
                            Main.TutorialManager.NextSequence();
                        }
                        else
                        {
                            Main.GameManager.ChangeScene(GameManager.Scene.Home);
                        }
                    });
                    Debug.Log("Success");
                }
                else if (MemberMethodCharacterCreate.Code.CodeIsInvalidName(code))
                {
                    AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("api_create_character_invalid_name"), null);
                }
                else if (MemberMethodCharacterCreate.Code.CodeIsNameIsAlreadyInUse(code))
                {
                    AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("api_create_character_name_already_exist"), null);
                }
                else
                {
                    // Retry runs AcceptCustomize again from the start, so the name is read and
                    // checked again and a new request is sent.
                    AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate() {
                        AcceptCustomize();
                    };
                    Action showAPIAlertDialog = delegate {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    };
                    // The helper is given the single-button dialog for codes it handles. Only when
                    // it reports the code as not handled is the yes/no retry dialog shown.
                    bool handledDefaultAPI = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, showAPIAlertDialog);
                    if (!handledDefaultAPI)
                    {
                        APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                    }
                }
            });
        }
        else
        {
            AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("api_create_character_invalid_name"), null);
        }
	}

    public void SetSelectedButton(CustomizeType type)
    {
        // Set first because the next steps read it: the panel shown and the scroll view refreshed
        // both follow the new type.
        customizeType = type;
        DeActiveAllCustomPanel();
        SetCustomPanelActive();
        AllGenderStance();
    }

    public void SetCustomPanelActive(){
        switch (customizeType)
        {
            case CustomizeType.Hair:
                hairPanel.SetActive(true);
                break;
            case CustomizeType.Eye:
                eyePanel.SetActive(true);
                break;
            case CustomizeType.Mouth:
                mouthPanel.SetActive(true);
                break;
        }
    }

    public void DeActiveAllCustomPanel(){
        ResetAllButton();
        hairPanel.SetActive(false);
        eyePanel.SetActive(false);
        mouthPanel.SetActive(false);
    }

    public void ResetAllButton(){
        hairButton.SetSelfStyle(true);
        eyeButton.SetSelfStyle(true);
        mouthButton.SetSelfStyle(true);
    }

    public void CreateHair(){
        var hairDatas = Singleton<UserAppearanceModelContainer>.Instance.hairList.Cast<AbstractThumbData>().ToList();
        hairScrollView.Init(hairDatas);
    }


    public void CreateEye(){
        var eyeDatas = Singleton<UserAppearanceModelContainer>.Instance.eyeList.Cast<AbstractThumbData>().ToList();
        eyeScrollView.Init(eyeDatas);
    }

    public void CreateMouth(){
        var mouthDatas = Singleton<UserAppearanceModelContainer>.Instance.mouthList.Cast<AbstractThumbData>().ToList();
        mouthScrollView.Init(mouthDatas);
    }

    /// <summary>
    /// Calls SetStance(true) on the StyleObject of every item in the current type's scroll view
    /// only.
    /// </summary>
    public void DeActiveAllCustomeizePiece()
    {
        scrollViewDictForEach(SetStance);
    }

    /// <summary>
    /// Refreshes the current scroll view's items and both gender buttons.
    /// </summary>
    public void AllGenderStance(){
        scrollViewDictForEach(SetStatus);
        maleButton.SetStance();
        femaleButton.SetStance();
    }

    public void scrollViewDictForEach(Action<Transform> action){
        // Works only on the grid for customizeType. Each child needs a StyleObject, because
        // SetStance and SetStatus call GetComponent on it without a check.
        scrollViewDict[customizeType].uiGrid.GetChildList().ForEach(action);
    }

    static void SetStance(Transform x){
        x.GetComponent<StyleObject>().SetStance(true);
    }

    static void SetStatus(Transform x){
        x.GetComponent<StyleObject>().SetStatus();
    }
}
