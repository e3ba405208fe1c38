/*
 * Drives an endless train ride. Each frame trainMove moves the camera rig forward by speedCamera
 * and saves the kilometre count; speedCamera is set by the speed slider, the engine, stop and
 * brake profiles and the emergency flag. repeatRails and addBlock lay track, terrain, lamps,
 * stations and scenery ahead: 50 of each in setTrain, then from two self-rescheduling coroutines
 * that run faster as the train speeds up. destroyObjects hides or destroys whatever falls behind.
 * checkStation, openDoors, closeDoors and waitPassWait run the station lamps, the stops, the
 * passenger counts and the tutorial steps. Awake builds the pools that Start and setTrain use, and
 * Reset returns everything to the start.
 */
using static Train;
using static Enums;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Uses the ScreenController on the same GameObject for screen changes, the tutorial menu, and as
/// the parent (gameScreen) of every pool and spawned station.
/// </summary>
public class MainController : MonoBehaviour {

    /// <summary>
    /// Scenery prefabs, one list per world. Awake builds pools only for the list that matches
    /// choose, and addBlock picks from that list by index bands.
    /// </summary>
    public List<GameObject> objectsList1 = new List<GameObject>();
    public List<GameObject> objectsList2 = new List<GameObject>();
    public List<GameObject> objectsList3 = new List<GameObject>();
    public List<GameObject> objectsList4 = new List<GameObject>();
    public List<GameObject> objectsList5 = new List<GameObject>();
    public List<GameObject> objectsList6 = new List<GameObject>();
    /// <summary>
    /// Index roles as used below: 0 is the terrain tile, 1 the rail, 2 and 3 the station prefabs, 4
    /// to 7 the objects placed around each station, 8 the traffic light and 9 the world 3 lamp.
    /// </summary>
    public List<GameObject> roadList = new List<GameObject>();
    /// <summary>
    /// Anchors for the first pieces. Entry 0 starts the rail chain and entry 1 starts the terrain
    /// chain in repeatRails.
    /// </summary>
    public List<GameObject> startList = new List<GameObject>();
    public List<Texture> terrainTexture = new List<Texture>();
    /// <summary>
    /// Skybox materials, indexed by choose - 1, so world 1 uses entry 0.
    /// </summary>
    public List<Material> sbList;

    /// <summary>
    /// Z spacing of one addBlock step. It also sets the station, traffic light and lamp offsets,
    /// and the gap between world 3 lamp pairs.
    /// </summary>
    public float startConst = 50;
    /// <summary>
    /// Distance behind the camera at which destroyObjects removes pieces. Terrain tiles wait ten
    /// times longer.
    /// </summary>
    public float destroyConst = 50;

    public GameObject SpaceGameObject;
    public GameObject plantObj;

    /// <summary>
    /// Profiles chosen by the indices in currentPrefs (currentEngine, currentStop, currentBrake).
    /// </summary>
    public List<Engine> allEngine = new List<Engine>();
    public List<Stop> allStop = new List<Stop>();
    public List<Brake> allBrake = new List<Brake>();

    /// <summary>
    /// Static, so other classes can read the current train and door state without a reference to
    /// this component.
    /// </summary>
    public static TrainState trainState;
    public static DoorState doorState;

    Cabin currentTrain;
    [HideInInspector]
    public Prefs currentPrefs;

    /// <summary>
    /// Per-frame change applied to speedCamera. It is picked from the active profile band each
    /// frame and is not scaled by Time.deltaTime.
    /// </summary>
    float speedStep;
    /// <summary>
    /// Current speed in world units per second. It moves the camera, drives the gauges and sets the
    /// spawn delays.
    /// </summary>
    float speedCamera;

    GameObject mainCam;
    /// <summary>
    /// Saved in Start so that Reset can put the camera back there.
    /// </summary>
    Vector3 camStartPosition;

    /// <summary>
    /// Pooled pieces that destroyObjects deactivates once they are behind the camera. The lists
    /// keep their entries until Reset clears them.
    /// </summary>
    List<GameObject> allBlocks = new List<GameObject>();
    List<GameObject> allLight = new List<GameObject>();
    List<GameObject> allRails = new List<GameObject>();
    List<GameObject> allGrass = new List<GameObject>();
    /// <summary>
    /// Stations and traffic lights are instantiated rather than pooled. They are destroyed and
    /// removed from these lists when they pass behind the camera.
    /// </summary>
    List<GameObject> stationArray = new List<GameObject>();
    List<GameObject> trafficLightArray = new List<GameObject>();

    /// <summary>
    /// Step counter for addBlock. Its value modulo 50 decides whether a step places a station
    /// group, nothing or scenery.
    /// </summary>
    int countObjects = 0;
    /// <summary>
    /// Kilometre total loaded from PlayerPrefs. trainMove adds the camera distance to it.
    /// </summary>
    int countKm = 0;
    int countGrass = 0;
    /// <summary>
    /// Passengers on board. It is static, so its value outlasts any single instance of this
    /// component, and setTrain shows it again.
    /// </summary>
    public static int countpasstrain = 0;

    AudioSource stopS;
    AudioSource brakeS;
    AudioSource doorS;
    AudioSource cheerS;
    AudioSource bellS;
    AudioSource clickS;

    /// <summary>
    /// Set by emergencyStopDown and cleared by emergencyStopUp. While set, trainMove brakes with
    /// the brake profile's emergencyStop step.
    /// </summary>
    bool emergencyStop = false;
        
    /// <summary>
    /// True while the spawn coroutines are not running. The coroutines skip spawning while it is
    /// true, and trainMove starts them when it is true and speed goes over 1.
    /// </summary>
    bool startRepeatAll = true;
    /// <summary>
    /// Set once the train stops at a station and cleared when that station is destroyed. While set,
    /// checkStation stops changing the lamps.
    /// </summary>
    bool stationStop = false;
    /// <summary>
    /// Set after the doors close at a station, so checkStationDoors refuses a second stop at the
    /// same station.
    /// </summary>
    bool stationDoors = false;
    /// <summary>
    /// True until the doors first close after a run starts. At that first stop passengers only
    /// board.
    /// </summary>
    bool startGame = true;

    [HideInInspector]
    public SmoothCounter countPassTrain;

    [HideInInspector]
    public SmoothCounter countPassTravel;

    Text countAllKm;
    Text MPH_text;

    /// <summary>
    /// Each field holds the pending step of its coroutine chain, so Reset and trainMove can stop
    /// that chain.
    /// </summary>
    IEnumerator waitPassWaitCour;
    IEnumerator repeatRailsCour;
    IEnumerator addBlockCour;

    /// <summary>
    /// Pools built in Awake, one per scenery prefab of the active world. Lists for other worlds
    /// stay empty.
    /// </summary>
    List<GOStack> objStack1 = new List<GOStack>();
    List<GOStack> objStack2 = new List<GOStack>();
    List<GOStack> objStack3 = new List<GOStack>();
    List<GOStack> objStack4 = new List<GOStack>();
    List<GOStack> objStack5 = new List<GOStack>();
    List<GOStack> objStack6 = new List<GOStack>();
    List<GOStack> roadStack = new List<GOStack>();

