// The engine's part of the game, on the stand-in of stubs/UnityEngine: builds the scene the way the
// game's scene wires it (art is a blank placeholder), gives input, reports hits and runs frames.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the components that the commands act on after Build; Start sends Awake and Start through
/// Engine, and every later input method runs whole frames through Frames.
/// </summary>
public class Scene {
    public CarControleScript car;
    public CarCameraScript carCamera;
    public UIControl anchor;
    public StoryScript story;
    public tutorialMode tutorial;

    /// <summary>
    /// The parent is set first and then localPosition, so x, y and z are offsets from the parent;
    /// with a null parent the object is a root and they are world coordinates.
    /// </summary>
    static GameObject Make (string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject (name);
        made.transform.parent = parent == null ? null : parent.transform;
        made.transform.localPosition = new Vector3 (x, y, z);
        return made;
    }

    /// <summary>
    /// Inactive, so it and its children fail activeInHierarchy: Engine sends them no messages and
    /// GameObject.Find skips them until game code shows them.
    /// </summary>
    static GameObject Hidden (string name, GameObject parent, float x = 0, float y = 0)
    {
        var made = Make (name, parent, x, y);
        made.SetActive (false);
        return made;
    }

    // A touch target of the HUD: a box that a ray from the camera meets.
    static GameObject Target (string name, GameObject parent, float x, float y, bool shown = true)
    {
        var made = Make (name, parent, x, y);
        // A 0.2 by 0.2 by 0.1 box centred on the object; with the camera looking along z, a ray
        // through the object's x and y enters it at its near face.
        made.AddComponent<BoxCollider> ().size = new Vector3 (0.2f, 0.2f, 0.1f);
        made.SetActive (shown);
        return made;
    }

    static GUIText Text (string name, GameObject parent)
    {
        return Make (name, parent).AddComponent<GUIText> ();
    }

    // A prefab's template: tagged, with one child, as a zombie's model or a climbed side's part.
    static GameObject Template (string name, string tag, GameObject prefabs)
    {
        // Given the same hidden Model child that Hit gives the objects it makes.
        var made = Make (name, prefabs);
        made.tag = tag;
        Hidden ("Model", made);
        return made;
    }

