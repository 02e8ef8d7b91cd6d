/*
 * Drives a player car down an endless road once per frame: Update reads pause, sound and control
 * settings from PlayerPrefs, moves the car forward and sideways, recycles two road pieces, spawns
 * zombies, trees and pickups ahead of it, and sweeps fog and a road-bend offset. Input arrives
 * both as touches (multiTouch) and as mouse clicks on tutorial buttons (shootButton); both fire
 * guns through fireBullet or fireBullet3 and start kick animations whose coroutines reset the
 * animator and step the tutorial forward. Hits arrive through OnTriggerEnter, which feeds damage
 * into HelthManagment, the one place that ends the game. Awake must run first: it builds the road
 * pieces, finds the story object whose isDone flag gates driving, and reads the selected gun.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("CarPhys/Scripts/Car Control Script")]
public class CarControleScript : MonoBehaviour {
    public Camera myCam;
    public GameObject pathPrefab1;
    public Animator animator;
    public Transform skyPanel;
    public CarCameraScript carCameraScript;
    public GameObject zombie1;
    public GameObject zombie2;
    /// <summary>
    /// When set, Update calls suspensionSetUp each frame to ease the body roll back toward level;
    /// held steering touches clear it, and releasing a touch, no arrow key, or reaching a tilt
    /// limit sets it.
    /// </summary>
    public bool changeAngle;
    public GameObject carBody;
    /// <summary>
    /// True during the opening speed ramp; carSpeedCalculation clears it the first time speed
    /// reaches its 0.3 cap, after which acceleration is thirty times faster.
    /// </summary>
    public bool isStartGame;
    public bool callOnce;
    /// <summary>
    /// Gate for fireBullet3: false for the 0.1 s after a machine-gun shot, set back by myDelay.
    /// </summary>
    public bool delay;
    /// <summary>
    /// Starts at 1 in Awake; every damage value in this class is a fraction of it, and a value
    /// below 0 ends the game.
    /// </summary>
    public float myHealth;
    /// <summary>
    /// fogVal picks the fog phase in roadBend: 0 thickens fogDensVal, 1 thins it.
    /// </summary>
    public float fogDensVal = 0;
    public int fogVal = 0;
    public bool isTireRotate;
    public GameObject leftDust;
    public GameObject rightDust;
    public GameObject leftTrail;
    public GameObject rightTrail;
    public GameObject LeftKickObj;
    public GameObject RightKickObj;
    public StoryScript objStoryScript;
    public GameObject tutorialLeftKick;
    public GameObject tutorialRightKick;
    public GameObject tutorialShoot;
    public GUIText tutorialtext;
    public GameObject fireButton;
    public StoryScript storyscript;
    public tutorialMode tutorialmode;
    public GameObject helthObj;
    public GameObject GamePlayObj;
    public GameObject TreeObstacle;
    public float smoothTime;
    /// <summary>
    /// Car z at which the next health pickup (every 100 units) and the next power-up (every 70
    /// units) fall due in Generation.
    /// </summary>
    public float tempDistForHealthGen;
    public float tempDistForPowerupsGen;
    public GameObject FLTire;
    public GameObject FRTire;
    public GameObject RLTire;
    public GameObject RRTire;
    public GameObject leftSpark;
    public GameObject rightSpark;
    public GameObject collectibleShield;
    public GameObject collectibleShock;
    public GameObject collectible2x;
    public GameObject collectibleHealth;
    public GameObject muzzleFlash;
    public GameObject bloodPatch;
    /// <summary>
    /// Frame countdown for the blood overlay; hits set it to 11 and bloodEffectFun steps it down
    /// once per frame.
    /// </summary>
    public float bloodTimer = 0;
    public GameObject pausePanel;
    public GameObject hudPanel;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject leftRightButton;
    /// <summary>
    /// Set while paused so that the first unpaused frame restores the animator and time scale only
    /// once.
    /// </summary>
    public bool isOnceCall;
    /// <summary>
    /// The two road pieces built in pathObstacleGen; Update moves each one ahead when the car
    /// passes its far end.
    /// </summary>
    public GameObject temp1;
    public GameObject temp2;
    public GameObject temp5;
    public UIControl anchor;
    public Transform rearL;
    public Transform rearR;
    /// <summary>
    /// Z the car must pass before Generation spawns again; each spawn goes 5 units beyond it and
    /// pushes it 1.5 to 2 units forward.
    /// </summary>
    public float zFactor = 0;
    public GUIText lowHealthIndicator;
    public float x;
    public float y;
    public float z;
    public bool bulletDelay;
    public GameObject bullet;
    public GUIText distance;
    public int totalKillCount;
    /// <summary>
    /// Target lateral position for button and touch steering, kept within ±0.4; in tilt mode it is
    /// overwritten each frame with that frame's tilt step.
    /// </summary>
    public float carXpos;
    /// <summary>
    /// Body roll in degrees, kept within ±3 by the steering code and eased back toward zero by
    /// suspensionSetUp.
    /// </summary>
    public float carZangle;
    /// <summary>
    /// Accumulated lateral target for tilt steering, held near ±0.4.
    /// </summary>
    public float xFactor;
    public string myText = "Wel Come to our Game !";
    public GUIText welComeText;
    public bool isStart = false;
    /// <summary>
    /// Forward speed driver: the car moves speedTimer / 10 units and the tires turn speedTimer *
    /// 120 degrees each frame.
    /// </summary>
    public float speedTimer;
    /// <summary>
    /// Gun index read from the gunType pref; 3 fires while the button is held, 1, 2 and 4 fire on
    /// tap.
    /// </summary>
    public int selectedGun;
    public GameObject simpleGun;
    public GameObject shotGun;
    public GameObject MachineGun;
    public GameObject Ak47Gun;
    public GameObject gunPoint;
    public AudioClip carCrash;
    public AudioClip firstSimpleGunShot;
    public AudioClip SecondShootGunShot;
    public AudioClip thirdM4GunShot;
    public AudioClip forthAK47GunShot;
    /// <summary>
    /// Obstacle scripts on children 2 and 3 of each road piece, rerun through RandomObsSetup each
    /// time that piece is moved ahead.
    /// </summary>
    public RandomObsManagment randObsManagScript3temp1;
    public RandomObsManagment randObsManagScript4temp1;
    public RandomObsManagment randObsManagScript3temp2;
    public RandomObsManagment randObsManagScript4temp2;
    /// <summary>
    /// Direction of the bend sweep in roadBend: 0 moves the offset from -bendXval to +bendXval, 1
    /// moves it back.
    /// </summary>
    public int bendStart;
    public float bendTimer;
    public float bendXval;
    public Material bendMat;
    /// <summary>
    /// Steering scheme picked from the controlMode pref: 1 selects tild, 0 selects button.
    /// </summary>
    public enum controlMode
    {
        tild,
        joyStick,
        button,
    }
    public controlMode myControlMode;

    /// <summary>
    /// Sets up run state before the first Update, which relies on the road pieces, the camera
    /// script and the story object found here.
    /// </summary>
    public virtual void Awake ()
    {
        callOnce = true;
        fogDensVal = 0;
        fogVal = 0;

        welComeText.enabled = false;
        // Keeps the sky panel 36 up and 29 ahead of the car; Update repeats this each frame so it
        // follows the car.
        skyPanel.localPosition = new Vector3(0, 36, this.transform.localPosition.z + 29);
        // Builds the two road pieces and caches their obstacle scripts; Update reads temp1, temp2
        // and these scripts every frame.
        pathObstacleGen ();
        myHealth = 1;
        isStartGame = true;
        tempDistForHealthGen = 100;
        tempDistForPowerupsGen = 70;
        carCameraScript = myCam.GetComponent<CarCameraScript> ();

        // With fewer than three recorded attempts the tires stay still and dust is hidden; the
        // tutorial's last step in decableAnimationRight turns both on.
        if (PlayerPrefs.GetInt ("gameAtempt") < 3) {
            isTireRotate = false;
            leftDust.SetActive (false);
            rightDust.SetActive (false);
        } else {
            isTireRotate = true;
            leftDust.SetActive (true);
            rightDust.SetActive (true);
        }

        bendStart = 0;
        bendTimer = 0;
        bendXval = 0.2f;
        bloodTimer = 0;
        // Both fire gates start open so the first shot is allowed.
        delay = true;
        bulletDelay = true;
        isStart = false;
        // TypeText leads to StartStory, which finds the story object; until its isDone is true
        // Update skips forward motion and steering.
        TypeText ();
        zFactor = 0;
        isOnceCall = false;
        changeAngle = false;
        animator = GameObject.Find ("player").GetComponent<Animator> ();
        // Keeps the screen awake and asks for 60 frames per second; every per-frame step in this
        // class (speed, fog, bend, blood, damage) is counted in frames, so its real-time pace
        // follows this rate.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        
        // A controlMode value other than 0 or 1 leaves myControlMode at its serialized value and
        // the buttons as they are.
        if (PlayerPrefs.GetInt ("controlMode") == 1) {
            myControlMode = controlMode.tild;
            leftButton.SetActive (false);
            rightButton.SetActive (false);
            leftRightButton.SetActive (false);
        }

        if (PlayerPrefs.GetInt ("controlMode") == 0) {
            myControlMode = controlMode.button;
            leftButton.SetActive (true);
            rightButton.SetActive (true);
            leftRightButton.SetActive (true);
        }

        speedTimer = 0.1f;
        // GunSelection shows the matching gun model; a value outside 1 to 4 changes no model.
        selectedGun = PlayerPrefs.GetInt ("gunType");
        GunSelection (selectedGun);
    }

    /// <summary>
    /// Writes the isPause pref so the next Update freezes time and audio, shows the pause panel,
    /// hides the HUD and resets the anchor's resume state.
    /// </summary>
    public virtual void OnApplicationPause()
    {
        PlayerPrefs.SetInt ("isPause", 1);
        pausePanel.SetActive (true);
        hudPanel.SetActive (false);
        anchor.isResume = false;
        anchor.countDown = 180;
    }

    public virtual void TypeText()
    {
        isStart = true;
        StartStory ();
    }

    /// <summary>
    /// Runs the whole per-frame loop; while paused it stops at the pause switch, so nothing below
    /// moves, spawns or takes damage.
    /// </summary>
    public virtual void Update ()
    {
        skyPanel.localPosition = new Vector3(0, 36, this.transform.localPosition.z + 29);

        // The control mode is re-read every frame so a change to the pref takes effect without
        // reloading.
        if (PlayerPrefs.GetInt ("controlMode") == 1) {
            myControlMode = controlMode.tild;
            leftButton.SetActive (false);
            rightButton.SetActive (false);
            leftRightButton.SetActive (false);
        }

        if (PlayerPrefs.GetInt ("controlMode") == 0) {
            myControlMode = controlMode.button;
            leftButton.SetActive (true);
            rightButton.SetActive (true);
            leftRightButton.SetActive (true);
        }

        // Audio plays only when sound is on and the game is not paused; AudioListener.pause
        // silences every source at once.
        if (PlayerPrefs.GetInt ("isSound") == 1) {
            if (PlayerPrefs.GetInt ("isPause") == 1)
                AudioListener.pause = true;
            else
                AudioListener.pause = false;

        } else {
            AudioListener.pause = true;
        }

        // isPause 1 sets timeScale 0 and sets isOnceCall; on the next unpaused frame case 0 sees
        // isOnceCall, restores timeScale 1 and the animator, and clears it so that runs once.
        switch (PlayerPrefs.GetInt ("isPause")) {
            case 0:
                if (isOnceCall) {
                    animator.enabled = true;
                    isOnceCall = false;
                    Time.timeScale = 1;
                }
                break;

            case 1:
                animator.enabled = false;
                isOnceCall = true;
                Time.timeScale = 0;
                // Returning here skips all movement, input and spawning; with timeScale 0,
                // coroutines waiting on WaitForSeconds also stall.
                return;
        }

        x = this.transform.localPosition.x;
        y = this.transform.localPosition.y;
        z = this.transform.localPosition.z;
        roadBend ();
        shootButton ();

        // Forward speed and steering start only after the story object reports isDone, which the
        // end of the tutorial also sets.
        if (objStoryScript != null && objStoryScript.isDone) {
            carSpeedCalculation ();
            carControlMode ();
        }

        if (isTireRotate)
            carTireRotation ();

        if (changeAngle)
            suspensionSetUp ();

        multiTouch ();

        // While the lid pref is 1 the car loses 0.0005 health per frame, so at 60 fps a full bar
        // of 1 drains in about 33 seconds from this alone, twice as fast when rid is also 1; with
        // the pref off the left kick button is hidden.
        if (PlayerPrefs.GetInt ("lid") == 1)
            HelthManagment (0.0005f);
        else
            LeftKickObj.SetActive (false);

        if (PlayerPrefs.GetInt ("rid") == 1)
            HelthManagment (0.0005f);
        else
            RightKickObj.SetActive (false);

        // Road pieces sit 22.94 apart; once the car passes a piece's z plus 22.94 it jumps 45.88,
        // two spacings, to sit after the other piece. Example: temp1 at 0, temp2 at 22.94; at car
        // z 22.95 temp1 moves to 45.88, and past 45.88 temp2 moves to 68.82.
        if (this.transform.localPosition.z > temp1.transform.localPosition.z + 22.94f) {
            temp1.transform.localPosition = new Vector3(0, 0, temp1.transform.localPosition.z + 45.88f);
            randObsManagScript3temp1.RandomObsSetup ();
            randObsManagScript4temp1.RandomObsSetup ();
        }

        if (this.transform.localPosition.z > temp2.transform.localPosition.z + 22.94f) {
            temp2.transform.localPosition = new Vector3(0, 0, temp2.transform.localPosition.z + 45.88f);
            randObsManagScript3temp2.RandomObsSetup ();
            randObsManagScript4temp2.RandomObsSetup ();
        }

        // Spawning and the blood overlay run after movement, so Generation compares against this
        // frame's new position.
        Generation ();
        bloodEffectFun ();
    }

    /// <summary>
    /// Dispatches on the tag of the trigger the car touches. For damaging tags, vibration, crash
    /// sound and the blood flash come before the shield check, so they still play under a shield
    /// while shake and damage are skipped. Example: from full health 1, three obstacle hits leave
    /// 0.1 and show the low-health text, and a fourth reaches -0.2 and ends the game.
    /// </summary>
    public virtual void OnTriggerEnter (Collider coll)
    {
        switch (coll.gameObject.tag) {

            case "obstacle":
                if (PlayerPrefs.GetInt ("isVibrate") == 1)
                    Handheld.Vibrate ();

                // 11 starts the blood flash countdown run by bloodEffectFun.
                bloodTimer = 11;
                
                if (PlayerPrefs.GetInt ("isSound") == 1)
                    audio.PlayOneShot (carCrash);

                if (anchor.isShield)
                    return;

                carCameraScript.Shake ();
                HelthManagment (0.3f);
                break;
            
            // Zombie contacts cost less than obstacles: 0.1 here, 0.2 for Zombie2 and 0.01 for
            // HIted, each with the zombie camera shake instead of the crash shake.
            case "Zombie1":
                if (PlayerPrefs.GetInt ("isVibrate") == 1)
                    Handheld.Vibrate ();

                if (anchor.isShield)
                    return;

                carCameraScript.ShakeForZombies ();
                HelthManagment (0.1f);
                break;
            
            case "Zombie2":
                if (PlayerPrefs.GetInt ("isVibrate") == 1)
                    Handheld.Vibrate ();

                if (anchor.isShield)
                    return;

                carCameraScript.ShakeForZombies ();
                HelthManagment (0.2f);
                break;

            case "HIted":
                if (PlayerPrefs.GetInt ("isVibrate") == 1)
                    Handheld.Vibrate ();

                if (anchor.isShield)
                    return;

                carCameraScript.ShakeForZombies ();
                HelthManagment (0.01f);
                break;

            case "LeftSideClimbed":
                if (PlayerPrefs.GetInt ("isVibrate") == 1)
                    Handheld.Vibrate ();
                
                if (PlayerPrefs.GetInt ("isSound") == 1)
                    audio.PlayOneShot (carCrash);

                bloodTimer = 11;
                // Turns on the first child of the struck object even under a shield, so these
                // objects need at least one child.
                coll.transform.GetChild (0).gameObject.SetActive (true);

                if (anchor.isShield)
                    return;

                carCameraScript.Shake ();
                HelthManagment (0.3f);
                break;
            
            case "RightSideClimbed":
                if (PlayerPrefs.GetInt ("isVibrate") == 1)
                    Handheld.Vibrate ();
                
                if (PlayerPrefs.GetInt ("isSound") == 1)
                    audio.PlayOneShot (carCrash);

                bloodTimer = 11;
                coll.transform.GetChild (0).gameObject.SetActive (true);

                if (anchor.isShield)
                    return;

                carCameraScript.Shake ();
                HelthManagment (0.3f);
                break;

            case "Shield":
                // Pickups add one to a stored PlayerPrefs counter, so the count outlives this run,
                // tell the anchor to refresh, and are destroyed so they cannot trigger twice;
                // Shield and 2x also call powerUpsreposition.
                PlayerPrefs.SetInt ("totalShield", PlayerPrefs.GetInt ("totalShield") + 1);
                anchor.ShieldCountManage ();
                anchor.powerUpsreposition ();
                Destroy (coll.gameObject);
                break;

            case "Shock":
                PlayerPrefs.SetInt ("totalShock", PlayerPrefs.GetInt ("totalShock") + 1);
                anchor.ShockCountManage ();
                Destroy (coll.gameObject);
                break;

            case "Health":
                PlayerPrefs.SetInt ("totalHealth", PlayerPrefs.GetInt ("totalHealth") + 1);
                anchor.HealthCountManage ();
                Destroy (coll.gameObject);
                break;
            
            case "2x":
                PlayerPrefs.SetInt ("2x", PlayerPrefs.GetInt ("2x") + 1);
                anchor.xCountManage ();
                anchor.powerUpsreposition ();
                Destroy (coll.gameObject);
                break;
        }
    }

    /// <summary>
    /// Raycasts every active touch from myCam up to 100 units and acts on the name of the object
    /// hit, so several buttons work at once. Steering buttons act on every frame a touch is down
    /// and set changeAngle when it lifts; shots and kicks start only on the Began phase, except gun
    /// 3, which fires while held.
    /// </summary>
    public virtual void multiTouch ()
    {
        if (Input.touchCount > 0) {
            for (int i = 0; i < Input.touchCount; i++) {
                var checkTouch = myCam.ScreenPointToRay (Input.touches [i].position);
                RaycastHit hit;

                if (Physics.Raycast (checkTouch, out hit, 100)) {
                    if (hit.transform.gameObject.name == "Left") {
                        if (Input.touches [i].phase == TouchPhase.Ended)
                            changeAngle = true;
                        
                        // Each frame a touch rests on the button steers a bit further and keeps
                        // the body from levelling.
                        if (Input.touches [i].phase == TouchPhase.Moved || Input.touches [i].phase == TouchPhase.Stationary || Input.touches [i].phase == TouchPhase.Began) {
                            onTouchAction_Over_Left ();
                            changeAngle = false;
                        }
                    }

                    if (hit.transform.gameObject.name == "Right") {
                        if (Input.touches [i].phase == TouchPhase.Ended)
                            changeAngle = true;
                        
                        if (Input.touches [i].phase == TouchPhase.Moved || Input.touches [i].phase == TouchPhase.Stationary || Input.touches [i].phase == TouchPhase.Began) {
                            onTouchAction_Over_Right ();
                            changeAngle = false;
                        }
                    }

                    // Gun 3 fires while a touch is held; fireBullet3's delay gate limits it to one
                    // bullet per 0.1 s.
                    if ((Input.touches [i].phase == TouchPhase.Moved || Input.touches [i].phase == TouchPhase.Stationary) && (hit.transform.gameObject.name == "Shoot" && selectedGun == 3))
                        fireBullet3 ();

                    if (Input.touches [i].phase == TouchPhase.Began) {
                        if (hit.transform.gameObject.name == "Shoot") {
                            // Guns 1 and 2 fire one bullet per tap and gun 4 a burst of two 0.1 s
                            // apart; gun 3 is left to the held-touch check above.
                            if (selectedGun == 1 || selectedGun == 2)
                                StartCoroutine (fireBullet (1));

                            if (selectedGun == 4)
                                StartCoroutine (fireBullet (2));

                            // Setting one flag and clearing the other two leaves a single action
                            // flag true for the animator.
                            animator.SetBool ("isShoot", true);
                            animator.SetBool ("isLeftKick", false);
                            animator.SetBool ("isRightKick", false);
                            StartCoroutine (decableAnimationShoot ());
                        }

                        if (hit.transform.gameObject.name == "LeftKick") {
                            // The kick button stays hidden until decableAnimationLeft shows it
                            // again 0.5 s later, and only if lid is 1, which blocks repeat kicks
                            // meanwhile.
                            LeftKickObj.SetActive (false);
                            animator.SetBool ("isLeftKick", true);
                            animator.SetBool ("isShoot", false);
                            animator.SetBool ("isRightKick", false);
                            StartCoroutine (decableAnimationLeft ());
                        }
                        
                        if (hit.transform.gameObject.name == "RightKick") {
                            RightKickObj.SetActive (false);
                            animator.SetBool ("isRightKick", true);
                            animator.SetBool ("isLeftKick", false);
                            animator.SetBool ("isShoot", false);
                            StartCoroutine (decableAnimationRight ());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the road ahead with spawns, each 5 units beyond zFactor, parented under GamePlayObj
    /// and placed randomly within ±0.32 sideways, then steps zFactor 1.5 to 2 forward. Below car z
    /// 40 only zombie1 appears, one per call; beyond that one call can add a due health pickup, a
    /// due power-up and a random zombie or tree. Example: car z 41, zFactor 40.5: spawns land near
    /// z 45.5, and the next waits until the car passes the new zFactor of about 42.
    /// </summary>
    public virtual void Generation ()
    {
        if (this.transform.localPosition.z > zFactor) {
            if (this.transform.localPosition.z < 40) {
                this.temp5 = Instantiate (zombie1, new Vector3 (UnityEngine.Random.Range (-0.32f, 0.32f), -1.95f, zFactor + 5), Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
                this.temp5.transform.parent = this.GamePlayObj.transform;
                zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
            } else {
                // Health falls due every 100 units starting at the 100 set in Awake; each pickup
                // moves the mark 100 further.
                if (this.transform.localPosition.z > tempDistForHealthGen) {
                    tempDistForHealthGen += 100;
                    this.temp5 = Instantiate (collectibleHealth, new Vector3 (UnityEngine.Random.Range (-0.32f, 0.32f), -1.95f, zFactor + 5), Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
                    this.temp5.transform.parent = this.GamePlayObj.transform;
                    zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
                }

                if (this.transform.localPosition.z > tempDistForPowerupsGen) {
                    tempDistForPowerupsGen += 70;
                    // Integer Random.Range excludes its upper bound, so this is 0, 1 or 2 with
                    // equal chance: 2x, shock or shield.
                    int power_up = UnityEngine.Random.Range (0, 3);

                    if (power_up == 0) {
                        this.temp5 = Instantiate (collectible2x, new Vector3 (UnityEngine.Random.Range (-0.32f, 0.32f), -1.95f, zFactor + 5), Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
                        this.temp5.transform.parent = this.GamePlayObj.transform;
                        zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
                    } else if (power_up == 1) {
                        this.temp5 = Instantiate (collectibleShock, new Vector3 (UnityEngine.Random.Range (-0.32f, 0.32f), -1.95f, zFactor + 5), Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
                        this.temp5.transform.parent = this.GamePlayObj.transform;
                        zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
                    } else if (power_up == 2) {
                        this.temp5 = Instantiate (collectibleShield, new Vector3 (UnityEngine.Random.Range (-0.32f, 0.32f), -1.95f, zFactor + 5), Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
                        this.temp5.transform.parent = this.GamePlayObj.transform;
                        zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
                    }
                }

                // Rolls 1, 2 or 3. 1 spawns zombie1; 2 spawns zombie2 and then rolls for a tree; 3
                // only rolls for a tree, and if that misses zFactor stays put, so the next frame
                // rolls again.
                int generationType = UnityEngine.Random.Range (1, 4);

                switch (generationType) {
                    case 1:
                        this.temp5 = Instantiate (zombie1, new Vector3 (UnityEngine.Random.Range (-0.32f, 0.32f), -1.95f, zFactor + 5), Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
                        this.temp5.transform.parent = this.GamePlayObj.transform;
                        zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
                        break;
                    
                    case 2:
                    case 3:
                        if (generationType == 2) {
                            this.temp5 = Instantiate (zombie2, new Vector3 (UnityEngine.Random.Range (-0.32f, 0.32f), -1.96f, zFactor + 5), Quaternion.Euler (0.0f, 180.0f, 0.0f)) as GameObject;
                            this.temp5.transform.parent = this.GamePlayObj.transform;
                            zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
                        }

                        // Values 1 to 4, so a tree comes only on 2, a 1 in 4 chance; trees use a
                        // narrower ±0.27 spread and a 45 degree turn.
                        int treeChance = UnityEngine.Random.Range (1, 5);

                        if (treeChance == 2) {
                            this.temp5 = Instantiate (TreeObstacle, new Vector3 (UnityEngine.Random.Range (-0.27f, 0.27f), -1.96f, zFactor + 5), Quaternion.Euler (0.0f, 45.0f, 0.0f)) as GameObject;
                            this.temp5.transform.parent = this.GamePlayObj.transform;
                            zFactor += UnityEngine.Random.Range (1.5f, 2.0f);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Coroutine firing count bullets 0.1 s apart from gunPoint with the muzzle flash lit
    /// throughout. Each bullet is tagged by the selected gun and takes one round off that gun's
    /// stored ammo, and guns 1, 2 and 4 play their shot sound when sound is on. The flash goes off
    /// only after the last wait, so a two-shot burst keeps it lit for 0.2 s.
    /// </summary>
    public IEnumerator fireBullet (int count)
    {
        for (int i = 0; i < count; i++) {

            muzzleFlash.SetActive (true);
            GameObject newBullet = Instantiate (bullet, gunPoint.transform.position, Quaternion.identity) as GameObject;
            newBullet.name = "bullet";

            switch (selectedGun) {
                case 1:
                    newBullet.tag = "SimpleGun";
                    PlayerPrefs.SetInt ("gun1Bullet", PlayerPrefs.GetInt ("gun1Bullet") - 1);
                    if (PlayerPrefs.GetInt ("isSound") == 1)
                        audio.PlayOneShot (firstSimpleGunShot);
                    break;
                
                case 2:
                    newBullet.tag = "ShotGun";
                    PlayerPrefs.SetInt ("gun2Bullet", PlayerPrefs.GetInt ("gun2Bullet") - 1);
                    if (PlayerPrefs.GetInt ("isSound") == 1)
                        audio.PlayOneShot (SecondShootGunShot);
                    break;
                
                case 3:
                    newBullet.tag = "MachineGun";
                    break;
                
                case 4:
                    newBullet.tag = "Ak47Gun";
                    PlayerPrefs.SetInt ("gun4Bullet", PlayerPrefs.GetInt ("gun4Bullet") - 1);
                    if (PlayerPrefs.GetInt ("isSound") == 1)
                        audio.PlayOneShot (forthAK47GunShot);
                    break;
            }

            // WaitForSeconds follows scaled time, so a pause mid-burst holds the rest of the burst
            // until time resumes.
            yield return new WaitForSeconds (0.1f);
        }
        muzzleFlash.SetActive (false);
    }

    /// <summary>
    /// Fires one machine-gun bullet when the delay gate is open, then closes it; myDelay reopens it
    /// and hides the flash 0.1 s later, so holding the button gives about ten shots a second.
    /// </summary>
    public virtual void fireBullet3 ()
    {
        if (delay) {
            muzzleFlash.SetActive (true);

            if (PlayerPrefs.GetInt ("isSound") == 1)
                audio.PlayOneShot (thirdM4GunShot);

            // The gate closes before the bullet is made, so a second call in the same frame, from
            // touch and mouse both, fires nothing.
            delay = false;
            GameObject newBullet = Instantiate (bullet, gunPoint.transform.position, Quaternion.identity) as GameObject;
            newBullet.name = "bullet";
            newBullet.tag = "MachineGun";
            PlayerPrefs.SetInt ("gun3Bullet", PlayerPrefs.GetInt ("gun3Bullet") - 1);
            StartCoroutine (myDelay ());
        }
    }

    public virtual IEnumerator myDelay ()
    {
        yield return new WaitForSeconds (0.1f);
        delay = true;
        muzzleFlash.SetActive (false);

    }

    /// <summary>
    /// Moves the car sideways and rolls its body for the active control mode, then handles scraping
    /// at the road edges and the tire trails.
    /// </summary>
    public virtual void carControlMode ()
    {
        switch (myControlMode) {
            case controlMode.tild:
                // SmoothStep with t 0.22 yields about 0.124 of its end value, so at 60 fps
                // (smoothDeltaTime near 0.0167) the Lerp factor is about 0.052 here and 0.031 in
                // button mode; the car closes that share of the gap to its target each frame.
                smoothTime = Mathf.SmoothStep (0, Time.smoothDeltaTime * 25, 0.22f);
                // A sideways tilt of 1 adds about 0.067 to xFactor per frame; xFactor is set back
                // to ±0.4 on the frame after it passes that bound, and that frame also sets
                // changeAngle.
                carXpos = (Input.acceleration.x / 15);

                if (carXpos > 0) {
                    if (xFactor > 0.4f) {
                        xFactor = 0.4f;
                        changeAngle = true;
                    } else {
                        xFactor += carXpos;
                    }
                } else {
                    if (xFactor < -0.4f) {
                        xFactor = -0.4f;
                        changeAngle = true;
                    } else {
                        xFactor += carXpos;
                    }
                }

                this.transform.localPosition = Vector3.Lerp (this.transform.localPosition, new Vector3 (xFactor, this.transform.localPosition.y, this.transform.localPosition.z), smoothTime);
                // Roll accumulates tilt times 8, clamped to ±3; when it lies within ±0.2
                // changeAngle lets suspensionSetUp settle it.
                carZangle += (Input.acceleration.x * 8);
                
                if (carZangle < 0.2f && carZangle > -0.2f) {
                    changeAngle = true;
                }
                
                if (carZangle > 3)
                    carZangle = 3;
                
                if (carZangle < -3)
                    carZangle = -3;

                // Tilt mode applies the negated roll, while button mode applies carZangle as it
                // is; the touch handlers follow the button-mode sign.
                carBody.transform.eulerAngles = new Vector3 (0, 0, -carZangle);
                break;
            
            case controlMode.joyStick:
                break;

            case controlMode.button:
                smoothTime = Mathf.SmoothStep (0, Time.smoothDeltaTime * 15, 0.22f);
                // Arrow keys shift the target 0.03 and roll 1 degree per frame; touch steering
                // changes the same fields by 0.02, and the ±0.4 clamp below covers both.
                if (Input.GetKey (KeyCode.LeftArrow)) {
                    carXpos -= 0.03f;
                    carZangle += 1;

                    if (carZangle > 3)
                        carZangle = 3;

                } else if (Input.GetKey (KeyCode.RightArrow)) {
                    carXpos += 0.03f;
                    carZangle -= 1;

                    if (carZangle < -3)
                        carZangle = -3;

                } else {
                    // With no arrow key held this sets changeAngle, so suspensionSetUp, which runs
                    // next in Update, eases the roll even on frames when a steering touch later
                    // adds to it.
                    changeAngle = true;
                }

                if (carXpos > 0.4f)
                    carXpos = 0.4f;

                if (carXpos < -0.4f)
                    carXpos = -0.4f;

                this.transform.localPosition = Vector3.Lerp (this.transform.localPosition, new Vector3 (carXpos, this.transform.localPosition.y, this.transform.localPosition.z), smoothTime);
                carBody.transform.eulerAngles = new Vector3 (0, 0, carZangle);
                break;
        }
        // Past 0.37 the car scrapes the wall: sparks show, the position jitters by up to 0.003,
        // anything beyond 0.4 is pulled back to 0.39, and unless shielded it loses 0.005 health
        // per frame, so a full bar lasts about 200 frames, some 3.3 s at 60 fps.
        if (this.transform.localPosition.x > 0.37f) {
            rightSpark.SetActive (true);
            this.transform.localPosition = new Vector3 (this.transform.localPosition.x + UnityEngine.Random.Range (-0.003f, 0.003f), this.transform.localPosition.y, this.transform.localPosition.z);
            
            if (this.transform.localPosition.x > 0.4f)
                this.transform.localPosition = new Vector3 (0.39f, this.transform.localPosition.y, this.transform.localPosition.z);

            // This return ends the method for the frame, so the left-edge and trail steps below do
            // not run while shielded against the right edge.
            if (anchor.isShield)
                return;

            HelthManagment (0.005f);
        } else
            rightSpark.SetActive (false);

        if (this.transform.localPosition.x < -0.37f) {
            leftSpark.SetActive (true);
            this.transform.localPosition = new Vector3 (this.transform.localPosition.x + UnityEngine.Random.Range (-0.003f, 0.003f), this.transform.localPosition.y, this.transform.localPosition.z);

            if (this.transform.localPosition.x < -0.4f)
                this.transform.localPosition = new Vector3 (-0.39f, this.transform.localPosition.y, this.transform.localPosition.z);

            if (anchor.isShield)
                return;

            HelthManagment (0.005f);
        } else
            leftSpark.SetActive (false);

        // Trails show while the roll is 2 degrees or more either way, that is during hard
        // steering.
        if (carZangle >= 2 || carZangle <= -2) {
            leftTrail.SetActive (true);
            rightTrail.SetActive (true);
        } else {
            leftTrail.SetActive (false);
            rightTrail.SetActive (false);
        }
    }

    public virtual void carSpeedCalculation ()
    {
        // While isStopEnvi is set the speed drops by 0.18 per frame and stops at zero. Otherwise it
        // ramps slowly during the start phase and faster after that.
        if (!carCameraScript.isStopEnvi) {
            if (isStartGame) {
                speedTimer += 0.001f;
            } else {
                speedTimer += 0.030f;
            }
        } else {
            speedTimer -= 0.18f;
            if (speedTimer < 0)
                speedTimer = 0;
        }

        // Capping speedTimer at 0.3 gives a top speed of 0.03 units per frame, about 1.8 per
        // second at 60 fps. From Awake's 0.1 the start ramp takes 200 frames; a stop from top
        // speed takes 2 frames, and the faster ramp refills from 0 in 10.
        if (speedTimer < 0.3f) {
            this.transform.Translate (0, 0, speedTimer / 10);
        } else {
            speedTimer = 0.3f;
            isStartGame = false;
            this.transform.Translate (0, 0, speedTimer / 10);
        }
    }

    /// <summary>
    /// Mouse-driven counterpart of multiTouch for the tutorial buttons; it casts from Camera.main
    /// at the mouse position and returns early when there is no main camera.
    /// </summary>
    public virtual void shootButton ()
    {
        if (Camera.main == null)
            return;

        Ray checkTouch = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        
        if (Physics.Raycast (checkTouch, out hit, 100)) {
            if (hit.transform.gameObject.name == "TutorialShoot") {
                if (Input.GetMouseButtonDown (0)) {
                    // In tutorial mode the first shot advances to the left kick step;
                    // decableAnimationLeft then moves to the right kick, and decableAnimationRight
                    // ends the tutorial.
                    if (PlayerPrefs.GetInt ("istutorialMode") == 1) {
                        welComeText.enabled = true;
                        tutorialtext.text = "Tap for left kick";
                        tutorialShoot.SetActive (false);
                        tutorialLeftKick.SetActive (true);
                    }

                    if (selectedGun == 1 || selectedGun == 2)
                        StartCoroutine (fireBullet (1));

                    if (selectedGun == 4)
                        StartCoroutine (fireBullet (2));
                }

                // A held button with gun 3 fires continuously through the delay gate.
                if (Input.GetMouseButton (0) && selectedGun == 3)
                    fireBullet3 ();

                if (Input.GetMouseButtonDown (0)) {
                    animator.SetBool ("isShoot", true);
                    animator.SetBool ("isLeftKick", false);
                    animator.SetBool ("isRightKick", false);
                    StartCoroutine (decableAnimationShoot ());
                }
            }

            if (hit.transform.gameObject.name == "TutorialLeftKick" && Input.GetMouseButtonDown (0)) {
                LeftKickObj.SetActive (false);
                animator.SetBool ("isLeftKick", true);
                animator.SetBool ("isShoot", false);
                animator.SetBool ("isRightKick", false);
                StartCoroutine (decableAnimationLeft ());
            }
            
            if (hit.transform.gameObject.name == "TutorialRightKick" && Input.GetMouseButtonDown (0)) {
                RightKickObj.SetActive (false);
                animator.SetBool ("isRightKick", true);
                animator.SetBool ("isLeftKick", false);
                animator.SetBool ("isShoot", false);
                StartCoroutine (decableAnimationRight ());
            }
        }
    }

    /// <summary>
    /// Clears the left kick flag 0.5 s after the kick and shows the kick button again while lid is
    /// 1; otherwise Update keeps it hidden.
    /// </summary>
    public virtual IEnumerator decableAnimationLeft ()
    {
        yield return new WaitForSeconds (0.5f);
        animator.SetBool ("isLeftKick", false);
        
        if (PlayerPrefs.GetInt ("istutorialMode") == 1) {
            tutorialLeftKick.SetActive (false);
            tutorialRightKick.SetActive (true);
            tutorialtext.text = "Tap for right kick";
        }
        
        if (PlayerPrefs.GetInt ("lid") == 1)
            LeftKickObj.SetActive (true);
    }

    /// <summary>
    /// Clears the right kick flag 0.5 s after the kick. In tutorial mode this is the last step: it
    /// hides the prompts, sets the story's isDone so Update starts driving, stores istutorialMode 0
    /// so the tutorial does not repeat, and shows the fire button, turning tires and dust.
    /// </summary>
    public virtual IEnumerator decableAnimationRight ()
    {
        yield return new WaitForSeconds (0.5f);
        animator.SetBool ("isRightKick", false);
        
        if (PlayerPrefs.GetInt ("istutorialMode") == 1) {
            tutorialRightKick.SetActive (false);
            tutorialmode.enabled = false;
            tutorialtext.enabled = false;
            if (objStoryScript != null)
                objStoryScript.isDone = true;
            PlayerPrefs.SetInt ("istutorialMode", 0);
            fireButton.SetActive (true);
            isTireRotate = true;
            leftDust.SetActive (true);
            rightDust.SetActive (true);
        }
        
        if (PlayerPrefs.GetInt ("rid") == 1)
            RightKickObj.SetActive (true);
    }

    /// <summary>
    /// Even a zero-second wait resumes on a later frame, so isShoot stays true for at least the
    /// frame that set it.
    /// </summary>
    public virtual IEnumerator decableAnimationShoot ()
    {
        yield return new WaitForSeconds (0.0f);
        animator.SetBool ("isShoot", false);
    }

    /// <summary>
    /// Places two copies of the road prefab at z 0 and 22.94, the spacing Update's leapfrog relies
    /// on, and caches the RandomObsManagment components on children 2 and 3 of each, so the prefab
    /// needs at least four children.
    /// </summary>
    public virtual void pathObstacleGen ()
    {
        temp1 = Instantiate (pathPrefab1, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
        temp2 = Instantiate (pathPrefab1, new Vector3 (0, 0, 22.94f), Quaternion.identity) as GameObject;
        randObsManagScript3temp1 = temp1.transform.GetChild (2).GetComponent<RandomObsManagment> ();
        randObsManagScript4temp1 = temp1.transform.GetChild (3).GetComponent<RandomObsManagment> ();
        randObsManagScript3temp2 = temp2.transform.GetChild (2).GetComponent<RandomObsManagment> ();
        randObsManagScript4temp2 = temp2.transform.GetChild (3).GetComponent<RandomObsManagment> ();
    }

    /// <summary>
    /// Spins all four tires about x by speedTimer * 120 degrees per frame: 36 degrees at the 0.3
    /// top speed and none once a stop brings speedTimer to 0.
    /// </summary>
    public virtual void carTireRotation ()
    {
        FRTire.transform.Rotate (speedTimer * 120, 0, 0);
        FLTire.transform.Rotate (speedTimer * 120, 0, 0);
        RRTire.transform.Rotate (speedTimer * 120, 0, 0);
        RLTire.transform.Rotate (speedTimer * 120, 0, 0);
    }

    /// <summary>
    /// Health starts at 1, and damage is a fraction of it. Below 0.2 a warning shows. Below 0 game
    /// over is flagged every hit, and callOnce lets the kills go to the coins and GameOverFun run
    /// only once.
    /// </summary>
    public virtual void HelthManagment (float damage)
    {
        myHealth -= damage;
        
        // The warning text is rewritten on every call, so it is cleared whenever health is 0.2 or
        // more.
        if (myHealth < 0.2f)
            lowHealthIndicator.text = "Health is too low !";
        else
            lowHealthIndicator.text = string.Empty;
        
        if (myHealth < 0) {
            PlayerPrefs.SetInt ("gameOver", 1);
            
            if (callOnce) {
                // Kills are added to the stored coin total one for one.
                PlayerPrefs.SetInt ("totalCoins", PlayerPrefs.GetInt ("totalCoins") + totalKillCount);
                anchor.GameOverFun ();
            }

            carCameraScript.isGameOver = 1;
            callOnce = false;
        }
    }

    /// <summary>
    /// Steers one frame to the left for a held touch: target down 0.02 and roll up one degree to at
    /// most 3; the ±0.4 clamp on carXpos is applied in carControlMode's button branch.
    /// </summary>
    public virtual void onTouchAction_Over_Left ()
    {
        smoothTime = Mathf.SmoothStep (0, Time.smoothDeltaTime * 15, 0.22f);
        carXpos -= 0.02f;
        carZangle += 1;

        if (carZangle > 3)
            carZangle = 3;
    }

    /// <summary>
    /// Mirror of onTouchAction_Over_Left: target up 0.02 and roll down one degree to at least -3.
    /// </summary>
    public virtual void onTouchAction_Over_Right ()
    {
        smoothTime = Mathf.SmoothStep (0, Time.smoothDeltaTime * 15, 0.22f);
        carXpos += 0.02f;
        carZangle -= 1;

        if (carZangle < -3) {
            carZangle = -3;
        }
    }

    /// <summary>
    /// Eases the roll toward level by 0.2 per frame while changeAngle is set, so a full 3 degree
    /// roll settles in 15 frames; once within ±0.2 it stops and clears changeAngle, leaving that
    /// small remainder in place.
    /// </summary>
    public virtual void suspensionSetUp ()
    {
        if (carZangle >= 0.2f || carZangle <= -0.2f) {
            if (carZangle > 0)
                carZangle -= 0.2f;
            else
                carZangle += 0.2f;
        } else {
            changeAngle = false;
        }
    }

    /// <summary>
    /// Shows only the model for gunType 1 to 4 and hides the other three; any other value changes
    /// none of them.
    /// </summary>
    public virtual void GunSelection (int gunType)
    {
        switch (gunType) {
            case 1:
                simpleGun.SetActive (true);
                shotGun.SetActive (false);
                MachineGun.SetActive (false);
                Ak47Gun.SetActive (false);
                break;
            
            case 2:
                simpleGun.SetActive (false);
                shotGun.SetActive (true);
                MachineGun.SetActive (false);
                Ak47Gun.SetActive (false);
                break;
            
            case 3:
                simpleGun.SetActive (false);
                shotGun.SetActive (false);
                MachineGun.SetActive (true);
                Ak47Gun.SetActive (false);
                break;
            
            case 4:
                simpleGun.SetActive (false);
                shotGun.SetActive (false);
                MachineGun.SetActive (false);
                Ak47Gun.SetActive (true);
                break;
        }
    }

    /// <summary>
    /// Counts bloodTimer down one per frame from the 11 a hit sets and toggles the overlay on at
    /// 10, off at 6, on at 4 and off at 1, so it blinks twice over ten frames; a new hit mid-count
    /// restarts it from 11.
    /// </summary>
    public virtual void bloodEffectFun ()
    {
        if (bloodTimer > 0) {
            bloodTimer -= 1;
            if (bloodTimer == 10)
                bloodPatch.SetActive (true);
            else if (bloodTimer == 6)
                bloodPatch.SetActive (false);
            else if (bloodTimer == 4)
                bloodPatch.SetActive (true);
            else if (bloodTimer == 1)
                bloodPatch.SetActive (false);
        }
    }

    /// <summary>
    /// Public switches for the kick buttons; Update hides a button again each frame while its lid
    /// or rid pref is not 1.
    /// </summary>
    public virtual void EnableLeftKick ()
    {
        LeftKickObj.SetActive (true);
    }

    public virtual void EnableRightKick ()
    {
        RightKickObj.SetActive (true);
    }

    public virtual void DisableLeftKick ()
    {
        LeftKickObj.SetActive (false);
    }

    public virtual void DisableRightKick ()
    {
        RightKickObj.SetActive (false);
    }

    /// <summary>
    /// Besides the bend, this drives the fog: fogDensVal climbs 0.0001 per frame until the applied
    /// density passes 0.06, then falls 0.00005 per frame until it drops below 0.02, about 600
    /// frames up from 0 and 800 frames down. Each check reads the density applied on the previous
    /// frame, since the new value is written after the switch.
    /// </summary>
    public virtual void roadBend ()
    {
        switch (fogVal) {
            case 0:
                fogDensVal += 0.0001f;
                if (RenderSettings.fogDensity > 0.06f)
                    fogVal = 1;
                break;
            
            case 1:
                fogDensVal -= 0.00005f;
                if (RenderSettings.fogDensity < 0.02f)
                    fogVal = 0;
                break;
        }
        RenderSettings.fogDensity = fogDensVal;

        // The bend offset sweeps between -bendXval and +bendXval (±0.2 from Awake) as bendTimer
        // rises 0.001 per frame, so one sweep takes about 1000 frames; the direction flips and the
        // timer resets once the offset read back from bendMat equals the end value.
        switch (bendStart) {
            case 1:
                bendTimer += 0.001f;
                bendMat.SetVector ("_QOffset", new Vector4 (Mathf.Lerp (bendXval, -bendXval, bendTimer), 0, 0, 0));
                if (bendMat.GetVector ("_QOffset") == new Vector4 (-bendXval, 0.0f, 0.0f, 0.0f)) {
                    bendStart = 0;
                    bendTimer = 0;
                }
                break;
                
            case 0:
                bendTimer += 0.001f;
                bendMat.SetVector ("_QOffset", new Vector4 (Mathf.Lerp (-bendXval, bendXval, bendTimer), 0, 0, 0));
                
                if (bendMat.GetVector ("_QOffset") == new Vector4 (bendXval, 0.0f, 0.0f, 0.0f)) {
                    bendStart = 1;
                    bendTimer = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Needs an active object named StoryScript in the scene; it caches that object's StoryScript
    /// component, which Update and the tutorial read through isDone, and starts its zombie groups.
    /// </summary>
    public virtual void StartStory ()
    {
        objStoryScript = GameObject.Find ("StoryScript").GetComponent ("StoryScript") as StoryScript;
        objStoryScript.InitZoniesGroup ();
    }

}