    /// <summary>
    /// World number from GlobalObserver, from 1 to 6. It selects the skybox, pools, sounds, terrain
    /// and scenery rules.
    /// </summary>
    public static int choose { get { return GlobalObserver.inst.worldNumber; } }

    /// <summary>
    /// Runs before Start, so the pools exist before setTrain places the first 50 rails and blocks.
    /// </summary>
    void Awake()
    {
        AdMobController.Instance.SceneLoading();
        // World 1 picks sbList[0]. A choose outside 1 to sbList.Count throws here.
        GetComponent<Skybox>().material = sbList[choose - 1];
        // Only the active world's objectsList gets pools, 20 per prefab as passed to GOStack.
        switch (choose)
        {
            case 1: {
                    for (int i = 0; i < objectsList1.Count; i++)
                    {
                        objStack1.Add(new GOStack(GetComponent<ScreenController>().gameScreen, objectsList1[i], 20));
                    }
                } break;
            case 2:
                {
                    for (int i = 0; i < objectsList2.Count; i++)
                    {
                        objStack2.Add(new GOStack(GetComponent<ScreenController>().gameScreen, objectsList2[i], 20));
                    }
                } break;
            case 3:
                {
                    for (int i = 0; i < objectsList3.Count; i++)
                    {
                        objStack3.Add(new GOStack(GetComponent<ScreenController>().gameScreen, objectsList3[i], 20));
                    }
                } break;
            case 4:
                {
                    for (int i = 0; i < objectsList4.Count; i++)
                    {
                        objStack4.Add(new GOStack(GetComponent<ScreenController>().gameScreen, objectsList4[i], 20));
                    }
                } break;
            case 5:
                {
                    for (int i = 0; i < objectsList5.Count; i++)
                    {
                        objStack5.Add(new GOStack(GetComponent<ScreenController>().gameScreen, objectsList5[i], 20));
                    }
                } break;
            case 6:
                {
                    for (int i = 0; i < objectsList6.Count; i++)
                    {
                        objStack6.Add(new GOStack(GetComponent<ScreenController>().gameScreen, objectsList6[i], 20));
                    }
                } break;
            default: break;
        }
        // roadStack is kept index-aligned with roadList, so roadStack[i] always belongs to
        // roadList[i].
        for (int i = 0; i < roadList.Count; i++)
        {
            // Indices 2, 3 and 8 (stations and the traffic light) are instantiated directly in
            // addBlock, so they get null placeholders. Reset skips these nulls.
            if (i == 2 || i == 3 || i == 8)
            {
                roadStack.Add(null);
            }
            else
            {
                roadStack.Add(new GOStack(GetComponent<ScreenController>().gameScreen, roadList[i], 20));
            }
        }
    }

    /// <summary>
    /// Finds the cabin UI for the chosen cabin number, picks the sounds for the world, and then
    /// calls setTrain.
    /// </summary>
    void Start () {
        currentTrain = new Cabin();
        // The cabin is found by name, for example "cabin2" when cabinenumber is 2.
        currentTrain.cabin = SFun.getChildGameObject(GetComponent<ScreenController>().gameMenu, "cabin" + GlobalObserver.inst.cabinenumber);
        countPassTrain = SFun.getChildGameObject(currentTrain.cabin, "countpasstrain").GetComponent<SmoothCounter>();
        countPassTravel = SFun.getChildGameObject(currentTrain.cabin, "countpasstravel").GetComponent<SmoothCounter>();
        countAllKm = SFun.getChildGameObject(currentTrain.cabin, "countkm").GetComponent<Text>();

        // Only cabin 2 shows speed as text, and rotateArrows writes to MPH_text only in that case.
        if (GlobalObserver.inst.cabinenumber == 2)
        {
            MPH_text = SFun.getChildGameObject(currentTrain.cabin, "mphwriter").GetComponent<Text>();
        }
        // Moving this object moves the camera. trainMove moves it and Reset puts it back.
        mainCam = SFun.getParentGameObject(gameObject, 0);
        camStartPosition = mainCam.transform.position;
        // World 4 shows SpaceGameObject. setTrain hides plantObj there, and repeatRails lays no
        // terrain.
        SpaceGameObject.SetActive(GlobalObserver.inst.worldNumber == 4);

        // Worlds 4 and 5 use their own sound set. Every other world uses the default names. The
        // horn and track sounds go into currentPrefs, where beepButton and trainMove find them.
        switch (GlobalObserver.inst.worldNumber)
        {
            case 4:
                {
                    bellS = SoundController.Instance.GetSrcAtName("bellS");
                    cheerS = SoundController.Instance.GetSrcAtName("peopleS");
                    clickS = SoundController.Instance.GetSrcAtName("switchS");
                    doorS = SoundController.Instance.GetSrcAtName("doorS");
                    stopS = SoundController.Instance.GetSrcAtName("stopS");
                    currentPrefs.currentBeep = SoundController.Instance.GetSrcAtName("hornS");
                    currentPrefs.currentRoad = SoundController.Instance.GetSrcAtName("wayS");
                } break;
            case 5:
                {
                    bellS = SoundController.Instance.GetSrcAtName("bellO");
                    cheerS = SoundController.Instance.GetSrcAtName("peoplesO");
                    clickS = SoundController.Instance.GetSrcAtName("switchO");
                    doorS = SoundController.Instance.GetSrcAtName("doorO");
                    stopS = SoundController.Instance.GetSrcAtName("stopO");
                    currentPrefs.currentBeep = SoundController.Instance.GetSrcAtName("hornO");
                    currentPrefs.currentRoad = SoundController.Instance.GetSrcAtName("wayO");
                } break;
            default:
                {
                    bellS = SoundController.Instance.GetSrcAtName("bell");
                    cheerS = SoundController.Instance.GetSrcAtName("peoples");
                    clickS = SoundController.Instance.GetSrcAtName("switch");
                    doorS = SoundController.Instance.GetSrcAtName("door");
                    stopS = SoundController.Instance.GetSrcAtName("stop");
                    currentPrefs.currentBeep = SoundController.Instance.GetSrcAtName("horn");
                    currentPrefs.currentRoad = SoundController.Instance.GetSrcAtName("way");
                } break;
        }

        // The train stays still until touchSlider or a door close sets Move.
        trainState = TrainState.None;

        setTrain();
    }

