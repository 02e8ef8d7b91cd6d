// One test for each thing the game does, then the rules those rest on. Each runs the game in the
// example's scene on the stand-in engine.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
    /// <summary>
    /// Set by Play; a test must call Play before it uses scene or car.
    /// </summary>
    Scene scene;
    CarControleScript car;
    StringWriter output = new StringWriter ();

    public GameTests ()
    {
        // Sends all Console output in the process to this instance's writer, so each test reads
        // only the output of its own instance.
        Console.SetOut (output);
    }

    // The menu's stored settings ("key=value"), then a new scene started.
    void Play (params string[] prefs)
    {
        // Stored ints from an earlier test are dropped first; a key that is not given then reads
        // as 0 through PlayerPrefs.GetInt.
        PlayerPrefs.DeleteAll ();
        // Splits each pref on '=': "gunType=2" stores 2 under "gunType". A pref without '=' throws
        // on index 1, and a value that is not a number throws in int.Parse.
        foreach (var pref in prefs)
            PlayerPrefs.SetInt (pref.Split ('=') [0], int.Parse (pref.Split ('=') [1]));
        // Printed then counts only lines from the new scene; a second Play inside one test resets
        // the counts, and the gun sound test depends on that.
        output.GetStringBuilder ().Clear ();
        // The settings must be stored before Build and Start, because the start test checks right
        // after Play that the car follows them.
        scene = Scene.Build ();
        scene.Start ();
        car = scene.car;
    }

    // Frames until the story is done and the car drives.
    void Drive ()
    {
        // Steps one frame at a time with no limit, so a story that never reports done hangs the
        // test.
        while (!car.objStoryScript.isDone)
            scene.Frames (1);
    }

    void DriveTo (float z)
    {
        // Stops at the first frame whose z is greater than the target, so the car ends a little
        // past it; a car that never moves forward loops here for ever.
        while (car.transform.localPosition.z <= z)
            scene.Frames (1);
    }

    int Printed (string line)
    {
        // Multiline makes ^ and $ match at each line, so only whole lines count; the argument is a
        // pattern, so "sound .*" counts every sound line.
        return Regex.Matches (output.ToString (), "^" + line + "$", RegexOptions.Multiline).Count;
    }

    float Z { get { return car.transform.localPosition.z; } }

    static string[] Spawned (CarControleScript car)
    {
        // Child order under GamePlayObj is the spawn order that SpawnsAhead reads z values from.
        var parent = car.GamePlayObj.transform;
        return Enumerable.Range (0, parent.childCount).Select (i => parent.GetChild (i).gameObject.name).ToArray ();
    }

    static int Shown (Transform manager)
    {
        // Gives the index of the one active child; Single throws when no child or more than one is
        // active, so each call also checks that exactly one obstacle shows.
        return Enumerable.Range (0, manager.childCount).Single (i => manager.GetChild (i).gameObject.activeSelf);
    }

    [Fact]
    public void StartPlacesTheRoadAndReadsTheStoredSettings ()
    {
        Play ("controlMode=1", "gunType=2", "gameAtempt=2");
        Assert.Equal (0, car.temp1.transform.localPosition.z);
        // 22.94 is one road piece length; the second piece starts where the first ends.
        Assert.Equal (22.94f, car.temp2.transform.localPosition.z);
        Assert.Same (car.temp2.transform.GetChild (3).GetComponent<RandomObsManagment> (), car.randObsManagScript4temp2);
        Assert.Equal (CarControleScript.controlMode.tild, car.myControlMode);
        Assert.False (car.leftButton.activeSelf);
        // gunType counts from 1 in the order simple, shot, machine, AK47, so 2 shows the shotgun
        // and 4 shows the AK47.
        Assert.Equal (new[] { false, true, false, false }, new[] { car.simpleGun, car.shotGun, car.MachineGun, car.Ak47Gun }.Select (g => g.activeSelf));
        Assert.False (car.isTireRotate || car.leftDust.activeSelf);
        Assert.Equal (1, car.myHealth);
        Assert.True (scene.story.zombiesGroup.activeSelf);
        Assert.False (scene.tutorial.enabled);

        Play ("controlMode=0", "gunType=4", "gameAtempt=3");
        Assert.Equal (CarControleScript.controlMode.button, car.myControlMode);
        Assert.True (car.leftButton.activeSelf && car.Ak47Gun.activeSelf && !car.simpleGun.activeSelf);
        Assert.True (car.isTireRotate && car.leftDust.activeSelf);
    }

    [Fact]
    public void DriveRampsTheSpeedAndSwaysTheFogAndTheRoad ()
    {
        Play ("gunType=1", "gameAtempt=3");
        // Sixty frames while the story runs leave the car at z 0.
        scene.Frames (60);
        Assert.Equal (0, Z);
        Drive ();
        // One frame after the story: speedTimer grows by 0.001, z by speedTimer/10 and the tire's
        // x angle by speedTimer*120. For example, speedTimer 0.1 gives 0.01 of travel and 12
        // degrees of spin.
        float z = Z, speed = car.speedTimer, spin = car.FRTire.transform.eulerAngles.x;
        scene.Frames (1);
        Assert.Equal (speed + 0.001f, car.speedTimer, 5);
        Assert.Equal (z + car.speedTimer / 10, Z, 5);
        Assert.Equal (spin + car.speedTimer * 120, car.FRTire.transform.eulerAngles.x, 3);

        float fogTop = 0, fogAfterTop = 1, bendTop = -1, bend = 0;
        // 1800 frames, 30 seconds of scaled time at deltaTime 1/60, leave room for speedTimer to
        // reach the cap of 0.3 asserted below.
        for (int i = 0; i < 1800; i++) {
            scene.Frames (1);
            fogTop = Math.Max (fogTop, RenderSettings.fogDensity);
            // Only after the density has gone above 0.06 does the loop track the lowest later
            // value, which is the dip back to about 0.02.
            if (fogTop > 0.06f)
                fogAfterTop = Math.Min (fogAfterTop, RenderSettings.fogDensity);
            // Keeps both the highest and the last x of _QOffset: a top near 0.2 and a final value
            // under 0.1 show the road bend swings back.
            bend = car.bendMat.GetVector ("_QOffset").x;
            bendTop = Math.Max (bendTop, bend);
        }
        Assert.Equal (0.3f, car.speedTimer);
        // The sky panel stays 29 units ahead of the car and lags it by at most 0.031.
        Assert.InRange (car.skyPanel.localPosition.z - 29, Z - 0.031f, Z);
        Assert.InRange (fogTop, 0.06f, 0.0602f);
        Assert.InRange (fogAfterTop, 0.0199f, 0.0201f);
        Assert.Equal (0.2f, bendTop, 4);
        Assert.True (bend < 0.1f);
    }

    [Fact]
    public void SteerRollsTheBodyAndTheRoadEdgeHurts ()
    {
        Play ("gunType=1");
        Drive ();
        // Ten frames of left arrow move the car left, roll the body to 3 degrees and show the left
        // trail; seven frames after release the roll eases to 1.6 and the trail goes.
        scene.Key (KeyCode.LeftArrow, 10);
        Assert.True (car.transform.localPosition.x < 0);
        Assert.Equal (3, car.carBody.transform.eulerAngles.z);
        Assert.True (car.leftTrail.activeSelf);
        scene.Frames (7);
        Assert.Equal (1.6f, car.carZangle, 3);
        Assert.False (car.leftTrail.activeSelf);

        // Holding left for 120 frames brings the car to the edge near x -0.4, where the spark
        // shows and health drops below 0.9.
        scene.Key (KeyCode.LeftArrow, 120);
        Assert.True (car.leftSpark.activeSelf);
        Assert.InRange (car.transform.localPosition.x, -0.4f, -0.37f);
        Assert.True (car.myHealth < 0.9f);

        var x = car.transform.localPosition.x;
        Assert.True (scene.Touch ("Right", 30));
        Assert.True (car.transform.localPosition.x > x + 0.1f);

        // Changing the stored mode without a new Play works because the mode is read again each
        // frame, as the last test shows; a tilt of 0.5 steers right and rolls the body to -3.
        PlayerPrefs.SetInt ("controlMode", 1);
        x = car.transform.localPosition.x;
        scene.Tilt (0.5f, 20);
        Assert.True (car.transform.localPosition.x > x + 0.1f);
        Assert.Equal (-3, car.carBody.transform.eulerAngles.z);
    }

    [Fact]
    public void APassedRoadPieceJumpsAheadWithNewObstacles ()
    {
        Play ("gunType=1");
        Drive ();
        var managers = new[] { car.randObsManagScript3temp1, car.randObsManagScript4temp1 }.Select (m => m.transform).ToArray ();
        var before = managers.Select (Shown).ToArray ();
        // Once the car passes 22.94, the first piece jumps from 0 to 45.88, two piece lengths,
        // ahead of the second piece, which does not move.
        DriveTo (22.94f);
        Assert.Equal (45.88f, car.temp1.transform.localPosition.z, 3);
        Assert.Equal (22.94f, car.temp2.transform.localPosition.z);
        // Each manager on the moved piece now shows a different obstacle, which the no-repeat rule
        // tested below makes certain.
        Assert.NotEqual (before [0], Shown (managers [0]));
        Assert.NotEqual (before [1], Shown (managers [1]));
    }

    [Fact]
    public void SpawnsAheadBringZombiesTreesAndPickups ()
    {
        Play ("gunType=1");
        Drive ();
        // By z 171 there is exactly one Health pickup, two pickups from Shield, Shock and 2x, and
        // at least one Zombie2 or Tree.
        DriveTo (171);
        var spawned = Spawned (car);
        Assert.Equal (1, spawned.Count (n => n == "Health"));
        Assert.Equal (2, spawned.Count (n => n == "Shield" || n == "Shock" || n == "2x"));
        Assert.Contains (spawned, n => n == "Zombie2" || n == "Tree");
        var zs = Enumerable.Range (0, spawned.Length).Select (i => car.GamePlayObj.transform.GetChild (i).localPosition.z).ToArray ();
        // The first spawn sits at z 5, and each later one is 1.5 to 2 units past the one before;
        // the bounds leave 0.01 of slack.
        Assert.Equal (5, zs [0]);
        for (int i = 1; i < zs.Length; i++)
            Assert.InRange (zs [i] - zs [i - 1], 1.49f, 2.01f);
    }

    [Fact]
    public void ShootFiresOneRoundOfTheSelectedGun ()
    {
        // Five stored rounds become four after one shot; isSound=1 makes the shot print one
        // "sound" line.
        Play ("gunType=1", "gun1Bullet=5", "isSound=1");
        Assert.True (scene.Touch ("Shoot", 1));
        var bullet = GameObject.Find ("bullet");
        Assert.Equal ("SimpleGun", bullet.tag);
        Assert.Equal (car.gunPoint.transform.position, bullet.transform.position);
        Assert.Equal (4, PlayerPrefs.GetInt ("gun1Bullet"));
        Assert.Equal (1, Printed ("sound firstSimpleGunShot"));
        Assert.True (car.muzzleFlash.activeSelf && car.animator.GetBool ("isShoot"));
        // The muzzle flash and the isShoot flag are cleared within seven frames.
        scene.Frames (7);
        Assert.False (car.muzzleFlash.activeSelf || car.animator.GetBool ("isShoot"));
    }

    [Fact]
    public void KickHidesThePromptWhichComesBackWhileFlagged ()
    {
        Play ("gunType=1", "lid=1");
        // While the left kick is enabled, one frame costs 0.0005 health.
        car.EnableLeftKick ();
        var health = car.myHealth;
        scene.Frames (1);
        Assert.Equal (health - 0.0005f, car.myHealth, 6);
        Assert.True (scene.Touch ("LeftKick", 1));
        Assert.False (car.LeftKickObj.activeSelf);
        Assert.True (car.animator.GetBool ("isLeftKick"));
        // After 31 frames the kick animation is over, and the prompt is back because the kick
        // stays enabled until DisableLeftKick.
        scene.Frames (31);
        Assert.False (car.animator.GetBool ("isLeftKick"));
        Assert.True (car.LeftKickObj.activeSelf);
        car.DisableLeftKick ();
        Assert.False (car.LeftKickObj.activeSelf);

        car.EnableRightKick ();
        // In this scene the right kick prompt stays hidden one frame after EnableRightKick.
        scene.Frames (1);
        Assert.False (car.RightKickObj.activeSelf);
    }

    [Fact]
    public void HitsHurtShakeAndFlash ()
    {
        Play ("gunType=1", "isSound=1", "isVibrate=1");
        var rest = car.myCam.transform.localPosition;
        // An obstacle costs 0.3 health (1 to 0.7), and with isSound and isVibrate set it prints
        // one crash line and one vibrate line.
        scene.Hit ("obstacle");
        Assert.Equal (0.7f, car.myHealth, 5);
        Assert.Equal (1, Printed ("sound carCrash"));
        Assert.Equal (1, Printed ("vibrate"));
        scene.Frames (1);
        Assert.True (car.bloodPatch.activeSelf);
        Assert.NotEqual (rest, car.myCam.transform.localPosition);
        // The camera shake and the blood patch are gone within 41 frames, and the camera is back
        // at its rest position.
        scene.Frames (40);
        Assert.Equal (rest, car.myCam.transform.localPosition);
        Assert.False (car.bloodPatch.activeSelf);

        scene.Hit ("Zombie1");
        scene.Hit ("Zombie2");
        scene.Hit ("HIted");
        // Zombie1, Zombie2 and HIted together cost 0.31 (0.7 to 0.39); a climbed side costs 0.3
        // more and shows the first child of the object that was hit.
        Assert.Equal (0.39f, car.myHealth, 5);
        var side = scene.Hit ("LeftSideClimbed");
        Assert.Equal (0.09f, car.myHealth, 5);
        Assert.True (side.transform.GetChild (0).gameObject.activeSelf);
    }

    [Fact]
    public void PickupsAddToTheirCountsAndTheHud ()
    {
        // Shock starts at 2 and the other counts at 0, so one pickup of each gives 1, 3, 1, 1 on
        // the HUD and in storage.
        Play ("gunType=1", "totalShock=2");
        Assert.False (scene.anchor.shieldIcon.activeSelf || scene.anchor.xIcon.activeSelf);
        foreach (var tag in new[] { "Shield", "Shock", "Health", "2x" })
            scene.Hit (tag);
        var anchor = scene.anchor;
        Assert.Equal (new[] { "1", "3", "1", "1" }, new[] { anchor.shieldCount, anchor.shockCount, anchor.healthCount, anchor.xCount }.Select (t => t.text));
        Assert.Equal (new[] { 1, 3, 1, 1 }, new[] { "totalShield", "totalShock", "totalHealth", "2x" }.Select (PlayerPrefs.GetInt));
        Assert.True (anchor.shieldIcon.activeSelf && anchor.xIcon.activeSelf);
        // The 2x icon sits one gap to the right of the start, because the shield icon takes the
        // first slot.
        Assert.Equal (anchor.iconStartX + anchor.iconGap, anchor.xIcon.transform.localPosition.x);
        // A pickup is removed from the scene once it is taken.
        Assert.Null (GameObject.Find ("Shield"));
    }

    [Fact]
    public void HealthBelowZeroEndsTheGame ()
    {
        Play ("gunType=1", "totalCoins=10");
        Drive ();
        car.totalKillCount = 4;
        // Three obstacles take health 1, 0.7, 0.4, 0.1, which shows the warning but is not game
        // over; the fourth (-0.2) ends the game.
        scene.Hit ("obstacle");
        scene.Hit ("obstacle");
        scene.Hit ("obstacle");
        Assert.Equal ("Health is too low !", car.lowHealthIndicator.text);
        Assert.Equal (0, PlayerPrefs.GetInt ("gameOver"));
        scene.Hit ("obstacle");
        Assert.Equal (1, PlayerPrefs.GetInt ("gameOver"));
        // Coins at game over are the stored 10 plus the 4 kills.
        Assert.Equal (14, PlayerPrefs.GetInt ("totalCoins"));
        Assert.True (scene.anchor.gameOverPanel.activeSelf);
        Assert.False (car.hudPanel.activeSelf);
        Assert.Equal (1, scene.carCamera.isGameOver);
        scene.Frames (1);
        Assert.True (scene.carCamera.isStopEnvi);
    }

    [Fact]
    public void LeavingPausesAndResumeCountsDown ()
    {
        Play ("gunType=1", "isSound=1");
        Drive ();
        // Pausing sets timeScale to 0, so deltaTime (timeScale/60) is 0 and the car stops until
        // the resume countdown ends.
        Engine.Send ("OnApplicationPause");
        scene.Frames (1);
        Assert.True (car.pausePanel.activeSelf);
        Assert.False (car.hudPanel.activeSelf || car.animator.enabled);
        Assert.Equal (0, Time.timeScale);
        Assert.True (AudioListener.pause);
        var z = Z;
        Assert.True (scene.Click ("Resume"));
        // 180 frames cover the countdown that Resume starts; after it the car drives on past its
        // paused z.
        scene.Frames (180);
        Assert.Equal (1, Time.timeScale);
        Assert.True (car.animator.enabled && car.hudPanel.activeSelf);
        Assert.False (car.pausePanel.activeSelf || AudioListener.pause);
        Assert.True (Z > z);
    }

    [Fact]
    public void TutorialStepsEndInDriving ()
    {
        Play ("gunType=1", "istutorialMode=1", "gameAtempt=1", "gun1Bullet=3");
        Assert.True (car.tutorialShoot.activeSelf && car.tutorialtext.enabled);
        Assert.Equal ("Tap for shoot", car.tutorialtext.text);
        Assert.False (car.fireButton.activeSelf);
        // During the tutorial the car stays at z 0 even after 300 frames.
        scene.Frames (300);
        Assert.Equal (0, Z);

        Assert.True (scene.Click ("TutorialShoot"));
        Assert.Equal ("Tap for left kick", car.tutorialtext.text);
        // The tutorial shot spends a real round: 3 stored become 2.
        Assert.Equal (2, PlayerPrefs.GetInt ("gun1Bullet"));
        Assert.True (scene.Click ("TutorialLeftKick"));
        // Each kick step needs its 31 animation frames before the next step's text appears.
        scene.Frames (31);
        Assert.Equal ("Tap for right kick", car.tutorialtext.text);
        Assert.True (scene.Click ("TutorialRightKick"));
        scene.Frames (31);
        Assert.True (car.objStoryScript.isDone);
        // Finishing the last step clears istutorialMode, so the next Play starts without the
        // tutorial.
        Assert.Equal (0, PlayerPrefs.GetInt ("istutorialMode"));
        Assert.True (car.fireButton.activeSelf && car.isTireRotate && car.leftDust.activeSelf);
        Assert.False (car.tutorialmode.enabled || car.tutorialtext.enabled);
        scene.Frames (2);
        Assert.True (Z > 0);
    }

    [Fact]
    public void TheShieldIconSpendsAShieldForAWhile ()
    {
        Play ("gunType=1", "totalShield=2");
        Assert.True (scene.Click ("ShieldIcon"));
        Assert.True (scene.anchor.isShield);
        // A second click while the shield is on spends nothing: 2 stored become 1, not 0.
        Assert.True (scene.Click ("ShieldIcon"));
        Assert.Equal (1, PlayerPrefs.GetInt ("totalShield"));
        Assert.Equal ("1", scene.anchor.shieldCount.text);
        // shieldTime is in seconds, and 60 frames make one second at timeScale 1.
        scene.Frames ((int)(scene.anchor.shieldTime * 60));
        Assert.False (scene.anchor.isShield);
    }

    [Fact]
    public void AShieldBlocksDamageFromHitsAndTheRoadEdge ()
    {
        Play ("gunType=1", "totalShield=1");
        Drive ();
        scene.Click ("ShieldIcon");
        var rest = car.myCam.transform.localPosition;
        scene.Hit ("obstacle");
        scene.Hit ("Zombie2");
        scene.Hit ("RightSideClimbed");
        // One frame after the hits the camera is still at rest, so with the shield on there was no
        // shake.
        scene.Frames (1);
        Assert.Equal (rest, car.myCam.transform.localPosition);
        // With the shield on, the edge still shows the spark but health stays at 1.
        scene.Key (KeyCode.RightArrow, 150);
        Assert.True (car.rightSpark.activeSelf);
        Assert.Equal (1, car.myHealth);
    }

    [Fact]
    public void AfterGameOverNothingRepeatsAndTheCarStands ()
    {
        Play ("gunType=1", "lid=1");
        Drive ();
        car.totalKillCount = 4;
        scene.Frames (100);
        for (int i = 0; i < 4; i++)
            scene.Hit ("obstacle");
        // The panel is hidden by hand; a hit after game over does not show it again and does not
        // add coins again (0 + 4 kills, counted once).
        scene.anchor.gameOverPanel.SetActive (false);
        scene.Hit ("obstacle");
        scene.Frames (5);
        Assert.Equal (4, PlayerPrefs.GetInt ("totalCoins"));
        Assert.False (scene.anchor.gameOverPanel.activeSelf);
        var z = Z;
        // After game over speedTimer is 0 and z does not change.
        scene.Frames (30);
        Assert.Equal (0, car.speedTimer);
        Assert.Equal (z, Z);
    }

    [Fact]
    public void ButtonModeDrivesAsFarAsTiltMode ()
    {
        Play ("gunType=1", "controlMode=1");
        Drive ();
        scene.Tilt (0.2f, 150);
        var tiltZ = Z;
        Play ("gunType=1", "controlMode=0");
        Drive ();
        scene.Key (KeyCode.RightArrow, 150);
        // Steering by tilt or by key over the same 150 frames gives the same forward distance.
        Assert.Equal (tiltZ, Z, 4);
    }

    [Fact]
    public void EachGunPlaysItsOwnSoundAndSpendsItsOwnAmmo ()
    {
        Play ("gunType=2", "isSound=1");
        scene.Touch ("Shoot", 1);
        // The count starts at 0 when the key is absent and goes to -1; nothing in this test stops
        // a shot at zero rounds.
        Assert.Equal (-1, PlayerPrefs.GetInt ("gun2Bullet"));
        Assert.Equal ("ShotGun", GameObject.Find ("bullet").tag);
        Assert.Equal (1, Printed ("sound SecondShootGunShot"));

        Play ("gunType=3", "isSound=1");
        // Holding the machine gun for 30 frames fires 4 or 5 rounds, one M4 sound line for each
        // and no other sound line.
        scene.Touch ("Shoot", 30);
        var rounds = -PlayerPrefs.GetInt ("gun3Bullet");
        Assert.InRange (rounds, 4, 5);
        Assert.Equal (rounds, Printed ("sound thirdM4GunShot"));
        Assert.Equal (rounds, Printed ("sound .*"));

        Play ("gunType=4", "isSound=1");
        scene.Touch ("Shoot", 1);
        // One AK47 tap followed by 10 frames fires two rounds and prints two sound lines.
        scene.Frames (10);
        Assert.Equal (-2, PlayerPrefs.GetInt ("gun4Bullet"));
        Assert.Equal (2, Printed ("sound forthAK47GunShot"));
        Assert.Equal (2, Printed ("sound .*"));
    }

    [Fact]
    public void ARolledLayoutNeverRepeatsTheObstacleShown ()
    {
        Play ("gunType=1");
        var manager = car.randObsManagScript3temp1;
        var shown = Shown (manager.transform);
        for (int i = 0; i < 30; i++) {
            // Each of 30 rolls shows an obstacle other than the one shown just before it.
            manager.RandomObsSetup ();
            Assert.NotEqual (shown, Shown (manager.transform));
            shown = Shown (manager.transform);
        }
    }

    [Fact]
    public void OnlyZombie1SpawnsInTheFirst40Units ()
    {
        Play ("gunType=1");
        Drive ();
        // Up to z 39 more than 15 objects spawn, and every one is Zombie1.
        DriveTo (39);
        Assert.True (Spawned (car).Length > 15);
        Assert.All (Spawned (car), n => Assert.Equal ("Zombie1", n));
    }

    [Fact]
    public void TheResumeCountdownShowsSecondsAndRestartsOnLeaving ()
    {
        Play ("gunType=1");
        Engine.Send ("OnApplicationPause");
        scene.Click ("Resume");
        Assert.Equal ("3", scene.anchor.countDownText.text);
        scene.Frames (100);
        // Pausing during the countdown sets it back to 180 and holds it there while paused.
        Engine.Send ("OnApplicationPause");
        Assert.Equal (180, scene.anchor.countDown);
        scene.Frames (10);
        Assert.Equal (180, scene.anchor.countDown);
        scene.Click ("Resume");
        // After 178 frames of the new countdown the text shows "1" and isPause is still 1; one
        // frame later isPause is cleared.
        scene.Frames (178);
        Assert.Equal ("1", scene.anchor.countDownText.text);
        Assert.Equal (1, PlayerPrefs.GetInt ("isPause"));
        scene.Frames (1);
        Assert.Equal (0, PlayerPrefs.GetInt ("isPause"));
    }

    [Fact]
    public void TheControlModeIsReadAgainEachFrame ()
    {
        Play ("gunType=1", "controlMode=0");
        PlayerPrefs.SetInt ("controlMode", 1);
        scene.Frames (1);
        Assert.Equal (CarControleScript.controlMode.tild, car.myControlMode);
        Assert.False (car.rightButton.activeSelf);
        PlayerPrefs.SetInt ("controlMode", 0);
        scene.Frames (1);
        // After a frame at 0, a stored 2 leaves button mode in place and the right button shown.
        PlayerPrefs.SetInt ("controlMode", 2);
        scene.Frames (1);
        Assert.Equal (CarControleScript.controlMode.button, car.myControlMode);
        Assert.True (car.rightButton.activeSelf);
    }
}
