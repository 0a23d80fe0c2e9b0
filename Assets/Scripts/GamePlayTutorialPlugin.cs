/*
 * Runs the in-game tutorial. It loads scripted gem boards and move sequences from a JSON resource,
 * then answers each tutorial step key by moving the pointer, tracing a gem path, or triggering a
 * skill, guardian or spin on the game controller. Start parses the data, registers OnSequenceDone
 * with the tutorial manager and caches the skill button and pet grid used for pointer placement.
 * GemSequenceDone steps through the boards by sequenceIndex, puts each on screen and advances the
 * tutorial, while beans holds the board that the pointer and highlight methods read. CreateFather
 * builds a fixed, pre-equipped player.
 */
using UnityEngine;
using System.Collections.Generic;


public class GamePlayTutorialPlugin : MonoBehaviour, ITutorialController {

    public delegate void OnBlackHoleSuccess();
    public OnBlackHoleSuccess onBlackHoleSuccess;

    /// <summary>
    /// The board on screen. GemSequenceDone sets it, and the pointer, path and highlight methods
    /// need it set before they run.
    /// </summary>
    public GameplayTutorialBean beans;
    /// <summary>
    /// Counts the boards loaded so far; it is also the sequenceIndex that GemSequenceDone loads
    /// next.
    /// </summary>
    public int currentSequence = 0;
    public bool isOnStudyProcess = false;

    public UIRoot uiRoot;
    private GameObject skillButton;
    private GameObject petButtonGrid;

    /// <summary>
    /// Boards in file order; they are looked up by sequenceIndex, not by position.
    /// </summary>
    private List<GameplayTutorialBean> gemSequenceList = new List<GameplayTutorialBean>();
    /// <summary>
    /// The current board's cells with the first one removed; GemSequenceDone and ResetGemSequence
    /// refill it.
    /// </summary>
    public  List<GemVector> tmpGemVectorList = new List<GemVector>();

    /// <summary>
    /// Lets GemSequenceDone advance the tutorial just once after the last board.
    /// </summary>
    public bool isGemNotComplete = true;
    public bool isAllowToGuardians = true;

    private void Start () {
        // GameObject.Find returns null when no object named UI Root exists, and GetComponent would
        // then throw.
        uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();

        GenerateSequence();

        Main.TutorialManager.StartSequence(this.OnSequenceDone);
        LoadResource();
    }

    /// <summary>
    /// Both are found by name. PetGrid needs at least two children for the pet pointer steps and
    /// for the retry in OnClickPet.
    /// </summary>
    private void LoadResource() {
        skillButton = GameObject.Find("PlayerTmpIconHP");
        petButtonGrid = GameObject.Find("PetGrid");
    }

