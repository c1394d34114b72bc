/*
 * Drives a vending machine game: it switches menu panels and the camera anchor, turns mouse clicks
 * into coin spawns, purchases, item reviews and claw grabs, and keeps the cash total shown on the
 * machine. Start opens the main menu paused. StartGame, NextLevel and ReplayLevel set up play,
 * with ShowLevel choosing which rows are highlighted, while the GameOver and LevelFinished
 * coroutines pause the game and show the result panels. The PauseGame flag is the state shared by
 * all of this: Update ignores gameplay input while it is set. CloseAllMenus_UI runs before each
 * panel change so that only the chosen main panel stays on. Skins and the camera mode unlock are
 * read from PlayerPrefs, and a locked one asks for a reward video instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// MenuView is used only for the main menu; SwitchCameraModeNow cycles through the other three.
    /// </summary>
    public enum CameraMode { FrontView, TopView, SideView, MenuView }

    /// <summary>
    /// Starts in MenuView to match the camera that Start sets up.
    /// </summary>
    public CameraMode CurrentCameraMode = CameraMode.MenuView;
    public bool EndlessMode = false;
    /// <summary>
    /// While true, Update handles only Escape and the L and K camera keys, and both timers stop.
    /// </summary>
    public bool PauseGame;

    public Socials S;

    public Transform Cam_Front;
    public Transform Cam_Top;
    public Transform Cam_Side;

    public Transform MenuView;

    public GameObject UI_LevelFinished;
    public GameObject UI_LevelFailed;
    public GameObject UI_PauseMenu;
    public GameObject UI_MainMenu;
    public GameObject UI_InGame;
    public GameObject UI_Tutorial;
    public GameObject UI_RotatingBG;
    public GameObject UI_LevelSelection;
    public GameObject UI_SkinsMenu;

    public GameObject UI_Tut_1;
    public GameObject UI_Tut_2;
    public GameObject UI_Tut_3;
    public GameObject UI_Tut_4;
    public GameObject UI_Tut_5;


    public GameObject NewSkinsTextObject;

    public int ItemsBought;
    /// <summary>
    /// The total is in cents; change it through AddMoney so the machine's text stays in step.
    /// </summary>
    public int MoneyInVendingMachine;
    /// <summary>
    /// The step index that NextTutorial checks before moving to the next panel; StartTutorial sets
    /// it to 0.
    /// </summary>
    public int tutorialint;
    /// <summary>
    /// Zero-based index into Levels; a level button sets it to its own number minus one.
    /// </summary>
    public int CurrentLevel;

    [HideInInspector]
    public VendingItem LastReviewedItem;

    private float GameTimer = 0;

    /// <summary>
    /// 0 means the tutorial timer is not running.
    /// </summary>
    private float TutorialTimer = 0;

    int CoinInPool = 0;
    int CanInPool = 0;
    public ParticleSystem CoinRemover;

    int ActiveCans = 0;
    /// <summary>
    /// SpawnCan activates nothing once ActiveCans reaches this cap.
    /// </summary>
    int MaxActiveCans = 10;

    public Transform ItemReviewPos;
    public Transform CoinSpawnPos;

    /// <summary>
    /// ClearItems destroys every non-null entry here and then empties the list.
    /// </summary>
    public List<GameObject> DroppedItems = new List<GameObject>();

    /// <summary>
    /// Price of the last row that ShowLevel highlighted; the first tutorial step waits until this
    /// much money is in the machine.
    /// </summary>
    int TutorialObjectprice;

    /// <summary>
    /// Index into VendingMachineMaterials, and also the skin number used in the
    /// VendingMachineSkin_N_Unlocked keys.
    /// </summary>
    public int SelectedMaterial = 1;

    /// <summary>
    /// Number of rows to highlight for each level; its length also caps CurrentLevel in NextLevel.
    /// </summary>
    public int[] Levels;

    public MeshRenderer VendingMachineRenderer;
    public TextMesh MoneyInVendingMachineTxt;

    public Text NextContinueLevelButton;

    /// <summary>
    /// Reused coin objects, one array per coin kind; SpawnCoin takes 1, 2 and 3 for the 1d, 10c and
    /// 50c arrays.
    /// </summary>
    public GameObject[] Pool_Coins_1d;
    public GameObject[] Pool_Coins_10c;
    public GameObject[] Pool_Coins_50c;

    public VendingRow[] VendingRows;

    public Material[] VendingMachineMaterials;

    /// <summary>
    /// Only the row raycast uses this mask; its hits are matched against each row's PriceTxt.
    /// </summary>
    public LayerMask RowMask;

    public LayerMask ItemMask;

    public SoundManager SM;

    void Start() {

        CloseAllMenus_UI();
        UI_MainMenu.SetActive(true);

        PauseGame = true;

        // Skin 0 is unlocked on every start, so a first run, where GetInt returns 0 for the
        // missing SelectedMaterial key, selects a usable skin.
        PlayerPrefs.SetInt("VendingMachineSkin_0_Unlocked", 1);

        SelectedMaterial = PlayerPrefs.GetInt("SelectedMaterial");
        Debug.Log("SelectedMaterial: " + SelectedMaterial);
        SelectOrUnlockVendingMachineSkin(SelectedMaterial);
        MoneyInVendingMachineTxt.text = CentsToString(MoneyInVendingMachine);

        // Items are placed in every row once here, before any level picks its rows.
        FillAllRows();

        SwitchCameraMode(CameraMode.MenuView);
    }

    void Update() {

        // These camera keys are checked before the pause return, so they also work from menus.
        if (Input.GetKeyDown(KeyCode.L)) {
            SwitchCameraMode(CameraMode.FrontView);
        }
        if (Input.GetKeyDown(KeyCode.K)) {
            SwitchCameraMode(CameraMode.TopView);
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape toggles the pause only during play, never over a result, level selection,
            // main or skins panel.
            if (!UI_LevelFinished.activeSelf && !UI_LevelFailed.activeSelf && !UI_LevelSelection.activeSelf && !UI_MainMenu.active && !UI_SkinsMenu.activeSelf) {
                SM.ClickSound();
                PauseTheGame();
            }
        }

        if (PauseGame) {
            return;
        }

        // Keypad keys spawn coins just as clicks on the coin buttons do.
        if (Input.GetKeyDown(KeyCode.Keypad1)) {
            SpawnCoin(1);
        }
        if (Input.GetKeyDown(KeyCode.Keypad2)) {
            SpawnCoin(2);
        }
        if (Input.GetKeyDown(KeyCode.Keypad3)) {
            SpawnCoin(3);
        }

        if (Input.GetMouseButtonDown(0)) {
            bool ObjectPressed = false;

            Ray Ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit Hit;

            // A single hit against ItemMask goes through every tag check below, and any match
            // marks the click as handled.
            if (Physics.Raycast(Ray, out Hit, 500, ItemMask)) {

                if (Hit.transform.CompareTag("Item")) {
                    ObjectPressed = true;
                    // An open item is counted in PlayerPrefs under its ItemNr, then removed, and
                    // the CoinHandler is restarted.
                    if (Hit.transform.GetComponent<VendingItem>().IsOpen) {
                        PlayerPrefsManager.AddPlayerpref(Hit.transform.gameObject.GetComponent<VendingItem>().ItemNr, 1);
                        Debug.Log(PlayerPrefsManager.GetPlayerpref(Hit.transform.gameObject.GetComponent<VendingItem>().ItemNr) + " SSSSSSSSSSSSSSSSSSSSSSSSSSS");

                        Hit.transform.GetComponent<VendingItem>().RemoveItem();


                        FindObjectOfType<CoinHandler>().Restart();
                    }
                    else if (Hit.transform.GetComponent<VendingItem>().GoToItemReview) {
                        Hit.transform.GetComponent<Egg>().OpenEgg();
                    }
                    else if (Hit.transform.GetComponent<VendingItem>().Bought) {

                        if (LastReviewedItem != null) {
                            LastReviewedItem.RemoveItem();
                        }

                        Hit.transform.GetComponent<VendingItem>().ReviewItem();
                        LastReviewedItem = Hit.transform.GetComponent<VendingItem>();
                    }
                }

                // Adding the negative of the total brings the machine's money back to exactly 0.
                if (Hit.transform.CompareTag("ClearCash")) {
                    SM.ClearCashSound();
                    Hit.transform.GetComponent<ClearCash>().Pressed();
                    AddMoney(-MoneyInVendingMachine);
                    ObjectPressed = true;
                }

                if (Hit.transform.CompareTag("NumberButton")) {
                    SM.ClickSound();
                    Hit.transform.GetComponent<ClearCash>().Pressed();
                    ObjectPressed = true;
                }

                // Tags map to pool indices as 1d to 1, 10c to 2 and 50c to 3.
                if (Hit.transform.CompareTag("Coin_1d")) {
                    SM.ClickSound();
                    SpawnCoin(1);
                    ObjectPressed = true;
                }
                if (Hit.transform.CompareTag("Coin_50c")) {
                    SM.ClickSound();
                    SpawnCoin(3);
                    ObjectPressed = true;
                }
                if (Hit.transform.CompareTag("Coin_10c")) {
                    SM.ClickSound();
                    SpawnCoin(2);
                    ObjectPressed = true;
                }
            }

            // A click on a row's price tag buys from that row; BuyItem checks the money and CanBuy.
            if (Physics.Raycast(Ray, out Hit, 500, RowMask)) {
                // The row is matched by transform identity, so only the collider of a row's
                // PriceTxt itself buys.
                foreach (VendingRow Row in VendingRows) {
                    if (Row.PriceTxt.transform == Hit.transform) {
                        Row.BuyItem();
                        ObjectPressed = true;
                    }
                }
            }

            // A handled click never also reaches the claw grab below.
            if (ObjectPressed) { return; }

            // This raycast has no mask and a longer range, so any collider can block the hook
            // connector.
            if (Physics.Raycast(Ray, out Hit, 5000)) {
                Debug.Log(Hit.transform.gameObject.name);
                if (Hit.transform.gameObject.name == "Hook_Connector" && CurrentCameraMode == CameraMode.FrontView) {

                        GetComponent<ClawController>().Grab();
                }
            }
        }

        // Counts only unpaused frames, since paused frames return above.
        GameTimer += Time.deltaTime;

        // TutorialTimer is set to 1 by StartTutorial and runs with the frames from there; the
        // tutorial is closed once it passes 12, 11 s later, and the timer goes back to 0.
        if (TutorialTimer >= 1) {
            TutorialTimer += Time.deltaTime;

            if (TutorialTimer > 12) {
                TutorialTimer = 0;
                UI_Tutorial.SetActive(false);
            }
        }
    }

    /// <summary>
    /// When the mode is unlocked it cycles Front to Top to Side and back to Front; MenuView is left
    /// as it is. When locked, it stores reward type 2 and shows a reward video instead.
    /// </summary>
    public void SwitchCameraModeNow() {

        if (PlayerPrefs.GetInt("CameraModeUnlocked") == 1) {
            if (CurrentCameraMode == CameraMode.FrontView) {
                SwitchCameraMode(CameraMode.TopView);
            }
            else if (CurrentCameraMode == CameraMode.TopView) {
                SwitchCameraMode(CameraMode.SideView);
            }
            else if (CurrentCameraMode == CameraMode.SideView) {
                SwitchCameraMode(CameraMode.FrontView);
            }
            FindObjectOfType<CamModeUnlockedtext>().transform.GetComponent<Text>().text = "Unlocked";

        }
        else {
            PlayerPrefs.SetInt("RewardVideoReward", 2);
            VideoAdHandler.instance.ShowAdvertisement();
        }
    }


    /// <summary>
    /// Sets CurrentCameraMode, then snaps the main camera to the matching anchor's position and
    /// angles and parents it there. Setting the parent keeps the world pose, so from then on the
    /// camera follows the anchor.
    /// </summary>
    public void SwitchCameraMode(CameraMode CM) {

        if (CM == CameraMode.FrontView) {
            CurrentCameraMode = CameraMode.FrontView;
        }
        if (CM == CameraMode.TopView) {
            CurrentCameraMode = CameraMode.TopView;
        }
        if (CM == CameraMode.SideView) {
            CurrentCameraMode = CameraMode.SideView;
        }
        if (CM == CameraMode.MenuView) {
            CurrentCameraMode = CameraMode.MenuView;
        }

        if (CurrentCameraMode == CameraMode.FrontView) {
            Camera.main.transform.position = Cam_Front.position;
            Camera.main.transform.eulerAngles = Cam_Front.eulerAngles;
            Camera.main.transform.parent = Cam_Front;


        }
        if (CurrentCameraMode == CameraMode.MenuView) {
            Camera.main.transform.position = MenuView.position;
            Camera.main.transform.eulerAngles = MenuView.eulerAngles;
            Camera.main.transform.parent = MenuView;

        }
        if (CurrentCameraMode == CameraMode.TopView) {
            Camera.main.transform.position = Cam_Top.position;
            Camera.main.transform.eulerAngles = Cam_Top.eulerAngles;
            Camera.main.transform.parent = Cam_Top;


        }
        if (CurrentCameraMode == CameraMode.SideView) {
            Camera.main.transform.position = Cam_Side.position;
            Camera.main.transform.eulerAngles = Cam_Side.eulerAngles;
            Camera.main.transform.parent = Cam_Side;

        }
    }

    /// <summary>
    /// Each step moves on only when its panel is active and tutorialint holds the step's value.
    /// Example: panel 1 active with tutorialint 0 and TutorialObjectprice 150 stays put at 120
    /// cents and moves to panel 2 at 150.
    /// </summary>
    public void NextTutorial() {
        if (UI_Tut_1.activeSelf && tutorialint == 0) {
            if (MoneyInVendingMachine >= TutorialObjectprice) {
                UI_Tut_1.SetActive(false);
                UI_Tut_2.SetActive(true);
            }
        }
        else if (UI_Tut_2.activeSelf && tutorialint == 1) {
            UI_Tut_2.SetActive(false);
            UI_Tut_3.SetActive(true);
        }
        else if (UI_Tut_3.activeSelf && tutorialint == 2) {
            UI_Tut_3.SetActive(false);
            UI_Tut_4.SetActive(true);
        }
        else if (UI_Tut_4.activeSelf && tutorialint == 3) {
            UI_Tut_4.SetActive(false);
            UI_Tut_5.SetActive(true);
        }
        else if (UI_Tut_5.activeSelf && tutorialint == 4) {
            UI_Tut_5.SetActive(false);
            UI_Tutorial.SetActive(false);
        }
        else if (UI_Tut_2.activeSelf && tutorialint == 7) {
            UI_Tut_2.SetActive(false);
        }
        else if (tutorialint == 8) {
            Debug.Log("sss");
            UI_Tut_2.SetActive(false);
            UI_Tut_3.SetActive(true);
        }
    }

    /// <summary>
    /// UI_Tutorial and its step panels are not touched here, so the tutorial can stay on across
    /// panel changes.
    /// </summary>
    public void CloseAllMenus_UI()
    {
        UI_LevelFinished.SetActive(false);
        UI_LevelFailed.SetActive(false);
        UI_PauseMenu.SetActive(false);
        UI_MainMenu.SetActive(false);
        UI_InGame.SetActive(false);
        UI_LevelSelection.SetActive(false);
        UI_SkinsMenu.SetActive(false);
    }

    public void ResetlevelArrows()
    {
        for (int i = 0; i < VendingRows.Length; i++)
        {
            VendingRows[i].Arrow.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the arrows and the money first, and in endless mode does nothing more. Otherwise it
    /// draws Levels[CurrentLevel] distinct rows at random by removing each pick from a copy of
    /// VendingRows, then marks each picked row with its arrow and as a level item. Example: with 8
    /// rows and a value of 3, three different rows are picked.
    /// </summary>
    public void ShowLevel()
    {
        ResetlevelArrows();

        // AddMoney(0) only refreshes the text after the total is set directly.
        MoneyInVendingMachine = 0;
        AddMoney(0);

        if (EndlessMode) {
            return;
            }

        // Must not exceed VendingRows.Length, or the draw runs out of rows and indexes an empty
        // list.
        int RowsToShow = Levels[CurrentLevel];

      
        List<VendingRow> RandomRows = VendingRows.ToList();

        List<VendingRow> ShowRows = new List<VendingRow>();

        for (int i = 0; i < RowsToShow; i++) {
            int Randomint = Random.Range(0, RandomRows.Count);

            ShowRows.Add(RandomRows[Randomint]);
            RandomRows.RemoveAt(Randomint);
        }

        for (int i = 0; i < ShowRows.Count; i++) {
            ShowRows[i].Arrow.SetActive(true);
            ShowRows[i].IsLevelItem = true;
            // Overwritten for each row, so the tutorial price ends as the last picked row's price,
            // and it stays unchanged when no rows are picked.
            TutorialObjectprice = ShowRows[i].Price;
        }
    }

    void ResetGameObjects() {
        ItemsBought = 0;

    }

    public void FillAllRows()
    {
        for (int i = 0; i < VendingRows.Length; i++)
        {
            VendingRows[i].PlaceItems();
        }
    }

    public void NextLevel() {
        PauseGame = false;
        ResetGameObjects();

        CloseAllMenus_UI();
        UI_InGame.SetActive(true);
        // Endless mode keeps the level index; level mode moves on one level, and stays on the last.
        if (!EndlessMode && CurrentLevel < Levels.Length - 1) {
            CurrentLevel += 1;
        }
        ShowLevel();

        if (AdsHandler.Instance != null) { AdsHandler.Instance.ShowBanner(); }
    }

    /// <summary>
    /// Turns on the first inactive coin of the chosen pool and moves it to CoinSpawnPos. When every
    /// coin in the pool is active, or the index is not 1 to 3, nothing happens.
    /// </summary>
    void SpawnCoin(int index) {
        if (index == 1) {
            for (int i = 0; i < Pool_Coins_1d.Length; i++) {
                if (!Pool_Coins_1d[i].activeSelf) {
                    Pool_Coins_1d[i].SetActive(true);
                    Pool_Coins_1d[i].transform.position = CoinSpawnPos.position;
                    break;
                }
            }
        }
        if (index == 2) {
            for (int i = 0; i < Pool_Coins_10c.Length; i++) {
                if (!Pool_Coins_10c[i].activeSelf) {
                    Pool_Coins_10c[i].SetActive(true);
                    Pool_Coins_10c[i].transform.position = CoinSpawnPos.position;
                    break;
                }
            }
        }
        if (index == 3) {

            for (int i = 0; i < Pool_Coins_50c.Length; i++) {
                if (!Pool_Coins_50c[i].activeSelf) {
                    Pool_Coins_50c[i].SetActive(true);
                    Pool_Coins_50c[i].transform.position = CoinSpawnPos.position;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Only counts a can once both the cap and the pool check pass, so ActiveCans rises only when a
    /// can really activates.
    /// </summary>
    void SpawnCan(Vector3 Pos, Vector3 Rot, int ID) {

        if (!(ActiveCans < MaxActiveCans)) {
            return;
        }

        if (!CheckPoolHasInactiveItem(ID)) {
     
            return;
        }

        ActiveCans += 1;

        GameObject[] goArray = GetCanPool(ID);

        for (int i = 0; i < goArray.Length; i++)
        {
            if (goArray[i].activeSelf == false)
            {
                goArray[i].SetActive(true);
                break;
            }
        }

       
    }

    /// <summary>
    /// Reads the public field named Pool_Can_ followed by ID through reflection and casts its value
    /// to a GameObject array.
    /// </summary>
    GameObject[] GetCanPool(int ID)
    {
        return (GameObject[])this.GetType().GetField("Pool_Can_" + ID).GetValue(this);
    }

    bool CheckPoolHasInactiveItem(int ID)
    {

        bool HasInactiveItem = false;

        GameObject[] goArray = GetCanPool(ID);

        for (int i = 0; i < goArray.Length; i++)
        {
            if (goArray[i].activeSelf == false)
            {
                HasInactiveItem = true;
                break;
            }
        }

        return HasInactiveItem;
    }

    public void BackToMainMenu() {
        PauseGame = true;
        CloseAllMenus_UI();
        UI_MainMenu.SetActive(true);
        ResetGameObjects();

        if (AdsHandler.Instance != null) { AdsHandler.Instance.HideBanner(); }
    }

    /// <summary>
    /// Does nothing while a result panel is shown, so Escape or ClearItems cannot hide it.
    /// Otherwise it flips PauseGame and shows either the pause menu, hiding the banner, or the
    /// in-game panel, showing it.
    /// </summary>
    public void PauseTheGame() {
        if (UI_LevelFailed.activeSelf || UI_LevelFinished.activeSelf) {
            return;
        }

        PauseGame = !PauseGame;
        
        CloseAllMenus_UI();

        if (PauseGame) {
            UI_PauseMenu.SetActive(true);

            if (AdsHandler.Instance != null) { AdsHandler.Instance.HideBanner(); }
        }
        if (!PauseGame) {
            UI_InGame.SetActive(true);

            if (AdsHandler.Instance != null) { AdsHandler.Instance.ShowBanner(); }
        }
            
    }

    public void ShowLevelSelection() {
        CloseAllMenus_UI();
        UI_LevelSelection.SetActive(true);
    }

    public void ShowSkinsMenu() {

        if (AdsHandler.Instance != null) { AdsHandler.Instance.HideBanner(); }

        PauseGame = true;
        CloseAllMenus_UI();
        UI_SkinsMenu.SetActive(true);
    }

    public void CloseSkinsMenu() {
        PauseGame = false;
        CloseAllMenus_UI();
        UI_InGame.SetActive(true);

        if (AdsHandler.Instance != null) { AdsHandler.Instance.ShowBanner(); }
    }

    /// <summary>
    /// StartgameIE runs as a coroutine so that it can wait for the fade before changing the level.
    /// </summary>
    public void StartGame(bool EndlessModeSelected = false) {

        StartCoroutine(StartgameIE(EndlessModeSelected));
    }

    public IEnumerator StartgameIE(bool EndlessModeSelected = false)
    {
        EndlessMode = EndlessModeSelected;
        PauseGame = true;
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        // Polls once per frame until the fader reports the screen covered; level setup then
        // happens out of sight.
        while (!Sf.FadingInDone) {
            yield return null;
        }

        if (AdsHandler.Instance != null) { AdsHandler.Instance.ShowBanner(); }

        // Endless mode always restarts from index 0; level mode keeps the index that a level
        // button set.
        if (EndlessMode)
        {
            CurrentLevel = 0;
        }

        ShowLevel();

        CloseAllMenus_UI();
        UI_InGame.SetActive(true);

        GetComponent<ClawController>().ControlsMenu.SetActive(true);

        Sf.StartFadeOut();
    }

    /// <summary>
    /// Runs only for level indices 0 to 2, or in endless mode. It starts the auto-close timer at 1
    /// and resets the panels to step 1; panels 4 and 5 are not reset here.
    /// </summary>
    public void StartTutorial() {
       
            if (CurrentLevel <= 2 || EndlessMode) {
            UI_Tutorial.SetActive(true);
            TutorialTimer = 1;
            tutorialint = 0;

            UI_Tut_1.SetActive(true);
                UI_Tut_2.SetActive(false);
                UI_Tut_3.SetActive(false);
            }
        
    }

    public void ReplayLevel() {
        StartCoroutine(ReplayIE());
    }

    /// <summary>
    /// Unlike StartgameIE, it does not call ShowLevel, so the current highlighted rows and money
    /// are kept. Play resumes 0.1 s after the fader's advertisement call.
    /// </summary>
    public IEnumerator ReplayIE()
    {
        PauseGame = true;
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (!Sf.FadingInDone) {
            yield return null;
        }

        if (AdsHandler.Instance != null) { AdsHandler.Instance.ShowBanner(); }

        Sf.ShowAdvertisement();
        yield return new WaitForSeconds(0.1f);

        PauseGame = false;
        ResetGameObjects();
        CloseAllMenus_UI();
        UI_InGame.SetActive(true);
        Sf.StartFadeOut();
   }

    /// <summary>
    /// Callers must run this through StartCoroutine; calling it directly only builds the iterator.
    /// It pauses, waits for the fade, hides the banner, and shows the failed panel.
    /// </summary>
    public IEnumerator GameOver()
    {
        SM.GameOverSound();
        PauseGame = true;
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (!Sf.FadingInDone) {
            yield return null;
        }

        if (AdsHandler.Instance != null) { AdsHandler.Instance.HideBanner(); }

        Sf.ShowAdvertisement();
        yield return new WaitForSeconds(0.1f);
         CloseAllMenus_UI();
        UI_LevelFailed.SetActive(true);
        Sf.StartFadeOut();
    }
    public IEnumerator LevelFinished()
    {
        SM.FinishSound();
        PauseGame = true;

        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();

        while (!Sf.FadingInDone) {
            yield return null;
        }

        if (AdsHandler.Instance != null) { AdsHandler.Instance.HideBanner(); }

        // Finishing level index 3 loads the interstitial instead of the fader's advertisement, and
        // it skips the rate counter.
        if (CurrentLevel == 3) {
            FindObjectOfType<vg_interstitial>().StartCoroutine(FindObjectOfType<vg_interstitial>().loadbanner(0));
        }
        else {
            Sf.ShowAdvertisement();
            // Every third counted finish asks for a rating: the counter goes 1, 2, 3, calls
            // RateGame, and returns to 0.
            PlayerPrefs.SetInt("ShowRateMe", PlayerPrefs.GetInt("ShowRateMe") + 1);

            if (PlayerPrefs.GetInt("ShowRateMe") >= 3) {
                PlayerPrefs.SetInt("ShowRateMe", 0);
                S.RateGame();
            }
            
        }

        yield return new WaitForSeconds(0.1f);
        CloseAllMenus_UI();
        UI_LevelFinished.SetActive(true);


        // The same button reads Continue in endless mode and Next Level otherwise.
        if (EndlessMode) {
            NextContinueLevelButton.text = "Continue";
        }
        else {
            NextContinueLevelButton.text = "Next Level";
        }

        Sf.StartFadeOut();
    }

    /// <summary>
    /// Accepts negative amounts; ClearCash uses them to empty the machine.
    /// </summary>
    public void AddMoney(int Cents)
    {
        MoneyInVendingMachine += Cents;
        MoneyInVendingMachineTxt.text = CentsToString(MoneyInVendingMachine);

        // Above 9999 cents the text is fixed at 99,99, while the stored total keeps growing.
        if (MoneyInVendingMachine > 9999) {
            MoneyInVendingMachineTxt.text = "$: 99" + "," + "99";
        }
    }

    /// <summary>
    /// SelectedMaterial takes the ID even when the skin is locked; only an unlocked skin is saved
    /// and applied. A locked one stores reward type 1 and shows a reward video. NewSkinsTextObject
    /// is hidden only once every skin in VendingMachineMaterials is unlocked.
    /// </summary>
    public void SelectOrUnlockVendingMachineSkin(int ID) {

        SelectedMaterial = ID;

        bool HasNewSkins = true;

        if (PlayerPrefs.GetInt("VendingMachineSkin_" + ID + "_Unlocked") == 1) {
            Debug.Log("Selected skin: " + ID);

            PlayerPrefs.SetInt("SelectedMaterial", SelectedMaterial);

            // Renderer.materials returns a copy, so slot 0 is changed on that array and the array
            // is assigned back.
            Material[] mats = VendingMachineRenderer.materials;
            mats[0] = VendingMachineMaterials[SelectedMaterial];
            VendingMachineRenderer.materials = mats;
        }
        else {
            PlayerPrefs.SetInt("RewardVideoReward", 1);
            VideoAdHandler.instance.ShowAdvertisement();
        }

        for (int i = 0; i < VendingMachineMaterials.Length; i++) {
            if (PlayerPrefs.GetInt("VendingMachineSkin_" + i + "_Unlocked") == 0) {
                HasNewSkins = false;
            }
        }

        if (HasNewSkins) {
            NewSkinsTextObject.SetActive(false);
        }
    }

    public void ClearItems()
    {
        for (int i = 0; i < DroppedItems.Count; i++)
        {
            if (DroppedItems[i] != null)
            {
                Destroy(DroppedItems[i]);
            }
        }

        DroppedItems.Clear();

        // Finishes by toggling the pause through PauseTheGame, which is blocked while a result
        // panel is shown.
        PauseTheGame();
    }

    /// <summary>
    /// Splits cents into dollars by taking 100 away at a time and pads both parts to two digits.
    /// Example: 1205 gives 12 and 5, so "$:12,05"; 250 gives "$:02,50"; 12345 gives "$:123,45". A
    /// negative input ends as "$:00,00" because each part at or below 0 becomes "00".
    /// </summary>
    public string CentsToString(int num) {

        int cents = num;

        int dollars = 0;

        while (cents >= 100) {
            cents -= 100;
            dollars++;
        }

        string D = dollars.ToString();
        if (dollars < 10) {
            D = "0" + dollars.ToString();
        }
        if (dollars <= 0) {
            D = "00";
        }

        string C = cents.ToString();
        if (cents < 10) {
            C = "0" + cents.ToString();
        }
        if (cents <= 0) {
            C = "00";
        }

        return "$:" + D + "," + C;
    }
}