    public static Scene Build ()
    {
        // Clears the object list, coroutines and time first, so nothing built by an earlier start
        // stays in the scene.
        Engine.NewScene ();
        var scene = new Scene ();

        // Prefabs: active templates under an inactive holder, so only their clones play.
        var prefabs = Hidden ("Prefabs", null);
        var road = Make ("Road", prefabs);
        Make ("Ground", road);
        Make ("Sides", road);
        // Road's children come in the order Ground, Sides, Obstacles, Obstacles, and Road below
        // reads the two managers as children 2 and 3; in each, obstacle 0 starts shown, matching
        // the manager's shownObs of 0.
        for (int m = 0; m < 2; m++) {
            var obstacles = Make ("Obstacles", road);
            obstacles.AddComponent<RandomObsManagment> ();
            for (int i = 0; i < 3; i++)
                Template ("Obstacle", "obstacle", obstacles).SetActive (i == 0);
        }

        var carObj = Make ("Car", null, 0, -1.9f, 0);
        carObj.AddComponent<AudioSource> ();
        var car = scene.car = carObj.AddComponent<CarControleScript> ();
        car.pathPrefab1 = road;
        car.zombie1 = Template ("Zombie1", "Zombie1", prefabs);
        car.zombie2 = Template ("Zombie2", "Zombie2", prefabs);
        car.TreeObstacle = Template ("Tree", "obstacle", prefabs);
        car.collectibleShield = Template ("Shield", "Shield", prefabs);
        car.collectibleShock = Template ("Shock", "Shock", prefabs);
        car.collectible2x = Template ("2x", "2x", prefabs);
        car.collectibleHealth = Template ("Health", "Health", prefabs);
        car.bullet = Make ("Bullet", prefabs);

        car.carBody = Make ("Body", carObj);
        car.FLTire = Make ("FLTire", carObj);
        car.FRTire = Make ("FRTire", carObj);
        car.RLTire = Make ("RLTire", carObj);
        car.RRTire = Make ("RRTire", carObj);
        car.leftDust = Make ("LeftDust", carObj);
        car.rightDust = Make ("RightDust", carObj);
        car.leftTrail = Hidden ("LeftTrail", carObj);
        car.rightTrail = Hidden ("RightTrail", carObj);
        car.leftSpark = Hidden ("LeftSpark", carObj);
        car.rightSpark = Hidden ("RightSpark", carObj);
        car.simpleGun = Make ("SimpleGun", carObj);
        car.shotGun = Make ("ShotGun", carObj);
        car.MachineGun = Make ("MachineGun", carObj);
        car.Ak47Gun = Make ("Ak47Gun", carObj);
        car.gunPoint = Make ("GunPoint", carObj, 0.1f, 0.2f, 0.5f);
        car.muzzleFlash = Hidden ("MuzzleFlash", carObj);
        Make ("player", carObj).AddComponent<Animator> ();
        foreach (var clip in new[] { "carCrash", "firstSimpleGunShot", "SecondShootGunShot", "thirdM4GunShot", "forthAK47GunShot" })
            typeof(CarControleScript).GetField (clip).SetValue (car, new AudioClip (clip));

        // The camera rides on the car; the HUD and the panels hang in front of it.
        var cameraObj = Make ("Camera", carObj, 0, 1, -2);
        cameraObj.tag = "MainCamera";
        car.myCam = cameraObj.AddComponent<Camera> ();
        scene.carCamera = cameraObj.AddComponent<CarCameraScript> ();
        car.bloodPatch = Hidden ("BloodPatch", cameraObj);

        // Worked through: the Left button sits at camera + (-0.6, -0.4, 1), so ScreenPoint gives
        // (-0.6, -0.4, 1), the ray starts at camera + (-0.6, -0.4, 0) and enters the box at z
        // 0.95.
        var anchorObj = Make ("Anchor", cameraObj, 0, 0, 1);
        // One UIControl, one HUD and one pause panel are shared by the scene, the anchor and the
        // car, so a change made through one is seen by the others.
        var anchor = scene.anchor = car.anchor = anchorObj.AddComponent<UIControl> ();
        var hud = anchor.hudPanel = car.hudPanel = Make ("HUD", anchorObj);
        car.leftButton = Target ("Left", hud, -0.6f, -0.4f);
        car.rightButton = Target ("Right", hud, -0.3f, -0.4f);
        car.leftRightButton = Make ("LeftRight", hud);
        car.fireButton = Target ("Shoot", hud, 0.6f, -0.4f);
        car.LeftKickObj = Target ("LeftKick", hud, -0.6f, 0, false);
        car.RightKickObj = Target ("RightKick", hud, 0.6f, 0, false);
        car.tutorialShoot = Target ("TutorialShoot", hud, 0, -0.2f, false);
        car.tutorialLeftKick = Target ("TutorialLeftKick", hud, -0.3f, 0.1f, false);
        car.tutorialRightKick = Target ("TutorialRightKick", hud, 0.3f, 0.1f, false);
        // A target, so UIControl's raycast can meet it; the 2x icon gets no box.
        // powerUpsreposition sets both x values: with both stocked, the shield goes to -0.6 and 2x
        // to -0.35; with no shield, 2x takes -0.6.
        anchor.shieldIcon = Target ("ShieldIcon", hud, 0, 0.4f);
        anchor.xIcon = Make ("2xIcon", hud, 0, 0.4f);
        anchor.iconStartX = -0.6f;
        anchor.iconGap = 0.25f;
        anchor.shieldCount = Text ("ShieldCount", hud);
        anchor.shockCount = Text ("ShockCount", hud);
        anchor.healthCount = Text ("HealthCount", hud);
        anchor.xCount = Text ("2xCount", hud);
        car.lowHealthIndicator = Text ("LowHealth", hud);
        car.tutorialtext = Text ("TutorialText", hud);
        // Off until tutorialMode turns it on, so State prints an empty tutorial text outside the
        // tutorial.
        car.tutorialtext.enabled = false;
        car.welComeText = Text ("WelcomeText", hud);
        // Resume is a child of the hidden panel, so Find, and with it "click Resume", reaches it
        // only once the panel is shown.
        var pause = anchor.pausePanel = car.pausePanel = Hidden ("PausePanel", anchorObj);
        Target ("Resume", pause, 0, 0);
        anchor.countDownText = Text ("CountDown", pause);
        anchor.gameOverPanel = Hidden ("GameOverPanel", anchorObj);

        var storyObj = Make ("StoryScript", null);
        scene.story = storyObj.AddComponent<StoryScript> ();
        scene.story.zombiesGroup = Hidden ("StoryZombies", storyObj);
        var tutorial = scene.tutorial = car.tutorialmode = Make ("Tutorial", null).AddComponent<tutorialMode> ();
        tutorial.tutorialShoot = car.tutorialShoot;
        tutorial.tutorialtext = car.tutorialtext;
        tutorial.fireButton = car.fireButton;

        car.GamePlayObj = Make ("GamePlayObj", null);
        car.skyPanel = Make ("SkyPanel", null).transform;
        // A fresh material holds no vectors, so State's bend reads 0.000 until something sets
        // _QOffset.
        car.bendMat = new Material ();
        return scene;
    }