    /// <summary>
    /// Finds the cabin controls, turns the lamps off, sets the slider to 0, shows the game screen,
    /// loads the saved totals and lays out the opening stretch of track.
    /// </summary>
    public void setTrain()
    {
        currentTrain.speedSlider = SFun.getChildGameObject(currentTrain.cabin, "speed_slider").GetComponent<Slider>();
        currentTrain.emergencyStop = SFun.getChildGameObject(currentTrain.cabin, "stop_button");
        currentTrain.speedArrow = SFun.getChildGameObject(currentTrain.cabin, "speed_arrow");
        currentTrain.tahoArrow = SFun.getChildGameObject(currentTrain.cabin, "taho_arrow");
        currentTrain.doors = SFun.getChildGameObject(currentTrain.cabin, "doors");
        currentTrain.beep = SFun.getChildGameObject(currentTrain.cabin, "beep");
        currentTrain.lampDoor = SFun.getChildGameObject(currentTrain.cabin, "lamp_door");
        currentTrain.lampStop = SFun.getChildGameObject(currentTrain.cabin, "lamp_stop");
        currentTrain.lampStation = SFun.getChildGameObject(currentTrain.cabin, "lamp_station");
        // plantObj shows in every world except world 4.
        plantObj.SetActive(choose != 4);
        currentTrain.lampDoor.SetActive(false);
        currentTrain.lampStop.SetActive(false);
        currentTrain.lampStation.SetActive(false);

        currentTrain.speedSlider.value = 0;
        currentTrain.cabin.SetActive(true);

        GetComponent<ScreenController>().showScreen(ScreenState.GameScreen);

        // Restores the saved kilometre and travel totals. The on-board count comes from the static
        // countpasstrain instead of from PlayerPrefs.
        countKm = PlayerPrefs.GetInt("countkm");
        countPassTravel.number = PlayerPrefs.GetInt("countpasstravel");
        countAllKm.text = "" + countKm + LanguageController.kmS[LanguageController.langNum];
        countPassTrain.number = countpasstrain;
        

        // Loads terrain data for the world into roadList[0]'s terrain, which repeatRails then
        // places as its tile.
        SFun.LoadTerrain(roadList[0].GetComponent<Terrain>().terrainData, choose - 1);

        if (!bellS.isPlaying)
            bellS.Play();

        // The first 50 addBlock calls cover one full 50-step cycle: one station group at step 0
        // and scenery on steps 2 to 47. The first 50 repeatRails calls lay 50 rails and, outside
        // world 4, terrain tiles at calls 0, 20 and 40.
        for (int i = 0; i < 50; i++)
        {
            repeatRails();
            addBlock();
        }
        doorState = DoorState.Closed;
        stationDoors = false;
    }

    /// <summary>
    /// Holds the brake on until emergencyStopUp. trainMove reads the flag each frame while the
    /// train is in Move.
    /// </summary>
    public void emergencyStopDown()
    {
        emergencyStop = true;
        clickS.Play();
    }
    public void emergencyStopUp()
    {
        emergencyStop = false;
    }

    /// <summary>
    /// Puts the train in Move so that trainMove follows the slider. It does nothing during a
    /// station stop, so the slider cannot start the train until the doors close.
    /// </summary>
    public void touchSlider()
    {
        if (trainState != TrainState.Station)
            trainState = TrainState.Move;
    }

    public void detachSlider()
    {
    }

    /// <summary>
    /// Completes tutorial step 3 and hides its panel. This runs only once step 2 is done and step 3
    /// is not.
    /// </summary>
    public void moveSlider()
    {
        if (PlayerPrefs.GetInt("tutor3") == 0 && PlayerPrefs.GetInt("tutor2") != 0)
        {
            PlayerPrefs.SetInt("tutor3", 1);
            GetComponent<ScreenController>().tutorMenu.SetActive(false);
            SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_img").SetActive(false);
            SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_text").SetActive(false);
            SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow1").SetActive(false);
            SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow2").SetActive(false);
            SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow3").SetActive(false);
        }
        touchSlider();
    }

