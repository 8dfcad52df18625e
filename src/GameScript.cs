/*
 * Drives the car-repair scene. GameScript is a singleton found on demand: when the scene starts it
 * loads the save or a restart snapshot, spawns the car from Resources and builds the order form
 * text, and it moves play from one mission to the next. Story mode reads each mission from
 * GlobalData and credits that mission's pay when NextMission moves to it. Endless mode rolls a
 * random car, condition, broken parts and oil and chiptune goals, and derives the pay from the
 * prices of the broken parts. Coroutines coordinate through the static carLoadedName and
 * sceneInitiated values, polling each frame until the car exists and the scene is marked ready.
 * Small helpers for shop generation, inventory textures and serializable save and mission
 * containers follow.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class GameScript : MonoBehaviour
{
    /// <summary>
    /// Cache for Get(). OnDestroy clears it, so the first Get() after a scene change searches the
    /// scene again.
    /// </summary>
    [NonSerialized]
    private static GameScript m_Instance;

    // Name of the car loaded in the scene; empty when none.
    public static string carLoadedName = string.Empty;
    /// <summary>
    /// Init sets this false and AfterCarLoaded sets it true. Init and SwitchOrderForm poll it every
    /// frame.
    /// </summary>
    public static bool sceneInitiated;
    /// <summary>
    /// Mission number. LoadMission sets it directly, and NextMission raises it by one outside
    /// endless mode.
    /// </summary>
    public int mission;
    // [1] raises the pay, [2] is how many parts start examined.
    public int[] bookLevel = new int[3];
    public gameMode mode;
    public GameObject car;
    public GameObject orderForm;
    public UILabel orderFormText;
    public GameObject odbForm;
    /// <summary>
    /// Part under the mouse, or null. isFocusedMouseOver compares it with focusedPart by reference.
    /// </summary>
    public PartScript mouseOverPart;
    public PartScript focusedPart;
    /// <summary>
    /// Both flags start false, so the first SwitchDoor or SwitchHood call swings by +60 degrees.
    /// </summary>
    private bool doorOpen;
    private bool hoodOpen;

    /// <summary>
    /// Unity's == treats a destroyed object as null, so a stale cache also triggers a new
    /// FindObjectOfType search. The result is null when no GameScript is in the scene.
    /// </summary>
    public static GameScript Get()
    {
        if (m_Instance == null)
        {
            m_Instance = (GameScript) UnityEngine.Object.FindObjectOfType(typeof(GameScript));
        }
        return m_Instance;
    }

    public virtual void OnDestroy()
    {
        // The cache is cleared only when it points at this object, so destroying a second copy
        // keeps the live one cached.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// Fades to black over two seconds and waits for the fade to finish. It then resets the
    /// per-mission flags and the tuning value, saves, and loads the data and map scene for mission
    /// no. It must be started as a coroutine, or nothing after the first yield runs.
    /// </summary>
    public virtual IEnumerator LoadMission(int no)
    {
        Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));
        Camera.main.GetComponent<CameraFade>().StartFade(new Color(0f, 0f, 0f, 1f), 2f);
        yield return new WaitForSeconds(2f);
        // An empty name keeps CarLoaded() false until a car in the next scene is loaded.
        GameScript.carLoadedName = string.Empty;
        GameScript.Get().mission = no;
        GlobalData.was_TestDrive = false;
        GlobalData.was_PathTest = false;
        GlobalData.was_OBDTested = false;
        GlobalData.TunedVal = 0;
        GlobalData.Get().SaveData();
        GlobalData.Get().LoadMissionData(GameScript.Get().mission);
        Loading.LoadScene(GlobalData.Get().missiondata.map);
    }

    public virtual IEnumerator NextMission()
    {
        // Finishing the last mission returns to the menu, whatever the mode. Otherwise story mode
        // advances and endless mode starts a fresh job.
        if (GameScript.Get().mission == GlobalData.Get().GetLastMissionNumber())
        {
            Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));
            Camera.main.GetComponent<CameraFade>().StartFade(new Color(0f, 0f, 0f, 1f), 2f);
            yield return new WaitForSeconds(2f);
            Debug.Log("Last mission");
            // GetInt returns -1 only when the key is absent. A missing key is therefore created
            // with 0, and an existing count is left as it is.
            if (PlayerPrefs.GetInt("endLessCounter", -1) == -1)
            {
                PlayerPrefs.SetInt("endLessCounter", 0);
                Debug.Log("reg");
            }
            PlayerPrefs.Save();
            Loading.LoadScene("menu");
        }
        else
        {
            Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));
            Camera.main.GetComponent<CameraFade>().StartFade(new Color(0f, 0f, 0f, 1f), 2f);
            yield return new WaitForSeconds(2f);
            GameScript.carLoadedName = string.Empty;
            if (!GlobalData.endlessMode)
            {
                GameScript.Get().mission = GameScript.Get().mission + 1;
            }
            GlobalData.was_TestDrive = false;
            GlobalData.was_PathTest = false;
            GlobalData.was_OBDTested = false;
            GlobalData.TunedVal = 0;
            if (!GlobalData.endlessMode)
            {
                GlobalData.Get().LoadMissionData(GameScript.Get().mission);
                // LoadMissionData has already run, so the pay credited belongs to the mission
                // being entered. Each bookLevel[1] step adds 5%: pay 800 with bookLevel[1] 3 gives
                // 800 + 0.15 × 800 = 920.
                float moneyAdd = GlobalData.Get().missiondata.pay + GameScript.Get().bookLevel[1] / 20f * GlobalData.Get().missiondata.pay;
                // The cast drops the fraction. Money 1000 plus 262.5 becomes 1262.
                GlobalData.money = (int) (GlobalData.money + moneyAdd);
                GlobalData.Get().SaveData();
                // The restart snapshot is taken after the pay is credited, so a restart restored
                // in Init begins with this pay already included.
                GlobalData.Get().SaveDataForRestart();
                // Entering the last mission through this path creates the endless counter key too,
                // under the same absent-only rule.
                if (GameScript.Get().mission == GlobalData.Get().GetLastMissionNumber())
                {
                    if (PlayerPrefs.GetInt("endLessCounter", -1) == -1)
                    {
                        PlayerPrefs.SetInt("endLessCounter", 0);
                    }
                    PlayerPrefs.Save();
                }
                Loading.LoadScene(GlobalData.Get().missiondata.map);
            }
            else
            {
                // Clears the endless goals and pay, and leaves the mission number unchanged.
                GlobalData.Get().data.em_pay = 0;
                GlobalData.Get().data.em_goal_oil = false;
                GlobalData.Get().data.em_goal_chiptune = 0;
                // With no stored key this stores -1 + 1 = 0. Otherwise it adds one.
                PlayerPrefs.SetInt("endLessCounter", PlayerPrefs.GetInt("endLessCounter", -1) + 1);
                GlobalData.Get().SaveData();
                Loading.LoadScene("garaz3");
            }
        }
    }

    public virtual void Start()
    {
        // Init waits across frames, so it has to run as a coroutine.
        this.StartCoroutine_Auto(this.Init());
    }

    /// <summary>
    /// Waits for GameSettings, then loads the data. It then resumes the saved job or sets up a new
    /// one, waits until the scene is marked initiated and the car is loaded, saves a new job, and
    /// finally fades the screen in. Story and endless modes follow the same outline in separate
    /// branches.
    /// </summary>
    public virtual IEnumerator Init()
    {
        while (!GameSettings.settingsLoaded)
        {
            yield return null;
        }
        GameScript.sceneInitiated = false;
        // The restart flag is cleared here, so only the first Init after it is set reads the
        // snapshot.
        if (GlobalData.restart)
        {
            GlobalData.Get().LoadDataForRestart();
            GlobalData.restart = false;
        }
        else
        {
            GlobalData.Get().LoadData();
        }
        bool startingNewMission;
        if (!GlobalData.endlessMode)
        {
            // A saved car name together with mission 1 or higher counts as a job in progress.
            // Mission 0, or an empty car name, starts a new mission.
            if (GlobalData.Get().data.car != string.Empty && GlobalData.Get().data.mission >= 1)
            {
                startingNewMission = false;
            }
            else
            {
                startingNewMission = true;
            }
            if (!startingNewMission)
            {
                Debug.Log("Loading from Save");
                GlobalData.Get().LoadMissionData(GlobalData.Get().data.mission);
                GlobalData.Get().StartCoroutine_Auto(GlobalData.Get().AssignLoadData(true));
                GameScript.Get().MakeMissionOrderForm();
            }
            else
            {
                Debug.Log("Loading as New Mission");
                GlobalData.Get().LoadMissionData(GlobalData.Get().data.mission);
                GlobalData.Get().StartCoroutine_Auto(GlobalData.Get().AssignLoadData(false));
                GlobalData.Get().StartCoroutine_Auto(GlobalData.Get().AssignMissionData());
                GameScript.Get().MakeMissionOrderForm();
                GameScript.Get().StartCoroutine_Auto(GameScript.Get().ExamineRandomParts(GameScript.Get().bookLevel[2]));
                // Mission 0 skips both the order form toggle and the pay popup.
                if (GlobalData.Get().data.mission > 0)
                {
                    GameScript.Get().StartCoroutine_Auto(GameScript.Get().SwitchOrderForm());
                    if (GlobalData.Get().missiondata.pay > 0)
                    {
                        // The popup uses the same pay formula NextMission credits. Missions with
                        // pay 0 or less show no popup.
                        PopUpSystem.Get().StartCoroutine_Auto(PopUpSystem.Get().MoneyReceived((int) (GlobalData.Get().missiondata.pay + GameScript.Get().bookLevel[1] / 20f * GlobalData.Get().missiondata.pay)));
                    }
                }
            }
            // Missions 0 and 1 run the tutorial. GameObject.Find only locates an active object
            // named TutorialControl.
            if (GlobalData.Get().data.mission <= 1)
            {
                GameObject.Find("TutorialControl").SendMessage("RunTutorial");
            }
            GameScript.Get().RemakeBooks();
            // Both waits mean SaveData for a new mission runs only after the scene is initiated
            // and the car is in place.
            while (!GameScript.sceneInitiated)
            {
                yield return null;
            }
            while (!GameScript.Get().CarLoaded())
            {
                yield return null;
            }
            if (startingNewMission)
            {
                GlobalData.Get().SaveData();
            }
        }
        else
        {
            // In endless mode only the saved car name decides between resuming and starting a new
            // job. The mission number is not checked.
            if (GlobalData.Get().data.car != string.Empty)
            {
                startingNewMission = false;
            }
            else
            {
                startingNewMission = true;
            }
            if (!startingNewMission)
            {
                Debug.Log("Loading from Save");
                GlobalData.Get().LoadMissionData(GlobalData.Get().data.mission);
                GlobalData.Get().StartCoroutine_Auto(GlobalData.Get().AssignLoadData(true));
                GameScript.Get().MakeMissionOrderFormForEndless();
            }
            else
            {
                Debug.Log("Loading as New Mission");
                // Random.Range with int bounds excludes the upper bound, so the length as bound
                // lets every entry of carListForEndlessMode be chosen.
                GlobalData.Get().data.car = GlobalData.carListForEndlessMode[Random.Range(0, GlobalData.carListForEndlessMode.Length)];
                // Condition, paint and breakage all act on the car, so the loop below waits until
                // LoadCar has put it in place.
                GameScript.Get().StartCoroutine_Auto(GameScript.Get().LoadCar(GlobalData.Get().data.car));
                while (!GameScript.Get().CarLoaded())
                {
                    yield return null;
                }
                // The base condition is 0.65 to 1. Each part then shifts by up to ±0.1 and is
                // clamped, so every part starts between 0.55 and 1 before any breaking.
                GameScript.Get().SetRandomCondition(Random.Range(0.65f, 1f));
                // The average condition is stored and also drives the gray tint applied below.
                GlobalData.Get().data.em_carGlobalCondition = GameScript.Get().CheckCarGlobalCondition();
                Debug.Log("generated global con :" + GlobalData.Get().data.em_carGlobalCondition.ToString());
                ColorHSV randomColor = new ColorHSV(Random.Range(0f, 256f), Random.Range(0.2f, 0.8f), Random.Range(0.5f, 0.9f));
                Color carColor = randomColor.ToColor();
                // The oil values start in 0.3 to 1. An oil goal later replaces the condition with
                // 0.1 to 0.3.
                GlobalData.carOilLevel = Random.Range(0.3f, 1f);
                GlobalData.carOilCondition = Random.Range(0.3f, 1f);
                GameScript.Get().StartCoroutine_Auto(GameScript.Get().SetCarColorCondition(carColor, GlobalData.Get().data.em_carGlobalCondition));
                // FindObjectsOfType searches all active objects in the scene, so it is not limited
                // to children of the car.
                PartScript[] findAllParts = (PartScript[]) GameObject.FindObjectsOfType(typeof(PartScript));
                // Integer Random.Range excludes 15, so a job has 4 to 14 breaks. Picks are drawn
                // with replacement, so a part drawn twice is set twice and its price is counted
                // twice.
                int partsToBreak = Random.Range(4, 15);
                int breakedParts = 0;
                int counterCost = 0;
                while (breakedParts < partsToBreak)
                {
                    int i = Random.Range(0, findAllParts.Length);
                    // Only parts off layer 17 that are not flagged notInShop, permaExamined or
                    // unSelectable can be broken.
                    if (findAllParts[i].gameObject.layer != 17 && !findAllParts[i].notInShop && !findAllParts[i].permaExamined && !findAllParts[i].unSelectable)
                    {
                        // A condition of 0 to 0.25 puts a broken part under the 0.25 threshold
                        // that MakeMissionOrderFormForEndless uses to list repairs.
                        findAllParts[i].SetCondition(Random.Range(0f, 0.25f));
                        counterCost += findAllParts[i].price;
                        Debug.Log("broke : " + findAllParts[i].name);
                        breakedParts++;
                    }
                }
                // Pay is 1.5 times the summed prices, truncated: a total of 1234 gives 1851.
                GlobalData.Get().data.em_pay = (int) (counterCost * 1.5f);
                bool oilState = false;
                if (Random.value <= 0.5f)
                {
                    oilState = true;
                    GlobalData.Get().data.em_goal_oil = true;
                    GlobalData.carOilCondition = Random.Range(0.1f, 0.3f);
                    GlobalData.Get().data.em_pay += 100;
                }
                // The chiptune goal can only follow an oil goal, so it comes up in about a quarter
                // of jobs. Range(1, 4) yields 1 to 3, which map to 10, 20 and 40.
                if (oilState && Random.value <= 0.5f)
                {
                    int x = Random.Range(1, 4);
                    if (x == 1)
                    {
                        GlobalData.Get().data.em_goal_chiptune = 10;
                    }
                    if (x == 2)
                    {
                        GlobalData.Get().data.em_goal_chiptune = 20;
                    }
                    if (x == 3)
                    {
                        GlobalData.Get().data.em_goal_chiptune = 40;
                    }
                    GlobalData.Get().data.em_pay += 1000;
                }
                // Endless pay is credited as soon as the job is created, with the same
                // bookLevel[1] bonus.
                GlobalData.money += (int) (GlobalData.Get().data.em_pay + GameScript.Get().bookLevel[1] / 20f * GlobalData.Get().data.em_pay);
                // Sets sceneInitiated, which releases SwitchOrderForm and the wait loop further
                // down.
                GameScript.Get().AfterCarLoaded();
                // The car is loaded by now, so the order form reads the live part conditions
                // instead of the save.
                GameScript.Get().MakeMissionOrderFormForEndless();
                GameScript.Get().StartCoroutine_Auto(GameScript.Get().ExamineRandomParts(GameScript.Get().bookLevel[2]));
                GameScript.Get().StartCoroutine_Auto(GameScript.Get().SwitchOrderForm());
                // As in the story payout, money and the popup get em_pay plus 5% of it per
                // bookLevel[1] step; em_pay 2000 with bookLevel[1] 2 gives 2200.
                PopUpSystem.Get().StartCoroutine_Auto(PopUpSystem.Get().MoneyReceived((int) (GlobalData.Get().data.em_pay + GameScript.Get().bookLevel[1] / 20f * GlobalData.Get().data.em_pay)));
            }
            GameScript.Get().RemakeBooks();
            while (!GameScript.sceneInitiated)
            {
                yield return null;
            }
            while (!GameScript.Get().CarLoaded())
            {
                yield return null;
            }
            if (startingNewMission)
            {
                GlobalData.Get().SaveData();
            }
        }
        // Fades back to clear once everything is in place. The one-second wait only delays the end
        // of the coroutine.
        Camera.main.GetComponent<CameraFade>().StartFade(new Color(0f, 0f, 0f, 0f), 2f);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Writes two text reports to the user's Documents folder. File.CreateText replaces any earlier
    /// copies. Every missionOrdered entry after the first produces a block. The mission data is
    /// loaded by position i, and the entry's own number is only printed.
    /// </summary>
    public virtual void GenerateMissionsRaport()
    {
        StreamWriter sw = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\CMS1_Mission_Raport.txt");
        sw.WriteLine("CMS 1 General Raport File");
        StreamWriter SkinStreamFile = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\CMS1_Car_Raport.txt");
        SkinStreamFile.WriteLine("CMS 1 Car Raport File");
        int i = 0;
        foreach (int missionFile in GlobalData.missionOrdered)
        {
            if (i > 0)
            {
                GlobalData.Get().LoadMissionData(i);
                // {0} is the entry from missionOrdered and {1} is its position.
                sw.WriteLine("*--------------MISSION----{1}-------- File : {0}---------------------------------*", missionFile, i);
                sw.WriteLine("GARAGE : {0}", GlobalData.Get().missiondata.map);
                sw.WriteLine("CAR : {0}------CAR COLOR {1} --- CONDITION {2}", GlobalData.Get().missiondata.car, GlobalData.Get().missiondata.carColor, GlobalData.Get().missiondata.carGlobalCondition);
                SkinStreamFile.WriteLine("{4} m:{0} f:{1} c:{2} col:{3}", i, missionFile, GlobalData.Get().missiondata.car, GlobalData.Get().missiondata.carColor, GlobalData.Get().missiondata.map);
                sw.WriteLine("OIL LEVEL : {0}---- OIL CONDITION {1} ", GlobalData.Get().missiondata.carOilLevel, GlobalData.Get().missiondata.carOilCondition);
                sw.WriteLine(string.Empty);
                sw.WriteLine("{0}", Localization.instance.Get(GlobalData.Get().missiondata.desc));
                sw.WriteLine("Goals :");
                sw.WriteLine("-------");
                int goalNo = 1;
                foreach (MissionGoalContainer goal in GlobalData.Get().missiondata.Goals)
                {
                    // The goal text key is desc + "goal" + n, the same scheme MakeMissionOrderForm
                    // uses.
                    sw.WriteLine("({0}) " + Localization.instance.Get(GlobalData.Get().missiondata.desc + "goal" + goalNo), goalNo);
                    // Each param value indexes missiondata.Parts. When no parts are listed, the
                    // goal name is printed once per param value.
                    foreach (int partIndex in goal.param)
                    {
                        if (GlobalData.Get().missiondata.Parts.Length > 0)
                        {
                            sw.WriteLine("{0} -> {1} , Con: {2}, Miss: {3}", goal.goal, GlobalData.Get().missiondata.Parts[partIndex].path, GlobalData.Get().missiondata.Parts[partIndex].condition, GlobalData.Get().missiondata.Parts[partIndex].missing);
                        }
                        else
                        {
                            sw.WriteLine("{0}", goal.goal);
                        }
                    }
                    sw.WriteLine(string.Empty);
                    goalNo++;
                }
                sw.WriteLine(string.Empty);
            }
            i++;
        }
        sw.Close();
        SkinStreamFile.Close();
    }

    /// <summary>
    /// For each mission after the first, loads its car and waits for it. It then totals the prices
    /// of parts named by Repair and Repair_Oil goals and writes a running balance. One frame passes
    /// per missionOrdered entry.
    /// </summary>
    public virtual IEnumerator GenerateMoneyRaport()
    {
        StreamWriter sw = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\CMS1_Logic_Raport.txt");
        sw.WriteLine("CMS 1 Logic Raport File");
        int money = 0;
        int counter = 0;
        foreach (int missionFile in GlobalData.missionOrdered)
        {
            if (counter > 0)
            {
                GlobalData.Get().LoadMissionData(counter);
                // Parts are found by scene path below, so the mission's car must exist first.
                GameScript.Get().StartCoroutine_Auto(GameScript.Get().LoadCar(GlobalData.Get().missiondata.car));
                while (!GameScript.Get().CarLoaded())
                {
                    yield return null;
                }
                sw.WriteLine("*--------------MISSION----{1}-------- File : {0}---------------------------------*", missionFile, counter);
                string engineRepairOn = " ";
                string undercarrageRepairOn = " ";
                string susRepairOn = " ";
                string oilR = " ";
                string chipR = " ";
                int partCost = 0;
                int partCounter = 0;
                int counterReview = 1;
                foreach (MissionGoalContainer goal in GlobalData.Get().missiondata.Goals)
                {
                    if (goal.goal == "Oil" || goal.goal == "Repair_Oil")
                    {
                        oilR = "X";
                    }
                    if (goal.goal.Contains("Chiptuning"))
                    {
                        chipR = "X";
                    }
                    if (goal.goal == "Repair" || goal.goal == "Repair_Oil")
                    {
                        foreach (int partIndex in goal.param)
                        {
                            if (GlobalData.Get().missiondata.Parts.Length > 0)
                            {
                                GameObject partObject = GameObject.Find(GlobalData.Get().missiondata.Parts[partIndex].path);
                                PartScript part = partObject != null ? (PartScript) partObject.GetComponent(typeof(PartScript)) : null;
                                // partGroup 5, partGroup 6 and any group below 5 each set one
                                // flag. Parts in other groups only add their price.
                                if (part != null && part.partGroup == 5)
                                {
                                    engineRepairOn = "X";
                                }
                                if (part != null && part.partGroup == 6)
                                {
                                    undercarrageRepairOn = "X";
                                }
                                if (part != null && part.partGroup < 5)
                                {
                                    susRepairOn = "X";
                                }
                                if (part != null)
                                {
                                    partCost += part.price;
                                }
                                else
                                {
                                    // A part not found by path is listed and adds no cost.
                                    sw.WriteLine("cannot find part : {0}", GlobalData.Get().missiondata.Parts[partIndex].path);
                                }
                            }
                        }
                    }
                    // Counts the params of every goal, repair or not, for the PartsInGoals figure.
                    partCounter += goal.param.Length;
                    counterReview++;
                }
                // Pay 1500 with parts worth 900 adds 600 to the running balance.
                money += GlobalData.Get().missiondata.pay - partCost;
                sw.WriteLine("Parts cost : {0} JobPayment : {1}, Balance : {2}, GameBalance {3}", partCost, GlobalData.Get().missiondata.pay, GlobalData.Get().missiondata.pay - partCost, money);
                sw.WriteLine("Repairs on : Engine [{0}] Undercarrage [{1}] Suspension [{2}] Oil [{3}] Chiptune [{4}]", engineRepairOn, undercarrageRepairOn, susRepairOn, oilR, chipR);
                sw.WriteLine("PartsListed : {0}, PartsInGoals {1}", GlobalData.Get().missiondata.Parts.Length, partCounter);
                sw.WriteLine(string.Empty);
            }
            counter++;
            yield return new WaitForEndOfFrame();
        }
        sw.Close();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the one-frame yield removes the old car
    /// before the new one spawns. The prefab comes from Resources at "Cars/" + name, and the clone
    /// is renamed to exactly name. carLoadedName is set last, so CarLoaded() turns true only after
    /// the new car is assigned.
    /// </summary>
    public virtual IEnumerator LoadCar(string name)
    {
        // Cleared before the first yield, so CarLoaded() is false at once.
        GameScript.carLoadedName = string.Empty;
        UnityEngine.Object.Destroy(GameScript.Get().car);
        yield return null;
        GameObject newCar = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Cars/" + name));
        newCar.name = name;
        GameScript.Get().car = newCar;
        GameScript.carLoadedName = name;
    }

    public virtual bool CarLoaded()
    {
        // Both checks are needed: the name is empty during a swap, and the car reads as null once
        // destroyed.
        return GameScript.Get().car != null && GameScript.carLoadedName != string.Empty;
    }

    public virtual void AfterCarLoaded()
    {
        GameScript.sceneInitiated = true;
        // Restores the zoom saved by SaveZoom, but only when the main camera has a maxCamera
        // component.
        maxCamera cam = Camera.main.GetComponent<maxCamera>();
        // -1 means SaveZoom has stored nothing yet.
        if (cam != null && PlayerPrefs.GetFloat("zoom", -1f) != -1f)
        {
            cam.SetDistance(PlayerPrefs.GetFloat("zoom", -1f));
        }
    }

    public virtual void SaveZoom()
    {
        PlayerPrefs.SetFloat("zoom", Camera.main.GetComponent<maxCamera>().GetDistance());
    }

    /// <summary>
    /// Each part gets c plus its own offset in [-0.1, 0.1], clamped to [0, 1]. With c 0.95, a part
    /// can end at 1.
    /// </summary>
    public virtual void SetRandomCondition(float c)
    {
        foreach (PartScript part in GameScript.Get().car.GetComponentsInChildren(typeof(PartScript)))
        {
            part.SetCondition(Mathf.Clamp(c + Random.Range(-0.1f, 0.1f), 0f, 1f));
        }
    }

    /// <summary>
    /// A plain mean over the parts under the car. With no parts, 0f / 0 gives NaN.
    /// </summary>
    public virtual float CheckCarGlobalCondition()
    {
        Component[] parts = GameScript.Get().car.GetComponentsInChildren(typeof(PartScript));
        float sum = 0f;
        foreach (PartScript part in parts)
        {
            sum += part.condition;
        }
        return sum / parts.Length;
    }

    /// <summary>
    /// Every renderer under the car, parts included, gets the same tint. Condition 0.8 lands 80% of
    /// the way from gray to the given color. Reading r.material gives each renderer its own
    /// material instance, so shared materials are not changed.
    /// </summary>
    public virtual IEnumerator SetCarColorCondition(Color color, float condition)
    {
        while (!GameScript.Get().CarLoaded())
        {
            yield return null;
        }
        // A worn car fades towards gray.
        foreach (Renderer r in GameScript.Get().car.GetComponentsInChildren(typeof(Renderer)))
        {
            r.material.color = Color.Lerp(Color.gray, color, condition);
        }
    }

    /// <summary>
    /// Draws without replacement from parts not yet examined. It stops after count picks or when
    /// none are left, so a count of 0 or less does nothing, and a count above the list size
    /// examines them all.
    /// </summary>
    public virtual IEnumerator ExamineRandomParts(int count)
    {
        while (!GameScript.Get().CarLoaded())
        {
            yield return null;
        }
        ArrayList notExamined = new ArrayList();
        foreach (PartScript part in GameScript.Get().car.GetComponentsInChildren(typeof(PartScript)))
        {
            if (!part.examined)
            {
                notExamined.Add(part);
            }
        }
        for (int i = 0; i < count && notExamined.Count > 0; i++)
        {
            int n = Random.Range(0, notExamined.Count);
            ((PartScript) notExamined[n]).examined = true;
            notExamined.RemoveAt(n);
        }
    }

    public virtual void MakeMissionOrderForm()
    {
        string text = Localization.instance.Get(GlobalData.Get().missiondata.desc);
        // One line per goal, with keys starting at desc + "goal1", followed by the localized pay
        // label and the pay.
        for (int goalNo = 1; goalNo <= GlobalData.Get().missiondata.Goals.Length; goalNo++)
        {
            text += "\n" + Localization.instance.Get(GlobalData.Get().missiondata.desc + "goal" + goalNo);
        }
        text += "\n" + Localization.instance.Get("GUI_Zaplata") + " " + GlobalData.Get().missiondata.pay;
        GameScript.Get().orderFormText.text = text;
    }

    /// <summary>
    /// Lists every part with condition under 0.25 by name. The oil and chiptune lines follow if
    /// those goals are set, then em_pay.
    /// </summary>
    public virtual void MakeMissionOrderFormForEndless()
    {
        string text = Localization.instance.Get("EM_Desc");
        // A resumed job is read from the save, since its car is still loading.
        if (GameScript.Get().CarLoaded())
        {
            foreach (PartScript part in GameScript.Get().car.GetComponentsInChildren(typeof(PartScript)))
            {
                if (part.condition < 0.25f)
                {
                    text += "\n" + Localization.instance.Get("EM_Repair") + " " + part.name;
                }
            }
        }
        else
        {
            foreach (PartScriptContainer part in GlobalData.Get().data.Parts)
            {
                if (part.condition < 0.25f)
                {
                    text += "\n" + Localization.instance.Get("EM_Repair") + " " + part.name;
                }
            }
        }
        if (GlobalData.Get().data.em_goal_oil)
        {
            text += "\n" + Localization.instance.Get("EM_Oil");
        }
        if (GlobalData.Get().data.em_goal_chiptune > 0)
        {
            text += "\n" + Localization.instance.Get("EM_Chiptune") + " " + GlobalData.Get().data.em_goal_chiptune;
        }
        text += "\n" + Localization.instance.Get("GUI_Zaplata") + " " + GlobalData.Get().data.em_pay;
        GameScript.Get().orderFormText.text = text;
    }

    /// <summary>
    /// This toggles rather than opens, so each call flips visibility. It waits for sceneInitiated
    /// first, so a call made during loading takes effect after the car is ready.
    /// </summary>
    public virtual IEnumerator SwitchOrderForm()
    {
        while (!GameScript.sceneInitiated)
        {
            yield return null;
        }
        NGUITools.SetActive(GameScript.Get().orderForm, !GameScript.Get().orderForm.active);
    }

    public virtual bool IsNormalCursorOn()
    {
        // True while the order form is shown.
        return GameScript.Get().orderForm.active;
    }

    public virtual bool isOdbFormUp()
    {
        return GameScript.Get().odbForm.active;
    }

    public virtual bool isPartMouseOver()
    {
        return GameScript.Get().mouseOverPart != null;
    }

    public virtual bool isFocusedMouseOver()
    {
        // True only when a part is focused and the mouse is over that same part.
        return GameScript.Get().focusedPart != null && GameScript.Get().mouseOverPart == GameScript.Get().focusedPart;
    }

    public virtual bool canFocusOnPart()
    {
        // False when nothing is under the mouse or the hovered part is unSelectable.
        return GameScript.Get().mouseOverPart != null && !GameScript.Get().mouseOverPart.unSelectable;
    }

    public virtual bool isFocusedOnMount()
    {
        // Requires PartMount or PartUnMount mode and the mouse resting on the focused part.
        return (GameScript.Get().mode == gameMode.PartMount || GameScript.Get().mode == gameMode.PartUnMount) && GameScript.Get().isFocusedMouseOver();
    }

    public virtual void RemakeBooks()
    {
        // This copies the array reference, not its contents. bookLevel and the save data then
        // share one array, so writing through either one changes both.
        GameScript.Get().bookLevel = GlobalData.Get().data.bookLevel;
    }

    /// <summary>
    /// SwitchDoor has no yield, so the flag flips at the moment of the call. The returned Swing
    /// only moves the door once it is started as a coroutine. Opening turns +60 degrees about local
    /// up and closing turns -60, so an open followed by a close returns the door to where it began.
    /// </summary>
    public virtual IEnumerator SwitchDoor()
    {
        this.doorOpen = !this.doorOpen;
        return this.Swing(GameScript.Get().car.transform.FindChild("door"), this.doorOpen ? 60f : -60f, Vector3.up);
    }

    /// <summary>
    /// Same scheme as SwitchDoor, about the hood's local right axis.
    /// </summary>
    public virtual IEnumerator SwitchHood()
    {
        this.hoodOpen = !this.hoodOpen;
        return this.Swing(GameScript.Get().car.transform.FindChild("hood"), this.hoodOpen ? 60f : -60f, Vector3.right);
    }

    // Turns the part by the angle about its own axis over one second.
    private IEnumerator Swing(Transform part, float angle, Vector3 axis)
    {
        // The angle is applied on top of the starting rotation. The clamp lets t reach exactly 1,
        // so the last frame sets the target rotation exactly.
        Quaternion from = part.localRotation;
        Quaternion to = from * Quaternion.AngleAxis(angle, axis);
        float t = 0f;
        while (t < 1f)
        {
            t = Mathf.Clamp(t + Time.deltaTime, 0f, 1f);
            part.localRotation = Quaternion.Lerp(from, to, t);
            yield return null;
        }
    }

    /// <summary>
    /// Disables every renderer under the car, parts included. ShowBody re-enables them all, even
    /// any that were off before HideBody ran.
    /// </summary>
    public virtual void HideBody()
    {
        foreach (Renderer r in GameScript.Get().car.GetComponentsInChildren(typeof(Renderer)))
        {
            r.enabled = false;
        }
    }

    public virtual void ShowBody()
    {
        foreach (Renderer r in GameScript.Get().car.GetComponentsInChildren(typeof(Renderer)))
        {
            r.enabled = true;
        }
    }

    public virtual void RefreshCar()
    {
        // Reloads the save, then swaps in the saved car through the LoadCar coroutine.
        GlobalData.Get().LoadData();
        // Without a saved car the scene's own car stays.
        if (GlobalData.Get().data.car != string.Empty)
        {
            GameScript.Get().StartCoroutine_Auto(GameScript.Get().LoadCar(GlobalData.Get().data.car));
        }
    }
}

[Serializable]
[ExecuteInEditMode]
public class GenerateShop : MonoBehaviour
{
    /// <summary>
    /// generateNow2 acts as a confirmation. It counts only while generateNow is already set, and on
    /// its own it is cleared on the next Update. With both set, both flags clear and Inventory
    /// builds both shop menus. ExecuteInEditMode makes this Update run in the editor as well.
    /// </summary>
    public bool generateNow;
    public bool generateNow2;

    public virtual void Update()
    {
        if (this.generateNow2 && !this.generateNow)
        {
            this.generateNow2 = false;
        }
        if (this.generateNow && this.generateNow2)
        {
            this.generateNow = false;
            this.generateNow2 = false;
            Inventory.Get().StartCoroutine_Auto(Inventory.Get().MakeShopMenu());
            Inventory.Get().StartCoroutine_Auto(Inventory.Get().MakeShop3Menu());
        }
    }
}

[Serializable]
public class GetInventoryItem : MonoBehaviour
{
    public int id;
    public bool asTex;
    public bool asText;

    public virtual void Awake()
    {
        // With asTex set, the UITexture on this object shows the inventory texture for id,
        // assigned once at Awake.
        if (this.asTex)
        {
            GetComponent<UITexture>().mainTexture = Inventory.Get().GetItemTex(this.id);
        }
    }
}

/// <summary>
/// Saved state of one part. MakeMissionOrderFormForEndless reads name and condition from these
/// while the car is not yet loaded.
/// </summary>
[Serializable]
public class PartScriptContainer
{
    public int no;
    public string name;
    public int id;
    public float condition;
    public float showCondition;
    public bool unmounted;
    public bool mountMode;
    public float unblockValue;
}

[Serializable]
public class MissionPartContainer
{
    /// <summary>
    /// Scene path that the money report looks up with GameObject.Find.
    /// </summary>
    public string path;
    public float condition;
    public bool missing;
}

[Serializable]
public class MissionGoalContainer
{
    /// <summary>
    /// The money report compares this with Repair, Oil and Repair_Oil, and checks whether it
    /// contains Chiptuning.
    /// </summary>
    public string goal;
    /// <summary>
    /// Indexes into missiondata.Parts.
    /// </summary>
    public int[] param;
    public string desc;
}