    public void Start ()
    {
        Engine.StartScene ();
    }

    // Runs n frames; before each, input is set for that frame (its index is given), and it is
    // cleared after the last.
    public void Frames (int n, Action<int> input = null)
    {
        for (int i = 0; i < n; i++) {
            if (input != null)
                input (i);
            Engine.Frame ();
        }
        Input.keys.Clear ();
        Input.touches = new Touch [0];
        Input.acceleration = new Vector3 ();
        Input.mouseDown = Input.mouseHeld = false;
    }

    public void Key (KeyCode key, int n)
    {
        // The key is held for n frames and let go by the clearing in Frames after the last one.
        Frames (n, i => Input.keys.Add (key));
    }

    public void Tilt (float x, int n)
    {
        Frames (n, i => Input.acceleration = new Vector3 (x, 0, 0));
    }

    // Where an object stands on the screen: its offset from the camera.
    static Vector3 ScreenPoint (GameObject target)
    {
        // With no projection, this is the offset that Camera.ScreenPointToRay turns back into a
        // ray through the object's x and y.
        return target.transform.position - Camera.main.transform.position;
    }

    // A finger on the active object of that name for n frames; false when there is none.
    public bool Touch (string name, int n)
    {
        // Gives the first active object of that name in creation order; hidden ones, such as the
        // kick buttons before they show, give false.
        var target = GameObject.Find (name);
        if (target != null)
            Frames (n, i => Input.touches = new[] { new Touch { position = ScreenPoint (target), phase = i == 0 ? TouchPhase.Began : i == n - 1 ? TouchPhase.Ended : TouchPhase.Stationary } });
        return target != null;
    }

    // A mouse press on the active object of that name for one frame; false when there is none.
    public bool Click (string name)
    {
        var target = GameObject.Find (name);
        if (target != null)
            Frames (1, i => {
                Input.mousePosition = ScreenPoint (target);
                Input.mouseDown = Input.mouseHeld = true;
            });
        return target != null;
    }

    // The car's trigger meets a new object with that tag; the physics reports it.
    public GameObject Hit (string tag)
    {
        // A root object at the car's z and height, tagged and given a hidden Model child like the
        // templates; OnTriggerEnter is called directly with its new box, and the object stays in
        // the scene.
        var other = Make (tag, null, 0, -1.9f, car.transform.localPosition.z);
        other.tag = tag;
        Hidden ("Model", other);
        car.OnTriggerEnter (other.AddComponent<BoxCollider> ());
        return other;
    }

    static string Shown (params GameObject[] objects)
    {
        // Names of only those objects whose own flag is on, in the order given: with only ShotGun
        // on it gives "[ShotGun]", and with none on it gives "[]".
        return "[" + string.Join (",", objects.Where (o => o.activeSelf).Select (o => o.name)) + "]";
    }