    /// <summary>
    /// Equipment and guardians are cloned from the model containers before their levels are
    /// changed.
    /// </summary>
    public Player CreateFather() {
        Player father = new Player();
        father.hair = "Chicboy";
        father.eye = "Bighero";
        father.mouth = "Smallbeard";
        father.gender = Gender.Male;

        father.helm = (EquipmentInventory)(Main.InventoryManager.modelContainer.GetEquipmentByRefID(209).Clone());
        father.helm.level = 3;
        father.suite = (EquipmentInventory)(Main.InventoryManager.modelContainer.GetEquipmentByRefID(210).Clone());
        father.suite.level = 3;
        father.weapon = (EquipmentInventory)(Main.InventoryManager.modelContainer.GetEquipmentByRefID(211).Clone());
        father.weapon.level = 3;
        father.shield = (EquipmentInventory)(Main.InventoryManager.modelContainer.GetEquipmentByRefID(212).Clone());
        father.shield.level = 3;

        TrainingsModelContainer model = Main.TrainningManager.modelContainer;
        father.trainings = new PlayerTrainings();

        List<PlayerTrainingData> listPlayerTraining = new List<PlayerTrainingData>();
        // The bound is inclusive, so training types 0 to 6 give seven entries, each at training
        // level 0.
        for (int i = 0; i <= 6; i++) {
            PlayerTrainingData playerTraining = new PlayerTrainingData(i, model.GetTrainingLevelByTypeAndLevel((TrainingType)i, 0), string.Empty, false);
            listPlayerTraining.Add(playerTraining);
        }

        father.trainings.SetPlayerTrainingData(listPlayerTraining);

        father.level = 50;
        father.baseLevelStatus.dragTime = 10f;
        father.baseLevelStatus.criRate = int.MinValue;

        List<Skill> skillList = new List<Skill>();
        skillList = Main.SkillManager.modelContainer.GetSkillListByType(SkillType.GemCombo);

        Skill selectedGemSkill = Main.SkillManager.modelContainer.GetSkillFromID(5);
        selectedGemSkill.level = 1;

        father.playerSkillModel = new PlayerSkillModel();
        // Ids are rewritten to list positions, so they run from 0 to count - 1 whatever the
        // container assigned.
        for(int i=0; i<skillList.Count; i++) {
            Skill tmpSkill = skillList[i];
            tmpSkill.id = i;
            tmpSkill.level = tmpSkill.maxLevel;
            Debug.Log("CreateFather :: sc name :: " +tmpSkill.name+ " : sc level :: " + tmpSkill.level);
        }

        father.playerSkillModel.SetPlayerSkillList(skillList);
        father.playerSkillModel.SetPlayerSelectedSkill(selectedGemSkill);

        List<Guardians> guardiansList = new List<Guardians>();
        Guardians guardian1 = (Guardians)Main.GuardianManager.modelContainer.GetGuardianByRefID(47).Clone();
        Debug.Log("CreateFather :: guardian1 :: " + guardian1);
        guardian1.level = 1;

        Guardians guardian2 = (Guardians)Main.GuardianManager.modelContainer.GetGuardianByRefID(45).Clone();
        Debug.Log("CreateFather :: guardian2 :: " + guardian2);
        guardian2.level = 3;

        Guardians guardian3 = (Guardians)Main.GuardianManager.modelContainer.GetGuardianByRefID(48).Clone();
        Debug.Log("CreateFather :: guardian3 :: " + guardian3);
        guardian3.level = 1;

        guardiansList.Add(guardian1);
        guardiansList.Add(guardian2);
        guardiansList.Add(guardian3);

        father.guardians = new PlayerGuardians();

        // A single deck at index 0 holds the three guardians in the order added, at levels 1, 3
        // and 1.
        GuardiansDeck deck1 = new GuardiansDeck();
        deck1.deckIndex = 0;
        deck1.guardiansList = guardiansList;

        father.guardians.SetPlayerSelectedGuardianDeck(deck1);

        return father;
    }