	/// <summary>
	/// Escape goes back through ScreenController. Then movement runs, and then the station lamps
	/// are checked against the camera's new position.
	/// </summary>
	void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GetComponent<ScreenController>().Back();
        }

        trainMove();

        checkStation();
    }

    /// <summary>
    /// Does nothing while a back navigation is pending, and skips all of the block below during a
    /// station stop.
    /// </summary>
    void trainMove()
    {
        if (ScreenController.inst.goBack)
            return;

        // The gauges and the kilometre text also update in state None. Only movement and speed
        // changes need Move.
        if (trainState != TrainState.Station && currentTrain != null)
        {
            // Whole kilometres are added to the saved base and truncated. For example, base 12 and
            // camera z 3500 give 15.
            int km = countKm + (int)(mainCam.transform.position.z / 1000);
            // PlayerPrefs is written only when the value changes, not every frame.
            int savedKm = PlayerPrefs.GetInt("countkm");
            if (savedKm != km)
            {
                PlayerPrefs.SetInt("countkm", km);
            }
            countAllKm.text = "" + km + LanguageController.kmS[LanguageController.langNum];

            // The camera moves by last frame's speed before this frame's speed is changed below.
            if (trainState == TrainState.Move)
            {
                mainCam.transform.position += mainCam.transform.forward * speedCamera * Time.deltaTime;
            }
            if (trainState == TrainState.Move)
            {
                // Picks the acceleration step first. The emergency branch or stopTrainSpeed
                // replace it where they apply. At or above highSpeedLimit no band matches, and the
                // step keeps its old value.
                startTrainSpeed();
                // The branches below are checked in order: emergency brake, speed up toward the
                // slider, slow down toward the slider, and stop.
                if (emergencyStop)
                {
                    speedStep = allBrake[currentPrefs.currentBrake].emergencyStop;
                    speedCamera -= speedStep;
                    // Once speed drops to 0 or lower, halving the negative value and then the
                    // clamp leave it at exactly 0. For example, -4 becomes -2 and then 0.
                    if (speedCamera <= 0) speedCamera -= speedCamera / 2;
                    if (speedCamera < 0) speedCamera = 0;
                    if (!stopS.isPlaying && speedCamera > 0)
                        stopS.Play();

                    if (currentPrefs.currentRoad.isPlaying)
                        currentPrefs.currentRoad.Stop();
                }
                else if (speedCamera < currentTrain.speedSlider.value)
                {
                    // Speed is below the slider, so the acceleration step is added. Speed is
                    // capped at the engine's highSpeedLimit even when the slider is set higher.
                    speedCamera += speedStep;
                    if (speedCamera >= allEngine[currentPrefs.currentEngine].highSpeedLimit)
                    {
                        speedCamera = allEngine[currentPrefs.currentEngine].highSpeedLimit;
                    }
                    if (speedCamera > 1 && !currentPrefs.currentRoad.isPlaying)
                        currentPrefs.currentRoad.Play();
                    if (stopS.isPlaying)
                        stopS.Stop();
                    if (speedCamera < 0) speedCamera = 0;
                }
                else if (speedCamera > 0)
                {
                    // Speed is at or above the slider and still positive, so the stop profile's
                    // step is used. The speed hovers around the slider value from frame to frame.
                    stopTrainSpeed();
                    speedCamera -= speedStep;
                    if (speedCamera < 0)
                        speedCamera = 0;
                    else if (speedCamera > currentTrain.speedSlider.value + 5)
                    {
                        if (currentPrefs.currentRoad.isPlaying)
                            currentPrefs.currentRoad.Stop();

                        if (!stopS.isPlaying)
                            stopS.Play();
                    }
                }
                else
                {
                    // Reached only when speed is 0 or less and the slider is at 0 or less. The
                    // train leaves Move, and startRepeatAll re-arms the spawn coroutines for the
                    // next start.
                    speedCamera = 0;
                    trainState = TrainState.None;
                    startRepeatAll = true;

                    if (stopS.isPlaying)
                        stopS.Stop();
                    if (currentPrefs.currentRoad.isPlaying)
                        currentPrefs.currentRoad.Stop();
                }

                // The spawn chains start once per departure, the first time speed passes 1. They
                // stop again when speed falls to 1 or lower.
                if (startRepeatAll && speedCamera > 1)
                {
                    startRepeatAll = false;
                    StartCoroutine(repeatRailsCour = repeatRailsWait(0.1f));
                    StartCoroutine(addBlockCour = addBlockWait(0.1f));
                }
                else if (speedCamera <= 1)
                {
                    startRepeatAll = true;
                    // Each field holds its chain's pending step, so stopping it ends that chain.
                    if (repeatRailsCour != null)
                        StopCoroutine(repeatRailsCour);
                    if (addBlockCour != null)
                        StopCoroutine(addBlockCour);
                }
            }
            // Runs in both Move and None, so the needles also settle after a stop.
            rotateArrows();
        }
    }

    /// <summary>
    /// Looks only at the first non-null entry in stationArray, which is the oldest station still
    /// alive, and sets the cabin lamps from the camera's distance to it.
    /// </summary>
    void checkStation()
    {
        if (stationArray.Count > 0)
        {
            for (int i = 0; i < stationArray.Count; i++)
            {
                if (stationArray[i] != null)
                {
                    if (!stationStop)
                    {
                        // lampStop turns on within 800 units before the station. For example, with
                        // a station at z 1050 it is on from camera z 250. The window below turns
                        // it off again from z 1000.
                        if (stationArray[i].transform.position.z - 800 <= mainCam.transform.position.z)
                        {
                            if (stationArray[i].transform.position.z > mainCam.transform.position.z)
                                if (!currentTrain.lampStop.activeSelf)
                                    currentTrain.lampStop.SetActive(true);
                        }

                        // The station window runs from 50 before the station to 15 after it. At z
                        // 1050 that is camera z 1000 to 1065, where lampStation is on.
                        float lampTriggerUp = 50;
                        float lampTriggerDown = 15;
                        if (stationArray[i].transform.position.z - lampTriggerUp <= mainCam.transform.position.z
                            && (stationArray[i].transform.position.z + lampTriggerDown) >= mainCam.transform.position.z)
                        {
                            if (currentTrain.lampStop.activeSelf)
                                currentTrain.lampStop.SetActive(false);
                            if (!currentTrain.lampStation.activeSelf)
                                currentTrain.lampStation.SetActive(true);
                        }
                        else if (mainCam.transform.position.z > (stationArray[i].transform.position.z + lampTriggerDown))
                        {
                            if (currentTrain.lampStation.activeSelf)
                                currentTrain.lampStation.SetActive(false);
                        }
                    }
                    // Stops after the first live station, even when stationStop made the lamp
                    // checks skip it.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only while the camera is inside the same window of 50 before to 15 after the
    /// first live station, and only if the doors have not yet closed at that station.
    /// </summary>
    bool checkStationDoors()
    {
        if (stationDoors) return false;
        if (stationArray.Count > 0)
        {
            for (int i = 0; i < stationArray.Count; i++)
            {
                if (stationArray[i] != null)
                {                    
                    float lampTriggerUp = 50;
                    float lampTriggerDown = 15;
                    if (stationArray[i].transform.position.z - lampTriggerUp <= mainCam.transform.position.z)
                    {
                        if ((stationArray[i].transform.position.z + lampTriggerDown) >= mainCam.transform.position.z)
                        {
                            return true;
                        }
                    }
                    // Only the first live station counts. A later station cannot give true while
                    // an earlier one is still in the list.
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the acceleration step from the engine band that contains the current speed. For
    /// example, with limits 20, 50 and 100, speed 30 uses middleSpeed.
    /// </summary>
    void startTrainSpeed()
    {
        if (speedCamera < allEngine[currentPrefs.currentEngine].slowSpeedLimit)
        {
            speedStep = allEngine[currentPrefs.currentEngine].slowSpeed;
        }
        else if (speedCamera < allEngine[currentPrefs.currentEngine].middleSpeedLimit)
        {
            speedStep = allEngine[currentPrefs.currentEngine].middleSpeed;
        }
        else if (speedCamera < allEngine[currentPrefs.currentEngine].highSpeedLimit)
        {
            speedStep = allEngine[currentPrefs.currentEngine].highSpeed;
        }
    }

    /// <summary>
    /// Uses the same engine speed bands as startTrainSpeed but takes the step from the selected
    /// stop profile.
    /// </summary>
    void stopTrainSpeed()
    {
        if (speedCamera < allEngine[currentPrefs.currentEngine].slowSpeedLimit)
        {
            speedStep = allStop[currentPrefs.currentStop].slowStop;
        }
        else if (speedCamera < allEngine[currentPrefs.currentEngine].middleSpeedLimit)
        {
            speedStep = allStop[currentPrefs.currentStop].middleStop;
        }
        else if (speedCamera < allEngine[currentPrefs.currentEngine].highSpeedLimit)
        {
            speedStep = allStop[currentPrefs.currentStop].highStop;
        }
    }

    /// <summary>
    /// Turns speed into gauge output for the active cabin. Other cabin numbers show nothing.
    /// </summary>
    void rotateArrows()
    {
        switch (GlobalObserver.inst.cabinenumber)
        {
            default: break;
            case 1:
                {
                    // The speed needle turns 2 degrees per unit of speed and the tacho needle
                    // 1.25. At speed 30 they sit at -15 and 7.5 degrees.
                    currentTrain.speedArrow.transform.rotation = Quaternion.Euler(0, 0, 45 - speedCamera / 0.5f);
                    currentTrain.tahoArrow.transform.rotation = Quaternion.Euler(0, 0, 45 - speedCamera / 0.8f);
                } break;
            case 2:
                {
                    // The displayed value is speed times 0.8, truncated. Speed 50 shows 40.
                    MPH_text.text = (int)(speedCamera * 0.8f) + "\n MPH";
                } break;
            case 3:
                {
                    // Cabin 3 uses the same rates as cabin 1 from different zero angles.
                    currentTrain.speedArrow.transform.rotation = Quaternion.Euler(0, 0, 138 - speedCamera / 0.5f);
                    currentTrain.tahoArrow.transform.rotation = Quaternion.Euler(0, 0, 135 - speedCamera / 0.8f);
                } break;
        }
    }

    /// <summary>
    /// Halts the train at once, without braking. State Station freezes trainMove until waitPassWait
    /// sets Move again.
    /// </summary>
    void stopTrainStation()
    {
        stationStop = true;
        // The running spawn chains keep rescheduling, because the state is not None. They spawn
        // nothing while this is true, and trainMove stops them once the train moves again at speed
        // 1 or lower.
        startRepeatAll = true;
        speedCamera = 0;
        trainState = TrainState.Station;

        currentTrain.lampStop.SetActive(false);
        currentTrain.lampStation.SetActive(false);

        if (currentPrefs.currentRoad.isPlaying)
            currentPrefs.currentRoad.Stop();
    }

    /// <summary>
    /// Lays the next rail after the last one, a terrain tile every 20th call outside world 4, and
    /// in world 3 a pair of lamps.
    /// </summary>
    void repeatRails() {
        // Rail spacing is the depth of the rail sprite's bounds, so the rails sit end to end.
        float zSize = roadList[1].GetComponent<SpriteRenderer>().bounds. size.z;

        // countGrass counts calls, so tiles are laid on calls 0, 20, 40 and so on. Each tile is
        // placed one terrain depth after the previous one.
        if (countGrass % 20 == 0 && choose != 4)
        {
            // The tile is placed along z using the terrain data's z size.
            float yOffset = roadList[0].GetComponent<Terrain>().terrainData.size.z;
            Vector3 pos = new Vector3();
            if (allGrass.Count == 0)
            {
                pos = startList[1].transform.position;
            } else
            {
                pos = allGrass[allGrass.Count - 1].transform.position;
            }
            pos.z += yOffset;

            // Terrain comes from the pool at roadStack[0] and rails from roadStack[1], matching
            // roadList indices 0 and 1.
            GameObject ga = roadStack[0].Get();
            ga.transform.position = pos;
            ga.SetActive(true);
            allGrass.Add(ga);
        }
        countGrass += 1;

        Vector3 pos2 = new Vector3();
        if (allRails.Count == 0) {
            pos2 = startList[0].transform.position;
        }
        else {
            pos2 = allRails[allRails.Count - 1].transform.position;
        }
        // The first rail goes one rail depth past startList[0], not on it.
        pos2.z += zSize;

        GameObject go = roadStack[1].Get();
        go.transform.position = pos2;
        go.SetActive(true);
        allRails.Add(go);

        if (choose == 3)
        {
            Vector3 pos3 = new Vector3();
            if (allLight.Count == 0)
            {
                // The first pair starts at the origin, raised by half the lamp's height. Later
                // pairs take their y and z from the last lamp placed.
                pos3.y += roadList[9].GetComponent<SpriteRenderer>().bounds.size.y / 2;
            }
            else if (allLight.Count > 0)
            {
                pos3 = allLight[allLight.Count - 1].transform.position;
            }
            pos3.x = -18;
            // Each pair is startConst * 2 further along than the last. With startConst 50 that
            // gives z 100, 200, 300 and so on.
            pos3.z += startConst * 2;

            GameObject go2 = roadStack[9].Get();
            go2.transform.position = pos3;
            go2.SetActive(true);
            allLight.Add(go2);

            // The same position is mirrored to the other side of the track at x 15. The next pair
            // overwrites x again.
            pos3.x = 15;
            GameObject go3 = roadStack[9].Get();
            go3.transform.position = pos3;
            go3.SetActive(true);
            allLight.Add(go3);
        }
    }

    /// <summary>
    /// Places one step of the 50-step cycle at z = countObjects * startConst + startConst, then
    /// runs destroyObjects.
    /// </summary>
    void addBlock()
    {
        // Step 0 of each cycle places a station, its traffic light and the four objects around it.
        if (countObjects % 50 == 0)
        {
            Vector3 pos = new Vector3();

            // Random.Range with ints leaves out the upper bound, so this gives 0 or 1. The same
            // holds for stationId below, which gives prefab 2 or 3.
            int xSide = Random.Range(0, 2);
            // The station goes left of the track at -40 or right at 34. Worlds 4 and 5 push it out
            // to -55 or 46.
            if (xSide < 1) { 
                pos.x = -40;
            if (choose == 4 || choose == 5)
                    pos.x = -55;
            } else
            {
                pos.x = 34;
                if (choose == 4 || choose == 5)
                    pos.x = 46;
            }

            int stationId = Random.Range(2, 4);

            pos.y += roadList[stationId].GetComponent<SpriteRenderer>().bounds.size.y / 2;
            // With startConst 50 and countObjects 100 this is z 5050. The station lines up with
            // the block grid.
            pos.z += (countObjects * startConst) + startConst;

            // Stations are instantiated and parented to gameScreen rather than pooled, so
            // destroyObjects and Reset destroy them.
            GameObject go = Instantiate(roadList[stationId],
                                    pos,
                                    roadList[stationId].transform.rotation);
            go.transform.parent = GetComponent<ScreenController>().gameScreen.transform;
            stationArray.Add(go);

            // The traffic light uses GetComponentInChildren, so its sprite can sit on a child
            // object.
            int trafficLight = 8;
            Vector3 pos2 = new Vector3();
            pos2.x = 17;
            pos2.y += roadList[trafficLight].GetComponentInChildren<SpriteRenderer>().bounds.size.y / 2;
            // The traffic light stands startConst - 10 past the station, at 5090 in the example
            // above. waitPassWait turns its light green after the stop.
            pos2.z += (countObjects * startConst) + (startConst * 2) - 10;

            GameObject go2 = Instantiate(roadList[trafficLight],
                                    pos2,
                                    roadList[trafficLight].transform.rotation);
            go2.transform.parent = GetComponent<ScreenController>().gameScreen.transform;
            trafficLightArray.Add(go2);

            // Prefabs 4 to 7 stand at x 17, at offsets of startConst, -300, -500 and -800. With
            // the numbers above that is z 5050, 4750, 4550 and 4250, which lie before the station.
            for (int i = 0; i < 4; i++)
            {
                int id = 4;
                float offset = startConst;
                switch (i)
                {
                    case 0: id = 4; offset = startConst; break;
                    case 1: id = 5; offset = startConst - 300; break;
                    case 2: id = 6; offset = startConst - 500; break;
                    case 3: id = 7; offset = startConst - 800; break;
                }
                Vector3 pos3 = new Vector3();
                pos3.x = 17;
                pos3.y += roadList[id].GetComponent<SpriteRenderer>().bounds.size.y / 2;
                pos3.z += (countObjects * startConst) + offset;

                GameObject go3 = roadStack[id].Get();
                go3.transform.position = pos3;
                go3.SetActive(true);
                allBlocks.Add(go3);
            }
        }
        else if (countObjects % 50 > 1 && countObjects % 50 < 48)
        {
            // Steps 2 to 47 each place one scenery prefab. Steps 1, 48 and 49 place nothing.
            Vector3 pos = new Vector3();
            bool right = false;
            GameObject go = null;

            // Scenery is spaced startConst per step, as the stations are, so the steps kept empty
            // around each station stay clear of it.
            pos.z += (countObjects * startConst) + startConst;
            // chance is 0 to 99. The branches below split it into percentage bands, each with its own
            // prefab index range in the theme's list.
            int chance = Random.Range(0, 100);
            // Index into the active world's objectsList and objStack. Bands give int ranges whose
            // upper bound is left out.
            int randomThing = 0;
            switch (choose)
            {
                case 1:
                    {
                        // Bands with right set get a random side offset below. Bands without it
                        // keep the x they set here, or 0, which is the track line.
                        if (chance < 5) // tears
                        {
                            right = true;
                            randomThing = Random.Range(0, 3);
                        }
                        else if (chance < 10) // look left
                        {
                            right = true;
                            randomThing = Random.Range(2, 4);
                        }
                        else if (chance < 20) // cloud
                        {
                            right = true;
                            randomThing = Random.Range(4, 6);
                        }
                        else if (chance < 30) // Santa
                        {
                            right = true;
                            randomThing = 6;
                        }
                        else if (chance < 32) // clock
                        {
                            // Index 13 or 14 is placed 150 units to one side, with no extra side
                            // offset.
                            right = false;
                            randomThing = Random.Range(13, 15);
                            int side = Random.Range(0, 2);
                            if (side < 1) { pos.x -= 150; }
                            else { pos.x += 150; }
                        }
                        else if (chance < 35) // lamp
                        {
                            right = true;
                            randomThing = Random.Range(10, 13);
                        }
                        else if (chance < 40) // table
                        {
                            // Index 16 stands on the track line at x 0.
                            right = false;
                            randomThing = 16;
                            pos.x = 0;
                        }
                        else
                        {
                            right = true;
                            randomThing = Random.Range(7, 10);
                        }
                        // Lifts the object by half its sprite height. This rule repeats for each
                        // world.
                        pos.y += objectsList1[randomThing].GetComponent<SpriteRenderer>().bounds.size.y / 2;
                    } break;
                case 2:
                    {
                        // World 2 uses indices 0 to 10 with chance 30 percent, and otherwise 11 to
                        // 13, always off to one side.
                        if (chance < 30) // left,right flower
                        {
                            right = true;
                            randomThing = Random.Range(0, 11);
                        }
                        else
                        {
                            right = true;
                            randomThing = Random.Range(11, 14);
                        }
                        pos.y += objectsList2[randomThing].GetComponent<SpriteRenderer>().bounds.size.y / 2;

                    } break;
                case 3:
                    {
                        // The lamp band holds only on steps 6 to 44. Outside them a chance under 5
                        // falls through to the cone band. Lamps stay at x 0, and index 10 is
                        // lowered by a further 10.
                        if (chance < 5 && countObjects % 50 > 5 && countObjects % 50 < 45) // lamp
                        {
                            right = false;
                            randomThing = Random.Range(10, 14);
                            if (randomThing == 10)
                            {
                                pos.y -= 10;
                            }
                        }
                        else if (chance < 7) // traffic cone
                        {
                            // Cones are set 150 units out and, because right is set, also get the
                            // side offset below. The two shifts add, so a cone lands about 196 to
                            // 229 units from the track when both go the same way.
                            right = true;
                            randomThing = Random.Range(0, 3);
                            int side = Random.Range(0, 2);
                            if (side < 1) { pos.x -= 150; }
                            else { pos.x += 150; }
                        }
                        else if (chance < 10) // signs
                        {
                            right = true;
                            randomThing = Random.Range(14, 18);
                        }
                        else if (chance < 20) // country
                        {
                            right = true;
                            randomThing = Random.Range(18, 41);
                        }
                        else
                        {
                            right = true;
                            randomThing = Random.Range(3, 10);
                        }
                        pos.y += objectsList3[randomThing].GetComponent<SpriteRenderer>().bounds.size.y / 2;
                    }
                    break;
                case 4:
                    {
                        // In theme 4, chance over 80 places a free-floating object off to one side at
                        // a random height. The other two bands differ only in height.
                        if (chance > 80)
                        {
                            // The height is a whole number from -15 to 19. It replaces y, and half
                            // the sprite height is added below.
                            right = false;
                            randomThing = Random.Range(0, 7);
                            pos.y = Random.Range(-15, 20);
                            pos.x = Random.Range(1, 3) == 1 ? Random.Range(100f, 50f) : Random.Range(-100f, -50f);
                        }
                        else if (chance < 30) // planet ring
                        {
                            // Both of these bands use prefab 8: under 30 it is placed low, from
                            // -15 to -6, and from 30 to 80 high, from 10 to 29.
                            right = true;
                            randomThing = Random.Range(8, 9);
                            pos.y = Random.Range(-15, -5);
                        }
                        else
                        {
                            right = true;
                            randomThing = Random.Range(8, 9);
                            pos.y = Random.Range(10, 30);
                        }
                        pos.y += objectsList4[randomThing].GetComponent<SpriteRenderer>().bounds.size.y / 2;
                    }
                    break;
                case 5:
                    {
                        // The clock band uses indices 14 to 20 at x -100 or 100. Other draws use
                        // indices 0 to 13, raised 10 to 19 and offset to one side.
                        if (chance < 30) // clock 
                        {
                            right = false;
                            randomThing = Random.Range(14, 21);
                            pos.x = Random.Range(1, 3) == 1 ? -100 : 100;
                        }
                        else
                        {
                            right = true;
                            randomThing = Random.Range(0, 14);
                            pos.y = Random.Range(10, 20);
                        }
                        pos.y += objectsList5[randomThing].GetComponent<SpriteRenderer>().bounds.size.y / 2;
                    }
                    break;
                case 6:
                    {
                        // World 6 bands: 0 to 8, 9 to 13, 14 and 15, lamps 29 and 30 on the track
                        // line, and otherwise 16 to 28.
                        if (chance < 30) // brick
                        {
                            right = true;
                            randomThing = Random.Range(0, 9);
                        }
                        else if (chance < 35) // clock
                        {
                            right = true;
                            randomThing = Random.Range(9, 14);
                        }
                        else if (chance < 38) // signs
                        {
                            right = true;
                            randomThing = Random.Range(14, 16);
                        }
                        else if (chance < 40) // lamp
                        {
                            right = false;
                            randomThing = Random.Range(29, 31);
                            pos.x = 0;
                        }
                        else
                        {
                            right = true; // small house
                            randomThing = Random.Range(16, 29);
                        }
                        pos.y += objectsList6[randomThing].GetComponent<SpriteRenderer>().bounds.size.y / 2;

                        if (choose == 3 && randomThing == 10)
                        {
                            pos.y -= 5;
                        }

                    }
                    break;
                default:
                    break;
            }
            // A coin flip picks the side. Left distances are 46 to 79 and right distances 32 to
            // 79, plus any per-prefab extra.
            if (right)
            {
                int side = Random.Range(0, 2);
                if (side < 1)
                {
                    // World 3 indices 18 and 19 get 10 more on both sides, and world 1 indices 6
                    // and 8 get 20 more.
                    float xOffs = Random.Range(46, 80);
                    int extraOffset = 0;
                    if (choose == 3)
                    {
                        if (randomThing == 18 || randomThing == 19) { extraOffset = 10; }
                    }
                    if (choose == 1)
                    {
                        if (randomThing == 6 || randomThing == 8) { extraOffset = 20; }
                    }
                    pos.x -= (xOffs + extraOffset);
                    
                }
                else
                {
                    float xOffs = Random.Range(32, 80);
                    int extraOffset = 0;
                    // On the right, world 3 adds 5 by default. Indices 18 and 19 replace that 5
                    // with 10.
                    if (choose == 3) { extraOffset = 5; }
                    if (choose == 3)
                    {
                        if (randomThing == 18 || randomThing == 19) { extraOffset = 10; }
                    }
                    if (choose == 1)
                    {
                        if (randomThing == 6 || randomThing == 8) { extraOffset = 20; }
                    }
                    pos.x += (xOffs + extraOffset);
                }
            }

            // Takes the chosen prefab from the active world's pool, so randomThing must be below
            // that world's objectsList count.
            switch (choose)
            {
                case 1:
                    {
                        go = objStack1[randomThing].Get();
                    }
                    break;
                case 2:
                    {
                        go = objStack2[randomThing].Get();
                    }
                    break;
                case 3:
                    {
                        go = objStack3[randomThing].Get();
                    }
                    break;
                case 4:
                    {
                        go = objStack4[randomThing].Get();
                    }
                    break;
                case 5:
                    {
                        go = objStack5[randomThing].Get();
                    }
                    break;
                case 6:
                    {
                        go = objStack6[randomThing].Get();
                    }
                    break;
            }
            // The object is recorded in allBlocks so that destroyObjects can deactivate it once it
            // is behind the camera.
            go.transform.position = pos;
            go.SetActive(true);
            allBlocks.Add(go);
        }
        // The step advances even on empty steps, so the station cycle stays at 50 steps.
        countObjects += 1;

        // Cleanup runs once per addBlock call, both during the 50 setup calls and during the
        // coroutine-driven calls.
        destroyObjects();
    }

    /// <summary>
    /// One step of the track chain. It spawns only while startRepeatAll is false and schedules the
    /// next step while the state is not None. Delays shrink with speed: 0.8 s at 20 or less, down
    /// to 0.1 s above 80.
    /// </summary>
    IEnumerator repeatRailsWait(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        if (!startRepeatAll)
        {
            repeatRails();
        }
        // The chain ends on its own only when the train returns to None. In Station it keeps
        // running without spawning.
        if (trainState != TrainState.None)
        {
            float nextWait;
            if (speedCamera > 80)
            {
                nextWait = 0.1f;
            }
            else if (speedCamera > 60)
            {
                nextWait = 0.3f;
            }
            else if (speedCamera > 40)
            {
                nextWait = 0.5f;
            }
            else if (speedCamera > 20)
            {
                nextWait = 0.6f;
            }
            else
            {
                nextWait = 0.8f;
            }
            StartCoroutine(repeatRailsCour = repeatRailsWait(nextWait));
        }
    }

    /// <summary>
    /// Same chain pattern for addBlock. Its delays run from 1 s at speed 20 or less down to 0.2 s
    /// above 80, so blocks come at about half the rate of rails at each speed band.
    /// </summary>
    IEnumerator addBlockWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!startRepeatAll)
        {
            addBlock();
        }
        if (trainState != TrainState.None)
        {
            float nextWait;
            if (speedCamera > 80)
            {
                nextWait = 0.2f;
            }
            else if (speedCamera > 60)
            {
                nextWait = 0.4f;
            }
            else if (speedCamera > 40)
            {
                nextWait = 0.6f;
            }
            else if (speedCamera > 20)
            {
                nextWait = 0.8f;
            }
            else
            {
                nextWait = 1f;
            }
            StartCoroutine(addBlockCour = addBlockWait(nextWait));
        }
    }

    /// <summary>
    /// The horn does not restart while it is still playing.
    /// </summary>
    public void beepButton()
    {
        if (!currentPrefs.currentBeep.isPlaying)
            currentPrefs.currentBeep.Play();
    }

    /// <summary>
    /// Closes the doors only inside the station window and only from Opened. The state becomes None
    /// during the 1.5 s delay, so repeated presses do nothing until waitPassWait sets Closed.
    /// </summary>
    public void closeDoors()
    {
        if (checkStationDoors())
        {
            if (doorState == DoorState.Opened)
            {
                doorState = DoorState.None;
                currentTrain.lampDoor.SetActive(false);
                clickS.Play();
                if (!doorS.isPlaying)
                    doorS.Play();
                waitPassWaitCour = waitPassWait(1.5f, true);
                StartCoroutine(waitPassWaitCour);

                // Tutorial step 2 shows once, right after step 1, and points at the slider arrow
                // (tutor_arrow3).
                if (PlayerPrefs.GetInt("tutor2") == 0 && PlayerPrefs.GetInt("tutor1") != 0)
                {
                    PlayerPrefs.SetInt("tutor2", 1);
                    GetComponent<ScreenController>().tutorMenu.SetActive(true);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_text").GetComponent<Text>().text = LanguageController.tutor2S[LanguageController.langNum];
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_text").SetActive(true);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow1").SetActive(false);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow2").SetActive(false);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow3").SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Opens the doors only inside the station window and only from Closed. It stops the train at
    /// once and, after 1.5 s, waitPassWait boards the passengers.
    /// </summary>
    public void openDoors()
    {
        if (checkStationDoors())
        {
            if (doorState == DoorState.Closed)
            {
                doorState = DoorState.None;
                currentTrain.lampDoor.SetActive(true);
                clickS.Play();
                if (!doorS.isPlaying)
                    doorS.Play();
                // The stop happens here rather than after the delay, so the train cannot move on
                // while the doors open.
                stopTrainStation();
                waitPassWaitCour = waitPassWait(1.5f, false);
                StartCoroutine(waitPassWaitCour);

                // Tutorial step 1 shows the first time the doors open and points at tutor_arrow2.
                if (PlayerPrefs.GetInt("tutor1") == 0)
                {
                    PlayerPrefs.SetInt("tutor1", 1);
                    GetComponent<ScreenController>().tutorMenu.SetActive(true);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_img").SetActive(true);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_text").GetComponent<Text>().text = LanguageController.tutor1S[LanguageController.langNum];
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_text").SetActive(true);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow1").SetActive(false);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow2").SetActive(true);
                    SFun.getChildGameObject(GetComponent<ScreenController>().tutorMenu, "tutor_arrow3").SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Finishes a door action after the delay. It is called with false by openDoors, which runs
    /// boarding and leaves the doors Opened, and with true by closeDoors, which closes them and
    /// sends the train on.
    /// </summary>
    IEnumerator waitPassWait(float waitTime, bool open)
    {
        yield return new WaitForSeconds(waitTime);
        if (!open)
        {
            if (!cheerS.isPlaying)
                cheerS.Play();
            // Both counts are whole numbers from 300 to 999. For example, 500 on board plus 700
            // boarding minus 900 leaving gives 300.
            int up = 1000;
            int down = 300;
            int randPass = Random.Range(down, up);
            int randPass2 = Random.Range(down, up);
            countpasstrain += randPass;
            // At the first stop of a run no one leaves, and the travel total is unchanged.
            if (!startGame)
            {
                countpasstrain -= randPass2;
            }
            // The on-board count never goes below 0.
            if (countpasstrain <= 0)
            {
                countpasstrain = 0;
            }
            countPassTrain.number = countpasstrain;
            if (!startGame)
            {
                // Passengers who leave are added to the saved lifetime travel total.
                int sum = PlayerPrefs.GetInt("countpasstravel") + randPass2;
                PlayerPrefs.SetInt("countpasstravel", sum);
                countPassTravel.number = sum;
            }
            doorState = DoorState.Opened;
        }
        else
        {
            // Setting Move lets the train accelerate toward the slider at once. stationDoors
            // blocks another stop at this station.
            doorState = DoorState.Closed;
            trainState = TrainState.Move;
            stationDoors = true;
            startGame = false;
            // traffic light
            if (trafficLightArray.Count > 0)
            {
                // Switches only the first traffic light within 200 units ahead of the camera, or
                // any light already passed, to green.
                for (int i = 0; i < trafficLightArray.Count; i++)
                {
                    if (trafficLightArray[i].transform.position.z - 200 <= mainCam.transform.position.z)
                    {
                        SFun.getChildGameObject(trafficLightArray[i], "red_light").SetActive(false);
                        SFun.getChildGameObject(trafficLightArray[i], "green_light").SetActive(true);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the run to its starting state: camera back at the start, spawned stations destroyed,
    /// lists cleared, pools reset, sounds stopped and flags re-armed.
    /// </summary>
    public void Reset()
    {
        // trainMove has already saved the covered distance, so reloading the base here keeps the
        // kilometres while the camera goes back to the start. For example, base 12 at z 3500 saved
        // 15, which becomes the new base.
        countKm = PlayerPrefs.GetInt("countkm");
        mainCam.transform.position = camStartPosition;
        speedCamera = 0;
        if (waitPassWaitCour != null)
            StopCoroutine(waitPassWaitCour);
        if (currentTrain != null)
        {
            // With speed already 0, this sets the needles or MPH text back to zero before the
            // cabin is hidden.
            rotateArrows();
            currentTrain.cabin.SetActive(false);
        }
        // Stations and traffic lights are instantiated, not pooled, so they are destroyed here
        // instead of being reset.
        if (stationArray.Count > 0)
        {
            for (int i = 0; i < stationArray.Count; i++)
            {
                Destroy(stationArray[i]);
            }
        }
        if (trafficLightArray.Count > 0)
        {
            for (int i = 0; i < trafficLightArray.Count; i++)
            {
                Destroy(trafficLightArray[i]);
            }
        }
        allRails.Clear();
        allLight.Clear();
        allBlocks.Clear();
        allGrass.Clear();
        stationArray.Clear();
        trafficLightArray.Clear();
        // Skips the null placeholders that Awake put at indices 2, 3 and 8.
        if (roadStack.Count > 0)
        {
            for (int i = 0; i < roadStack.Count; i++)
            {
                if (roadStack[i] != null)
                {
                    roadStack[i].Reset();
                }
            }
        }
        // Only the active world's pools have entries. The other loops do nothing.
        if (objStack1.Count > 0)
        {
            for (int i = 0; i < objStack1.Count; i++)
            {
                objStack1[i].Reset();
            }
        }
        if (objStack2.Count > 0)
        {
            for (int i = 0; i < objStack2.Count; i++)
            {
                objStack2[i].Reset();
            }
        }
        if (objStack3.Count > 0)
        {
            for (int i = 0; i < objStack3.Count; i++)
            {
                objStack3[i].Reset();
            }
        }
        if (objStack4.Count > 0)
        {
            for (int i = 0; i < objStack4.Count; i++)
            {
                objStack4[i].Reset();
            }
        }
        if (objStack5.Count > 0)
        {
            for (int i = 0; i < objStack5.Count; i++)
            {
                objStack5[i].Reset();
            }
        }
        if (objStack6.Count > 0)
        {
            for (int i = 0; i < objStack6.Count; i++)
            {
                objStack6[i].Reset();
            }
        }

        if (stopS.isPlaying)
            stopS.Stop();
        if (doorS.isPlaying)
            doorS.Stop();
        if (bellS.isPlaying)
            bellS.Stop();
        if (cheerS.isPlaying)
            cheerS.Stop();

        // Clears the run flags so that the next run starts as a first stop, with no station
        // handled yet.
        doorState = DoorState.Closed;
        trainState = TrainState.None;
        startGame = true;
        stationStop = false;
        stationDoors = false;
        countObjects = 0;
        countpasstrain = 0;
        countPassTrain.number = countpasstrain;
        startRepeatAll = true;

        if (currentPrefs.currentBeep != null && currentPrefs.currentBeep.isPlaying)
            currentPrefs.currentBeep.Stop();
        if (currentPrefs.currentRoad != null && currentPrefs.currentRoad.isPlaying)
            currentPrefs.currentRoad.Stop();
    }
    /// <summary>
    /// Deactivates pooled pieces that are more than destroyConst behind the camera, and destroys
    /// stations and traffic lights that have passed.
    /// </summary>
    void destroyObjects()
    {
        if (allBlocks.Count > 0)
        {
            for (int i = 0; i < allBlocks.Count; i++)
            {
                if ((allBlocks[i].transform.position.z + destroyConst) < mainCam.transform.position.z)
                {
                    allBlocks[i].SetActive(false);
                }
            }
        }
        if (allRails.Count > 0)
        {
            for (int i = 0; i < allRails.Count; i++)
            {
                if ((allRails[i].transform.position.z + destroyConst) < mainCam.transform.position.z)
                {
                    allRails[i].SetActive(false);
                }
            }
        }

        if (allLight.Count > 0)
        {
            for (int i = 0; i < allLight.Count; i++)
            {
                if ((allLight[i].transform.position.z + destroyConst) < mainCam.transform.position.z)
                {
                    allLight[i].SetActive(false);
                }
            }
        }

        if (allGrass.Count > 0)
        {
            for (int i = 0; i < allGrass.Count; i++)
            {
                // Terrain tiles stay for destroyConst * 10, which is 500 when destroyConst is 50,
                // because a tile is deep and the camera still sees it.
                if ((allGrass[i].transform.position.z + destroyConst * 10) < mainCam.transform.position.z)
                {
                    allGrass[i].SetActive(false);
                }
            }
        }

        // Removing a passed station clears stationStop and stationDoors, so the next station can
        // be stopped at and its doors used again.
        if (stationArray.Count > 0)
        {
            for (int i = 0; i < stationArray.Count; i++)
            {
                if ((stationArray[i].transform.position.z + destroyConst) < mainCam.transform.position.z)
                {
                    stationStop = false;
                    stationDoors = false;
                    Destroy(stationArray[i]);
                    stationArray.Remove(stationArray[i]);
                }
            }
        }
        if (trafficLightArray.Count > 0)
        {
            for (int i = 0; i < trafficLightArray.Count; i++)
            {
                if ((trafficLightArray[i].transform.position.z + destroyConst) < mainCam.transform.position.z)
                {
                    Destroy(trafficLightArray[i]);
                    trafficLightArray.Remove(trafficLightArray[i]);
                }
            }
        }
    }
}