    static string Children (Transform parent, Func<GameObject, string> show)
    {
        return string.Join (",", Enumerable.Range (0, parent.childCount).Select (i => show (parent.GetChild (i).gameObject)));
    }

    // A road piece's z and the obstacle that each of its two managers shows.
    static string Road (GameObject road)
    {
        Func<int, string> shown = m => Children (road.transform.GetChild (m), o => o.activeSelf ? "+" : "-");
        // Children 2 and 3 are the two Obstacles managers; a piece at z 12 with the first obstacle
        // shown in one and the second in the other prints 12.00[+--|-+-].
        return road.transform.localPosition.z.ToString ("0.00") + "[" + shown (2) + "|" + shown (3) + "]";
    }

    static string Count (string key, GUIText text)
    {
        // The stored count, then the text shown, as 2/"2"; the two differ until the matching
        // CountManage runs again.
        return PlayerPrefs.GetInt (key) + "/\"" + text.text + "\"";
    }

    public string State ()
    {
        var c = car;
        var p = c.transform.localPosition;
        // Children gives "" for no children, which the filter drops; the rest are tallied by name
        // in first-seen order, as Zombie1:2, Tree:1.
        var spawned = Children (c.GamePlayObj.transform, o => o.name).Split (',').Where (n => n != "").GroupBy (n => n).Select (g => g.Key + ":" + g.Count ());
        // One line of space-separated key=value pairs, with fixed decimals written in the
        // invariant culture that Program sets.
        return string.Join (" ", new[] {
            "frame=" + Engine.frameCount, "z=" + p.z.ToString ("0.000"), "x=" + p.x.ToString ("0.000"),
            "speed=" + c.speedTimer.ToString ("0.000"), "roll=" + c.carZangle.ToString ("0.0"), "health=" + c.myHealth.ToString ("0.0000"),
            "low=\"" + c.lowHealthIndicator.text + "\"", "storyDone=" + c.objStoryScript.isDone, "mode=" + c.myControlMode,
            "gun=" + Shown (c.simpleGun, c.shotGun, c.MachineGun, c.Ak47Gun),
            "bullets=" + string.Join ("/", Enumerable.Range (1, 4).Select (g => PlayerPrefs.GetInt ("gun" + g + "Bullet"))),
            "shield=" + Count ("totalShield", anchor.shieldCount), "shock=" + Count ("totalShock", anchor.shockCount),
            "healthPack=" + Count ("totalHealth", anchor.healthCount), "2x=" + Count ("2x", anchor.xCount),
            "coins=" + PlayerPrefs.GetInt ("totalCoins"), "gameOver=" + PlayerPrefs.GetInt ("gameOver"), "isPause=" + PlayerPrefs.GetInt ("isPause"),
            "timeScale=" + Time.timeScale, "audioPaused=" + AudioListener.pause, "isShield=" + anchor.isShield, "countDown=" + anchor.countDown,
            "panels=" + Shown (anchor.hudPanel, anchor.pausePanel, anchor.gameOverPanel),
            "camGameOver=" + carCamera.isGameOver, "stopEnvi=" + carCamera.isStopEnvi, "road=" + Road (c.temp1) + "," + Road (c.temp2),
            "spawned=[" + string.Join (",", spawned) + "]", "fog=" + RenderSettings.fogDensity.ToString ("0.0000"),
            "bend=" + c.bendMat.GetVector ("_QOffset").x.ToString ("0.000"),
            "shows=" + Shown (c.leftSpark, c.rightSpark, c.leftTrail, c.rightTrail, c.bloodPatch, c.muzzleFlash, c.leftDust, c.rightDust,
                c.LeftKickObj, c.RightKickObj, c.tutorialShoot, c.tutorialLeftKick, c.tutorialRightKick),
            "tutorial=\"" + (c.tutorialtext.enabled ? c.tutorialtext.text : "") + "\"",
            "isShoot=" + c.animator.GetBool ("isShoot"), "isLeftKick=" + c.animator.GetBool ("isLeftKick"), "isRightKick=" + c.animator.GetBool ("isRightKick")
        });
    }
}
