/*
 * Builds a level scene in code and fills in every reference its scripts read. Make first creates
 * the parts all levels share: the manager, the canvas panels, the language swaps, the truck, the
 * forklift, the camera, the stops and the pallets. A switch on the level number then adds one
 * level script and hands it the objects it needs, switching some off or reparenting them first.
 * Truck and Forklift return their controllers so the switch can pass them on. Forklift also
 * registers its fork buttons in Host.held, which Host clears when a scene loads, so that
 * registration has to happen inside Make.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Scene N+1 is level N, as the scene holds it: the GameManager with its panels, the complete and fail
// panels, the truck and the forklift, camera, mobile buttons, minimap, the stops and pallets, and the
// level's own script with every field it reads.
public static class LevelScene
{
    // The vehicles' materials, shared with the shop, which puts the chosen skins on them.
    public static readonly Material TruckMaterial = new Material { name = "truck" };
    /// <summary>
    /// Both fields are static, so every level build reuses the same two Material objects rather
    /// than making new ones, and whatever the shop changes on them in the menu is what Truck and
    /// Forklift put on the vehicles.
    /// </summary>
    public static readonly Material ForkliftMaterial = new Material { name = "forklift" };

    /// <summary>
    /// Levels 1 to 12 each have a case; any other number still gets every shared object but leaves
    /// the Level object with no script.
    /// </summary>
    public static void Make(int level)
    {
        GameObject managerObject = Build.Obj("GameManager");
        GameObject canvas = Build.Obj("LevelCanvas");
        var gm = managerObject.AddComponent<gameManager>();
        // Only level 1 sets isLevel1 and only levels 3 and 7 set useTimer, while CarBustedtimer is
        // 180 on every level whether the timer is used or not.
        gm.isLevel1 = level == 1;
        gm.useTimer = level == 3 || level == 7;
        gm.CarBustedtimer = 180f;
        // The button sound sits on the manager object and the music on its child Music, so they
        // are two separate AudioSources.
        gm.buttonSound = managerObject.AddComponent<AudioSource>();
        gm.backgroundMusic = Build.Obj("Music", managerObject).AddComponent<AudioSource>();

        // Build.Ui leaves the panel active, so ObjecticeOnEnable gets its enable as soon as the
        // panel is made.
        gm.objectivePanel = Build.Ui("ObjectivePanel", canvas);
        gm.objectivePanel.AddComponent<ObjecticeOnEnable>();
        Build.Text("ObjectiveText", Build.Ui("ObjectiveImage", gm.objectivePanel));
        Build.Ui("ObjectiveTitle", gm.objectivePanel);
        // OK is given no listener here, so invoking its onClick runs no persistent call.
        Build.Button("OK", gm.objectivePanel);
        gm.miniMapObj = Build.Text("MiniMapObjective", canvas);
        // This button is also built with no listener.
        Build.Button("Change Camera Button", canvas);
        Build.Button("Pause", canvas, gm.pauseClick);
        Build.Button("HideMap", canvas, gm.hideMiniMap);
        Build.Button("ShowMap", canvas, gm.showMiniMap);
        // The same circle becomes gm.miniMapClick's host here and truck.miniMap in Truck, so both
        // scripts refer to one object.
        GameObject miniMapCircle = Build.Ui("MiniMapCircle", canvas);
        gm.miniMapClick = miniMapCircle.AddComponent<bl_MiniMap>();
        gm.miniMap = Build.Obj("MiniMap");
        gm.miniMap.layer = LayerMask.NameToLayer("Road");

        // The pause panel starts inactive; its three buttons stay in locals so the language script
        // can be handed their Images below.
        gm.pausePanel = Build.Ui("PausePanel", canvas, false);
        gm.pausePanel.AddComponent<PauseOnEnable>();
        Button resume = Build.Button("Resume", gm.pausePanel, gm.resumeClick);
        Button pauseRestart = Build.Button("Restart", gm.pausePanel, gm.restartClick);
        Button pauseMenu = Build.Button("Menu", gm.pausePanel, gm.mainMenuClick);
        // FreeCoins has no listener; gm keeps only its GameObject.
        gm.freeBen = Build.Button("FreeCoins", gm.pausePanel).gameObject;

        // The timer panel is built on every level, not just the timed ones, and its Animator
        // starts disabled.
        gm.timerPanel = Build.Ui("TimerPanel", canvas);
        gm.timerText = Build.Text("TimerText", gm.timerPanel);
        gm.timerPulsing = gm.timerText.gameObject.AddComponent<Animator>();
        gm.timerPulsing.enabled = false;
        gm.timerPanel.AddComponent<FreeAddTime>().addTime = Build.Button("AddTime", gm.timerPanel).gameObject;
        gm.hitsPanel = Build.Ui("HitsPanel", canvas);
        // Range(1, 5) yields 1 to 5, so this makes Health1 to Health5 in that order; Truck passes
        // the array on as healthHits.
        GameObject[] healthMarks = Enumerable.Range(1, 5).Select(i => Build.Ui("Health" + i, gm.hitsPanel)).ToArray();
        gm.RewardAdTimeDialogue = Build.Ui("RewardDialogue", canvas, false);
        Build.Button("Yes", gm.RewardAdTimeDialogue, gm.Yes_Click);
        Build.Button("No", gm.RewardAdTimeDialogue, gm.No_Click);

        // Next, Restart, Menu and the RateUs panel all sit inside the complete panel. The level
        // scripts receive it as lvlComplete, but gm is not given it here.
        LevelCompleteTransition complete = EndPanel("CompletePanel", canvas, gm, true);
        Button next = Build.Button("Next", complete.gameObject, gm.nextLevelClick);
        Button completeRestart = Build.Button("Restart", complete.gameObject, gm.restartClick);
        Button completeMenu = Build.Button("Menu", complete.gameObject, gm.mainMenuClick);
        gm.RateUs_PAnel = Build.Ui("RateUsPanel", complete.gameObject);
        Build.Button("RateUs", gm.RateUs_PAnel, gm.Rate_Us);
        // The fail panel goes both to gm.lvlFail and to the local used for its buttons and title.
        LevelCompleteTransition fail = gm.lvlFail = EndPanel("FailPanel", canvas, gm, false);
        Button failRestart = Build.Button("Restart", fail.gameObject, gm.restartClick);
        Button failMenu = Build.Button("Menu", fail.gameObject, gm.mainMenuClick);

        // The number after each field name marks the panel: 1 is the complete panel, 2 the fail
        // panel and 3 the pause panel. The four button sprites are shared by the matching button
        // on every panel.
        var language = managerObject.AddComponent<chineseLanguage>();
        language.nextBtn1 = next.GetComponent<Image>();
        language.restartBtn1 = completeRestart.GetComponent<Image>();
        language.menuBtn1 = completeMenu.GetComponent<Image>();
        language.restartBtn2 = failRestart.GetComponent<Image>();
        language.menuBtn2 = failMenu.GetComponent<Image>();
        language.resumeBtn3 = resume.GetComponent<Image>();
        language.restartBtn3 = pauseRestart.GetComponent<Image>();
        language.menuBtn3 = pauseMenu.GetComponent<Image>();
        language.nextBtn = Build.Sprite("next");
        language.restartBtn = Build.Sprite("restart");
        language.resumeBtn = Build.Sprite("resume");
        language.menuBtn = Build.Sprite("menu");
        // These titles are made only so their Images can be handed to the language script.
        language.pauseTitle = Build.Ui("PauseTitle", gm.pausePanel).GetComponent<Image>();
        language.failTitle = Build.Ui("FailTitle", fail.gameObject).GetComponent<Image>();
        language.completeTitle = Build.Ui("CompleteTitle", complete.gameObject).GetComponent<Image>();
        language.pauseTitleSprite = Build.Sprite("paused");
        language.failTitleSprite = Build.Sprite("failed");
        language.completeTitleSprite = Build.Sprite("complete");

        // RCCMobileButtons is passed on only to levels 5, 9 and 12.
        GameObject mobile = Build.Ui("MobileButtons", canvas);
        var mobileButtons = mobile.AddComponent<RCCMobileButtons>();
        // AdsCaller is a root object tagged Ad, not a child of the canvas.
        Build.Obj("AdsCaller", null, true, "Ad").AddComponent<AdsCallerManager>();

        // The truck is built before the camera, whose playerCar is the truck's transform on every
        // level.
        truckController truck = Truck(gm, healthMarks, miniMapCircle, canvas);
        LifterController lifter = Forklift("Forklift", canvas, true);
        var cam = Build.Obj("Main Camera").AddComponent<RCCCarCamera>();
        cam.playerCar = truck.transform;

        // Truck puts the truck at z 20 and the stop is at z 60. The tagged trigger is nested two
        // deep, TruckStop, then Marker, then TruckStopTrigger, under the glowing marker.
        GameObject truckStop = Build.Obj("TruckStop").At(0, 0, 60);
        GameObject marker = Build.Obj("Marker", truckStop);
        marker.AddComponent<MeshRenderer>().material = new Material { name = "glow" };
        marker.AddComponent<glowy_mat_script>();
        Build.Body("TruckStopTrigger", marker, "TruckStop");
        // The arrow hangs 5 units above the stop.
        Build.Obj("Arrow", truckStop).At(0, 5, 0).AddComponent<ArrowController>();
        // LifterStop sits at (0, 1, 17), DropZone at (0, 1, 20) and Barrier at (5, 0, 40), each a
        // Body with its tag. Levels 4 and 8 switch LifterStop off.
        GameObject lifterStop = Build.Body("LifterStop", null, "LifterStop").At(0, 1, 17);
        Build.Body("DropZone", null, "DropZone").At(0, 1, 20);
        Build.Body("Barrier", null, "Obstacle").At(5, 0, 40);
        // The trailer is a child of the truck, so it moves with it, and its Animator starts
        // disabled.
        GameObject trailer = Build.Obj("Trailer", truck.gameObject);
        trailer.AddComponent<Animator>().enabled = false;
        // x is 3 * (i - 1), so Pallet1, Pallet2 and Pallet3 sit at x 0, 3 and 6, all at z 3.
        GameObject[] pallets = Enumerable.Range(1, 3).Select(i => Build.Obj("Pallet" + i).At(3 * (i - 1), 0, 3)).ToArray();
        // Each pallet gets one child handle, PalletHandle1 to PalletHandle3, and index k in
        // handles matches index k in pallets.
        GameObject[] handles = pallets.Select((p, i) => Build.Body("PalletHandle" + (i + 1), p)).ToArray();
        foreach (GameObject handle in handles) handle.AddComponent<palletHandler>();
        // The temporary pallets start inactive at (0, 1, 20), the same point as DropZone, and
        // tempPallets[k] pairs with pallets[k].
        GameObject[] tempPallets = Enumerable.Range(1, 3).Select(i => Build.Obj("TempPallet" + i, null, false).At(0, 1, 20)).ToArray();

        // The level script is added to this object, not to the manager.
        GameObject levelObject = Build.Obj("Level");
        switch (level)
        {
            case 1:
            case 3:
            case 7:
                {
                    // The truck levels' scripts have the same fields.
                    dynamic script = levelObject.AddComponent(level == 1 ? typeof(Level1) : level == 3 ? typeof(Level3) : typeof(Level7));
                    // Because script is dynamic, field names are bound at run time, so a name the
                    // chosen type lacks fails only when that level is built, with a
                    // RuntimeBinderException.
                    script.tController = truck;
                    script.lvlComplete = complete;
                    script.GameManager = gm;
                    break;
                }
            case 2:
                {
                    // Level 2 is the only level that makes a Joystick object.
                    var script = levelObject.AddComponent<Level2>();
                    script.ltController = lifter;
                    script.lvlComplete = complete;
                    script.joystick = Build.Ui("Joystick", canvas);
                    script.GameManager = gm;
                    break;
                }
            case 4:
                {
                    // LifterStop and the second handle are turned off before they are handed over,
                    // so the level starts with them inactive and the script holds the references
                    // it needs to show them.
                    var script = levelObject.AddComponent<Level4>();
                    lifterStop.SetActive(false);
                    handles[1].SetActive(false);
                    script.LifterStop = lifterStop;
                    // The indexes pair up: pallets[0] and tempPallets[0] are cement, and
                    // pallets[1] and tempPallets[1] are gravel.
                    script.secondPallet = handles[1];
                    script.cementPallet = pallets[0];
                    script.tempCementPallet = tempPallets[0];
                    script.gravelPallet = pallets[1];
                    script.tempGravelPallet = tempPallets[1];
                    script.ltController = lifter;
                    script.lvlComplete = complete;
                    script.forkPalletTrigger = lifter.fork;
                    script.GameManager = gm;
                    // This stop shares the LifterStop tag, starts inactive and is then placed at
                    // (3, 0, 5); At still works on an inactive object.
                    script.secndpallet_trig = Build.Body("SecondPalletStop", null, "LifterStop", false).At(3, 0, 5);
                    script.gobtrali = trailer;
                    break;
                }
            case 5:
                {
                    // The forklift is switched off and TempLifter rides on the truck as its child.
                    var script = levelObject.AddComponent<Level5>();
                    lifter.gameObject.SetActive(false);
                    script.tController = truck;
                    script.ltController = lifter;
                    script.cam = cam;
                    script.tempLifter = Build.Obj("TempLifter", truck.gameObject);
                    script.lifterStop2 = Build.Body("LifterStop2", null, "LifterStop", false);
                    script.forkCamera = Build.Obj("ForkCamera");
                    script.forkCameraBorder = Build.Ui("ForkCameraBorder", canvas, false);
                    // Each call makes three blocks on one side of the gate; see RoadBlocks.
                    script.roadBlocksSide1 = RoadBlocks(1);
                    script.roadBlocksSide2 = RoadBlocks(2);
                    // palletHandlers is an empty array and blockArrow has two entries.
                    script.palletHandlers = new GameObject[0];
                    script.blockArrow = new[] { Build.Obj("BlockArrow1"), Build.Obj("BlockArrow2") };
                    script.lvlComplete = complete;
                    script.GameManager = gm;
                    script.mobileButtons = mobileButtons;
                    break;
                }
            case 6:
                {
                    // ArrowDirection starts inactive while Arrow2 starts active.
                    var script = levelObject.AddComponent<Level6>();
                    script.ltController = lifter;
                    script.lvlComplete = complete;
                    script.GameManager = gm;
                    script.arrowdirection = Build.Obj("ArrowDirection", null, false);
                    script.arrow2 = Build.Obj("Arrow2");
                    break;
                }
            case 8:
                {
                    // This follows level 4's layout with a third pallet: handles 1 and 2 start
                    // off, and only the first ground arrow starts active.
                    var script = levelObject.AddComponent<Level8>();
                    lifterStop.SetActive(false);
                    handles[1].SetActive(false);
                    handles[2].SetActive(false);
                    script.LifterStop = lifterStop;
                    script.secondPalletHandler = handles[1];
                    script.thirdPalletHandler = handles[2];
                    script.cementPallet = pallets[0];
                    script.tempCementPallet = tempPallets[0];
                    script.gravelPallet = pallets[1];
                    script.tempGravelPallet = tempPallets[1];
                    script.gravelPallet2 = pallets[2];
                    script.tempGravel2Pallet = tempPallets[2];
                    script.GroundDirectionArrowCementPallet = Build.Obj("GroundArrow1");
                    script.GroundDirectionArrowGravelPallet = Build.Obj("GroundArrow2", null, false);
                    script.GroundDirectionArrowGravelPallet2 = Build.Obj("GroundArrow3", null, false);
                    script.arrowin = Build.Obj("ArrowIn", null, false);
                    script.arrowout = Build.Obj("ArrowOut", null, false);
                    script.ltController = lifter;
                    script.lvlComplete = complete;
                    script.forkPalletTrigger = lifter.fork;
                    script.GameManager = gm;
                    break;
                }
            case 9:
            case 12:
                {
                    // The forklift rides on the truck until the truck reaches the building. Both
                    // levels' scripts have the same fields.
                    lifter.transform.SetParent(truck.transform, false);
                    // SetParent with false keeps the forklift's local position, which Forklift
                    // leaves at zero, so the forklift sits at the truck's origin and is then
                    // switched off.
                    lifter.gameObject.SetActive(false);
                    dynamic script = levelObject.AddComponent(level == 9 ? typeof(Level9) : typeof(Level12));
                    script.shutterCube = Build.Obj("ShutterCube", null, false);
                    script.tController = truck;
                    script.ltController = lifter;
                    script.mobileButtons = mobileButtons;
                    // This level takes tempTruck as a Transform, whereas level 11 takes it as a
                    // GameObject.
                    script.tempTruck = Build.Obj("TempTruck", null, false).transform;
                    script.lvlComplete = complete;
                    script.cam = cam;
                    script.GameManager = gm;
                    break;
                }
            case 10:
                {
                    // Level 10 uses the forklift only and gets its own inactive ShutterCube.
                    var script = levelObject.AddComponent<Level10>();
                    script.shutterCube = Build.Obj("ShutterCube", null, false);
                    script.ltController = lifter;
                    script.lvlComplete = complete;
                    script.GameManager = gm;
                    break;
                }
            case 11:
                {
                    // The truck is switched off and TempTruck takes its spot, (0, 0.5, 20).
                    var script = levelObject.AddComponent<Level11>();
                    truck.gameObject.SetActive(false);
                    script.tempTruck = Build.Obj("TempTruck").At(0, 0.5f, 20);
                    script.tempLifter = Build.Obj("TempLifter", null, false).At(0, 0, 30);
                    script.hitsHealthImage = Build.Ui("HitsHealthImage", canvas, false);
                    script.destinationPoint1 = Build.Obj("DestinationPoint1", null, false);
                    // The second forklift is built with its fork buttons hidden, then switched off
                    // as a whole. Forklift still registers those buttons in Host.held, so both
                    // forklifts' buttons have held actions.
                    script.secondForkLift = Forklift("Forklift2", canvas, false).gameObject;
                    script.secondForkLift.SetActive(false);
                    script.tController = truck;
                    script.ltController = lifter;
                    script.lvlComplete = complete;
                    script.cam = cam;
                    script.GameManager = gm;
                    break;
                }
        }
    }

    static LevelCompleteTransition EndPanel(string name, GameObject canvas, gameManager gm, bool levelComplete)
    {
        // Each end panel is active when built and carries its gameManager and whether it is the
        // complete panel.
        var panel = Build.Ui(name, canvas).AddComponent<LevelCompleteTransition>();
        panel.levelComplete = levelComplete;
        panel.GameManager = gm;
        return panel;
    }

    static truckController Truck(gameManager gm, GameObject[] healthMarks, GameObject miniMapCircle, GameObject canvas)
    {
        // Body supplies the collider; the truck starts at (0, 0.5, 20).
        GameObject body = Build.Body("Truck").At(0, 0.5f, 20);
        body.AddComponent<Rigidbody>();
        body.AddComponent<RCCCarControllerV2>();
        body.AddComponent<MeshRenderer>().material = TruckMaterial;
        var antiRoll = body.AddComponent<AntiRollBar>();
        // The two wheel colliders sit one unit either side of centre, and each wheel mesh's
        // AIWheelScript points at the collider on the same side.
        antiRoll.WheelL = Build.Obj("WheelL", body).At(-1, 0, 0).AddComponent<WheelCollider>();
        antiRoll.WheelR = Build.Obj("WheelR", body).At(1, 0, 0).AddComponent<WheelCollider>();
        Build.Obj("WheelMeshL", body).AddComponent<AIWheelScript>().mywheelCollider = antiRoll.WheelL;
        Build.Obj("WheelMeshR", body).AddComponent<AIWheelScript>().mywheelCollider = antiRoll.WheelR;
        var truck = body.AddComponent<truckController>();
        truck.healthHits = healthMarks;
        truck.rewardpanel = Build.Ui("HitsRewardPanel", canvas, false);
        truck.miniMap = miniMapCircle;
        // TrailRamp is 3 units behind the truck's origin in local space.
        truck.trailRamp = Build.Obj("TrailRamp", body).At(0, 0, -3).transform;
        truck.roadBlockDetector = Build.Body("RoadBlockDetector", body);
        truck.GameManager = gm;
        // gm and the truck reference each other: truck.GameManager is gm and gm.truckctrlScript is
        // the truck.
        gm.truckctrlScript = truck;
        return truck;
    }

    // The fork buttons act while held, as an EventTrigger's pointer down and up.
    static LifterController Forklift(string name, GameObject canvas, bool buttonsShown)
    {
        // The body has no At, so it starts at the origin, or at its parent's origin once
        // reparented.
        GameObject body = Build.Body(name);
        body.AddComponent<Rigidbody>();
        body.AddComponent<RCCCarControllerV2>();
        body.AddComponent<MeshRenderer>().material = ForkliftMaterial;
        var lifter = body.AddComponent<LifterController>();
        // The Fork child is tagged Fork and sits at local (0, 0.2, 1).
        lifter.fork = Build.Body("Fork", body, "Fork").At(0, 0.2f, 1).transform;
        // The fork buttons get no click listener; they act only through Host.held, which Host's
        // hold and release commands look up by GameObject.
        lifter.forkUpButton = Build.Button("ForkUp", canvas).gameObject;
        lifter.forkDownButton = Build.Button("ForkDown", canvas).gameObject;
        // Holding ForkUp calls moveFork(1) and releasing it calls moveFork(0); ForkDown uses -1
        // and 0. Each lambda captures its own lifter, so every forklift's buttons drive their own
        // controller.
        Host.held[lifter.forkUpButton] = held => lifter.moveFork(held ? 1 : 0);
        Host.held[lifter.forkDownButton] = held => lifter.moveFork(held ? -1 : 0);
        // The entries are registered before the buttons are hidden, but Host finds buttons with
        // GameObject.Find, which sees only active objects, so a hidden button cannot be held until
        // it is shown.
        lifter.forkUpButton.SetActive(buttonsShown);
        lifter.forkDownButton.SetActive(buttonsShown);
        return lifter;
    }

    // Three road blocks on one side of the gate, each with a handle the fork can pick.
    static GameObject[] RoadBlocks(int side) => new[] { "a", "b", "c" }.Select(letter =>
    {
        // x is side * 4 - 6, so side 1 sits at x -2 and side 2 at x 2, all at z 50, named
        // RoadBlock1a to RoadBlock2c.
        GameObject block = Build.Obj("RoadBlock" + side + letter).At(side * 4 - 6, 0, 50);
        // Each block's handle records which side it belongs to in roadBlockSide.
        Build.Body("BlockHandle" + side + letter, block).AddComponent<palletHandler>().roadBlockSide = side;
        return block;
    }).ToArray();
}