    #region ITutorialController implementation
    /// <summary>
    /// Keys that break out of the switch, and unknown keys, reach return true; keys that return
    /// inside the switch give false.
    /// </summary>
    public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType) {
        Debug.Log("OnSequenceDone :: " + key);

        switch (key) {
            case "GamePlay_0":
                this.isOnStudyProcess = true;
                return false;

            case "GamePlay_1":
                this.isAllowToGuardians = false;
                // The guardian flag is cleared for the drag demo. The pet steps GamePlay_14, 21
                // and 33 set it again just before OnClickPet, which clears it once the guardian
                // fires.
                UseDragGemEvent(0.6f);
                break;

            case "GamePlay_2":
                this.isOnStudyProcess = false;
                Main.TutorialManager.isNpcWithPointer = true;
                return false;

            case "GamePlay_3":
                this.isOnStudyProcess = true;

                Main.TutorialManager.ShowPointer();
                // Places the pointer on the enemy-turn display and then deactivates it; GamePlay_5
                // reactivates it with visible set to false before the drag demo.
                Main.TutorialManager.SetPositionOfPointer(MonoInstance<GamePlayController>.Instance.manageUI.enemyTurn.gameObject.transform.position, false, TutorialEventLists.PointerAction.Hold, false, false);
                Main.TutorialManager.Pointer.SetActivePointer(false);
                Main.TutorialManager.isNpcWithPointer = true;
                break;

            case "GamePlay_4":
                break;

            case "GamePlay_5":
                Main.TutorialManager.Pointer.SetActivePointer(true);
                Main.TutorialManager.Pointer.visible = false;
                UseDragGemEvent(0.5f);
                break;

            case "GamePlay_6":
                this.isOnStudyProcess = false;
                return false;

            case "GamePlay_7":
                this.isOnStudyProcess = true;
                break;

            case "GamePlay_8":
                Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(this.skillButton, CameraUtil.Pivot.Center), false, TutorialEventLists.PointerAction.Hold, false, false);
                break;

            case "GamePlay_9":
                OnClickSkill();
                return false;

            case "GamePlay_10":
                UseDragGemEvent(0.5f);
                break;

            case "GamePlay_11":
                this.isOnStudyProcess = false;
                return false;

            case "GamePlay_12":
                this.isOnStudyProcess = true;
                break;
            case "GamePlay_12.5":
                this.isOnStudyProcess = false; // here is just special trigger!!!!
                return false;

            case "GamePlay_13":
                // Targets the first pet slot, which GamePlay_14 presses with index 0; GamePlay_20
                // and GamePlay_32 target the second slot, for index 1.
                Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(this.petButtonGrid.transform.GetChild(0).gameObject, CameraUtil.Pivot.TopLeft), false, TutorialEventLists.PointerAction.Hold, false, false);
                break;

            case "GamePlay_14":
                this.isAllowToGuardians = true;
                OnClickPet(0);
                return false;

            case "GamePlay_15":
                this.isAllowToGuardians = false;
                UseDragGemEvent(0.4f);
                break;

            case "GamePlay_16":
                this.isOnStudyProcess = false;
                return false;
            case "GamePlay_16.5":
                this.isOnStudyProcess = true;
                break;

            case "GamePlay_17":
                this.isOnStudyProcess = false;
                UseDragGemEvent(0.4f);
                break;

            case "GamePlay_18":
                return false;

            case "GamePlay_19":
                this.isOnStudyProcess = true;
                break;

            case "GamePlay_20":
                Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(this.petButtonGrid.transform.GetChild(1).gameObject, CameraUtil.Pivot.TopLeft), false, TutorialEventLists.PointerAction.Hold, false, false);
                break;

            case "GamePlay_21":
                this.isAllowToGuardians = true;
                OnClickPet(1);
                break;

            case "GamePlay_22":
                return false;

            case "GamePlay_23":
                UseDragGemEvent(0.3f);
                break;

            case "GamePlay_24":
                this.isOnStudyProcess = false;
                return false;

            case "GamePlay_25":
                this.isOnStudyProcess = true;
                return false;

            case "GamePlay_26":
                break;

            case "GamePlay_27":
                // Points at the controller's gembleManage spin object; GamePlay_28 then calls
                // GoSpin.
                Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(MonoInstance<GamePlayController>.Instance.gembleManage.spin, CameraUtil.Pivot.Center), false, TutorialEventLists.PointerAction.Hold, false, false);
                break;

            case "GamePlay_28":
                OnClickGemble();
                return false;

            case "GamePlay_29":
                break;

            case "GamePlay_29.1":
                UseDragGemEvent(0.3f);
                break;

            case "GamePlay_30":
                this.isOnStudyProcess = false;
                return false;

            case "GamePlay_31":
                break;

            case "GamePlay_31.5":
                return false;

            case "GamePlay_32":
                this.isOnStudyProcess = true;
                Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(this.petButtonGrid.transform.GetChild(1).gameObject, CameraUtil.Pivot.TopLeft), false, TutorialEventLists.PointerAction.Hold, false, false);
                break;

            case "GamePlay_33":
                this.isAllowToGuardians = true;
                OnClickPet(1);
                return false;

            case "GamePlay_34":
                break;

            case "GamePlay_35":
                break;

            case "GamePlay_36":
                this.isOnStudyProcess = false;
                return false;

            case "GamePlay_37":
                MonoInstance<GamePlayController>.Instance.QuitFromTutorial();
                return false;

            default: break;
        }

        return true;
    }

    /// <summary>
    /// Draws the current board's gem line, then sends the pointer through the screen positions of
    /// its cells in order, passing time on to SetMovePositionOfPointer.
    /// </summary>
    private void UseDragGemEvent(float time) {
        Debug.Log("UseDragGemEvent :: " + GetGemListVector3List().Count);

        FocusGemLine();
        Main.TutorialManager.SetMovePositionOfPointer(GetGemListVector3List(), TutorialEventLists.PointerAction.Hold, UITweener.Method.Linear, time, false, false, false);
        Main.TutorialManager.SetActivePointerBackground(false);
    }

    /// <summary>
    /// Fires only when the controller reports the skill ready; otherwise nothing happens, and
    /// unlike OnClickPet no retry is set up.
    /// </summary>
    public void OnClickSkill() {
        if (MonoInstance<GamePlayController>.Instance.ReadyToSkill()) {
            MonoInstance<GamePlayController>.Instance.playerCharacterObj.PlayerUseSkill();
        }
    }

    /// <summary>
    /// If guardians are ready, presses the slot and drops any pending retry. If not, moves the
    /// pointer to the second slot and subscribes ReClickPet to pointer clicks. Removing the handler
    /// before adding it keeps a single subscription however often this runs, since removing a
    /// handler that is not there does nothing.
    /// </summary>
    public void OnClickPet(int index) {
        Debug.Log("GamePlayController.Instance.ReadyToGuardiansSkill() :: " + MonoInstance<GamePlayController>.Instance.ReadyToGuardiansSkill());
        if (MonoInstance<GamePlayController>.Instance.ReadyToGuardiansSkill()) {
            MonoInstance<GamePlayController>.Instance.manageGuardian.ClickFromTutorial(index);
            this.isAllowToGuardians = false;
            Main.TutorialManager.OnClickPointer -= ReClickPet;
        }
        else {
            Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(this.petButtonGrid.transform.GetChild(1).gameObject, CameraUtil.Pivot.TopLeft), false, TutorialEventLists.PointerAction.Hold, false, false);
            Main.TutorialManager.OnClickPointer -= ReClickPet;
            Main.TutorialManager.OnClickPointer += ReClickPet;
        }
    }

    /// <summary>
    /// Always retries slot 1, whatever index failed first; it fires on every pointer click until
    /// OnClickPet succeeds and unsubscribes it.
    /// </summary>
    public void ReClickPet() {
        OnClickPet(1);
    }

    public void OnClickGemble() {
        MonoInstance<GamePlayController>.Instance.gembleManage.GoSpin();
    }

    /// <summary>
    /// Converts each sequence cell, in order, from its gem's world position to an NGUI point
    /// through Camera.main. The controller's arrayGem must hold a gem at every listed cell.
    /// </summary>
    public List<Vector3> GetGemListVector3List() {
        List<Vector3> result = new List<Vector3>();
        foreach(GemVector vec in beans.sequnceList) {
            GemObject gem = MonoInstance<GamePlayController>.Instance.arrayGem[vec.row, vec.column];
            Vector3 worldPos = gem.transform.position;
            Vector3 nguiPos = MonoInstance<CameraUtil>.Instance.ConvertWorldPointToNguiPoint(worldPos, Camera.main);
            result.Add(nguiPos);
        }

        return result;
    }

    /// <summary>
    /// Returns null for an index past the end; a negative index still throws from the list indexer.
    /// </summary>
    public GemVector GetGemVectorSequnceFromIndex(int index) {
        if(index < beans.sequnceList.Count) {
            return beans.sequnceList[index];
        }

        return null;
    }

    /// <summary>
    /// Puts the current board back on screen and refills tmpGemVectorList; an empty sequence makes
    /// RemoveAt(0) throw.
    /// </summary>
    public void ResetGemSequence() {
        MonoInstance<GamePlayController>.Instance.ChangeAllGemToArray(this.beans.arrayGem);
        tmpGemVectorList = new List<GemVector>(this.beans.sequnceList);
        tmpGemVectorList.RemoveAt(0);
    }

    /// <summary>
    /// Advances on every load except the first, and once more on the first call after the last
    /// board. Example with three boards: calls 1 to 3 load boards 0, 1 and 2 and advance on calls 2
    /// and 3; call 4 advances and clears isGemNotComplete; later calls do nothing.
    /// </summary>
    public void GemSequenceDone() {
        if (currentSequence < gemSequenceList.Count) {
            // Find gives null when no board has this index, and the next line would then throw, so
            // the JSON indices must cover 0 to count - 1.
            this.beans = GetGameplayTutorialBean(currentSequence);
            MonoInstance<GamePlayController>.Instance.ChangeAllGemToArray(this.beans.arrayGem);
            tmpGemVectorList = new List<GemVector>(this.beans.sequnceList);
            tmpGemVectorList.RemoveAt(0);

            if (currentSequence > 0) {
                Main.TutorialManager.NextSequence();
            }

            currentSequence++;
        }
        else if(isGemNotComplete) {
            isGemNotComplete = false;
            Main.TutorialManager.NextSequence();
        }
    }
    #endregion

    private void GenerateSequence() {
        // The as cast yields null if the resource is missing or is not a TextAsset, and
        // jsonData.text would then throw.
        TextAsset jsonData = Resources.Load("Data/GemTutorialSequence") as TextAsset;
        JSONObject jsonPacket = new JSONObject(jsonData.text, -2, false, false);
        DataParser(jsonPacket);
    }

    /// <summary>
    /// Builds one bean for each entry of the result list. Any exception ends parsing silently and
    /// keeps the boards already added.
    /// </summary>
    private void DataParser(JSONObject jsonText) {
        try {
            JSONObject dataObj = API_Helper.GetResult(jsonText);

            List<JSONObject> listSequence = dataObj.list;
            if (listSequence.IsNotNull()) {
                foreach (JSONObject sequenceObj in listSequence) {
                    int sequenceIndex = sequenceObj["index"].GetAsInteger();

                    List<GemVector> sequnceList = new List<GemVector>();
                    List<JSONObject> listSequnceObj = sequenceObj["sequence"].list;
                    if (listSequnceObj.IsNotNull()) {
                        foreach (JSONObject sequnceObj in listSequnceObj) {
                            int row = sequnceObj["row"].GetAsInteger();
                            int column = sequnceObj["column"].GetAsInteger();

                            GemVector gemVector = new GemVector(row, column);
                            sequnceList.Add(gemVector);
                        }
                    }

                    int[,] arrayGem = new int[12, 6];
                    List<JSONObject> listArrayObj = sequenceObj["array"].list;
                    if (listArrayObj.IsNotNull()) {
                        // JSON rows fill the grid from row 11 downward, so the file's first row
                        // becomes the array's last. A 13th row or 7th column goes out of range,
                        // and the catch turns that into an early stop.
                        int row = 11;
                        foreach (JSONObject rowObj in listArrayObj) {
                            List<JSONObject> listCol = rowObj.list;
                            int column = 0;
                            if (listCol.IsNotNull()) {
                                foreach (JSONObject colObj in listCol) {
                                    int gemType = colObj.i;
                                    // Cells with no JSON value keep the default 0.
                                    arrayGem[row, column] = gemType;
                                    column++;
                                }
                            }

                            row--;
                        }
                    }

                    GameplayTutorialBean bean = new GameplayTutorialBean(sequenceIndex, arrayGem, sequnceList);
                    gemSequenceList.Add(bean);
                }
            }
        }
        catch {
        }
    }

    /// <summary>
    /// Returns the first board whose sequenceIndex matches, or null.
    /// </summary>
    private GameplayTutorialBean GetGameplayTutorialBean(int sequnce) {
        return this.gemSequenceList.Find((GameplayTutorialBean gt) => {
            return (gt.sequenceIndex == sequnce);
        });
    }

    public void FocusGemLine() {
        MonoInstance<GamePlayController>.Instance.DrawPathGemPad(this.beans.sequnceList);
    }

    /// <summary>
    /// Dims every non-null gem on the 12-by-6 board to dark grey, then restores white on the
    /// current sequence's cells.
    /// </summary>
    public void FocusGemInGemPad() {
        for(int r=0; r<12; r++) {
            for(int c=0; c<6; c++) {
                GemObject gem = MonoInstance<GamePlayController>.Instance.arrayGem[r, c];
                if (gem.IsNotNull()) {
                    gem.spriteRenderer.color = new Color(0.2f, 0.2f, 0.2f, 1f);

                    foreach (GemVector pos in this.beans.sequnceList) {
                        if (gem.row == pos.row && gem.column == pos.column) {
                            gem.spriteRenderer.color = Color.white;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes FocusGemInGemPad by turning every gem back to white.
    /// </summary>
    public void UnFocusGemInGemPad() {
        for (int r = 0; r < 12; r++) {
            for (int c = 0; c < 6; c++) {
                GemObject gem = MonoInstance<GamePlayController>.Instance.arrayGem[r, c];
                gem.spriteRenderer.color = Color.white;
            }
        }
    }
}

#region Obj
/// <summary>
/// One tutorial board: its sequenceIndex, a 12-by-6 grid of gem values indexed [row, column], and
/// the ordered cells the pointer traces.
/// </summary>
public class GameplayTutorialBean {
    public int sequenceIndex;
    public int[,] arrayGem = new int[12, 6];
    public List<GemVector> sequnceList = new List<GemVector>();

    /// <summary>
    /// The grid and the list are stored by reference, so later changes to them show through the
    /// bean.
    /// </summary>
    public GameplayTutorialBean(int sequenceIndex, int[,] arrayGem, List<GemVector> sequnceList) {
        this.sequenceIndex = sequenceIndex;
        this.arrayGem = arrayGem;
        this.sequnceList = sequnceList;
    }
}
#endregion
