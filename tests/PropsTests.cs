// The controller status, towers and catapults, the scenery and movers, the object pool, the path
// recorder and the camera keys. The Props placeholders run from the start; a test moves one where its code acts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropsTests : GameTest
{
    // Level 2 started from the level select (every level unlocked by the cheat), the room skipped, a second of flight.
    void Fly()
    {
        // The cheat unlocks button 1. Return opens level select, the tap after 30 frames skips the
        // room, and a second of flight follows.
        Run("call Menus CheatFullGame", "key Return", "frames 2", "call Menus SelectLevel Menus/LevelSelect/1", "frames 30", "tap", "seconds 1");
        Assert.StartsWith("state=InGame", Status());
    }

    /// <summary>
    /// The test placeholders all sit under the Props object.
    /// </summary>
    static Transform Prop(string path) { return GameObject.Find("Props/" + path).transform; }

    [Fact]
    public void ControllerNotConnectedShowsItsMessageAndFreezesTimeUntilConnected()
    {
        GVRControllerStatus status = Find<GVRControllerStatus>("ControllerStatus");
        Run("frames 2");
        // While the controller is connected, neither the status text nor the frame-rate text
        // shows.
        Assert.False(status.statusText.enabled);
        Assert.False(status.fps.enabled);
        var messages = new Dictionary<GvrConnectionState, string>
        {
            { GvrConnectionState.Disconnected, "Waiting for controller..." }, { GvrConnectionState.Scanning, "Scanning for controller..." },
            { GvrConnectionState.Connecting, "Connecting to controller..." }, { GvrConnectionState.Error, "ERROR: no service" }
        };
        // For each state other than Connected, the status text shows that state's message, with
        // the Error message carrying the detail given in the command. Time scale drops to 0, so
        // five frames move game time by less than 0.02 seconds.
        foreach (var m in messages)
        {
            Run("controller " + m.Key + " no service");
            float time = Time.time;
            Run("frames 5");
            Assert.True(status.statusText.enabled);
            Assert.Equal(m.Value, status.statusText.text);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Time.time - time < 0.02f);
        }
        // Connecting hides the message and restores a time scale of 1. Escape then requests a
        // quit.
        Run("controller Connected", "frames 2");
        Assert.False(status.statusText.enabled);
        Assert.Equal(1f, Time.timeScale);
        Run("key Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void FpsTextsShowTheFrameRateWhenAskedFor()
    {
        GVRControllerStatus status = Find<GVRControllerStatus>("ControllerStatus");
        // With showFps set, after a second the number text reads 60, and the GUIText shows "FPS"
        // over "60.00".
        status.showFps = true;
        Run("seconds 1");
        Assert.True(status.fps.enabled);
        Assert.Equal(60f, float.Parse(status.fps.text, System.Globalization.CultureInfo.InvariantCulture), 2);
        Assert.Equal("FPS\n60.00", Find<GUIText>("ControllerStatus/FramesPerSecond").text);
    }

    // Level 19 (the third patch, with the tower and the catapult beside its splines) started, the room skipped, in god
    // mode so that no bird ends the flight.
    void FlyThirdPatch()
    {
        Run("call Menus CheatFullGame", "key Return", "frames 2", "call Menus SelectLevel Menus/LevelSelect/18", "frames 30", "tap");
        // The room may take more than the frames already run, so the status is polled for up to 60
        // more frames until play starts.
        for (int i = 0; i < 60 && !Status().StartsWith("state=InGame"); i++) Run("frames 1");
        Assert.StartsWith("state=InGame menu=Game level=19", Status());
        Powerups_Controller.godMode = true;
        Run("frames 1");
    }

    [Fact]
    public void TowerFiresBurstsOfThreeHomingArrowsAtAnOncomingPlayerThatBlowUpPastHim()
    {
        FlyThirdPatch();
        // Fired arrows appear as children of ArrowsGroup. Step runs one frame and records each
        // arrow it has not seen before, with its time since start.
        Transform player = LevelController.playerTransform, tower = GameObject.Find("Patch_3(Clone)/Tower").transform, arrows = tower.Find("ArrowsGroup");
        var fired = new List<(Transform arrow, float time)>();
        float start = Time.time;
        void Step()
        {
            Run("frames 1");
            foreach (Transform a in arrows) if (!fired.Exists(f => f.arrow == a)) fired.Add((a, Time.time - start));
        }
        // The loop runs until four arrows are seen or 600 frames pass. While only the first arrow
        // exists, in the first half second, its velocity must point at the player to within 3
        // degrees.
        for (int i = 0; i < 600 && fired.Count < 4; i++)
        {
            Step();
            if (fired.Count == 1 && Time.time - start < 0.5f)
                Assert.True(Vector3.Angle(fired[0].arrow.GetComponent<Rigidbody>().velocity, player.position - fired[0].arrow.position) < 3f);
        }
        // Three arrows leave within 0.75 seconds, and the fourth comes only after 2.5 seconds, the
        // pause between bursts.
        Assert.True(fired[2].time < 0.75f);
        Assert.True(fired[3].time > 2.5f);
        Transform first = fired[0].arrow;
        // The first arrow counts as gone once Unity treats it as null. By then its explosion
        // exists, and the flight is not over.
        for (int i = 0; i < 600 && first != null; i++) Step();
        Assert.NotNull(GameObject.Find("ArrowExplosion(Clone)"));
        Assert.EndsWith("over=False", Status());

        // Behind the player it holds fire.
        tower.position = player.position + new Vector3(40f, -40f, -150f);
        // With the tower 150 units behind the player, 240 frames add no arrow.
        int count = fired.Count;
        for (int i = 0; i < 240; i++) Step();
        Assert.Equal(count, fired.Count);
    }

    [Fact]
    public void CatapultLobsAHomingStoneAtAnOncomingPlayerThatBlowsUpPastHim()
    {
        FlyThirdPatch();
        // No active Props/Catapult exists in this flight, so the catapult in the third patch is
        // used.
        Assert.Null(GameObject.Find("Props/Catapult"));
        Transform player = LevelController.playerTransform, catapult = GameObject.Find("Patch_3(Clone)/Catapult_new").transform;
        Transform cup = catapult.Find("Catapult_Anim/root/rotatejoint/Chamcha");
        // The loaded stone is the cup's first child. The loop waits until the stone leaves the
        // cup, when the animator is in "fire", the stone has no parent and the HUD shows the
        // catapult arrow.
        Transform stone = cup.GetChild(0);
        for (int i = 0; i < 600 && stone.parent == cup; i++) Run("frames 1");
        Assert.True(catapult.Find("Catapult_Anim").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fire"));
        Assert.Null(stone.parent);
        Assert.NotNull(GameObject.Find("NonUIHUDGroup/ExtraHUDItems/Catapult_Arrow_Group"));
        // Thirty frames later the stone homes on the player to within 3 degrees, and the cup
        // already holds a new stone.
        Run("frames 30");
        Assert.True(Vector3.Angle(stone.GetComponent<Rigidbody>().velocity, player.position - stone.position) < 3f);
        Assert.NotEqual(stone, cup.GetChild(0));
        // Once the stone is gone, its explosion exists, the HUD arrow is removed, and the flight
        // is not over.
        for (int i = 0; i < 600 && stone != null; i++) Run("frames 1");
        Assert.NotNull(GameObject.Find("StoneExplosion(Clone)"));
        Assert.Null(GameObject.Find("NonUIHUDGroup/ExtraHUDItems/Catapult_Arrow_Group"));
        Assert.EndsWith("over=False", Status());

        // Behind the player it keeps its next stone.
        catapult.position = player.position + new Vector3(-60f, -40f, -150f);
        // With the catapult 150 units behind the player, the reloaded stone stays in the cup for
        // five seconds.
        stone = cup.GetChild(0);
        Run("seconds 5");
        Assert.Equal(cup, stone.parent);
    }

    [Fact]
    public void SceneryAndMoversChangeWhatTheirCodeSaysFrameByFrame()
    {
        // The RandomPlay particles are stopped here, so the end of the test can see that they
        // start playing again on their own.
        Prop("RandomPlay/Particles").GetComponent<ParticleSystem>().Stop();
        Run("seconds 1");
        Transform player = LevelController.playerTransform, camera = LevelController.cameraTransform;
        float t = Time.time;
        Transform zeppelin = Prop("Zeppelin/Visual_Group");
        Vector3 zeppelinAt = zeppelin.position;
        Quaternion rotorAt = zeppelin.Find("Zeppelin/Rotor").localRotation, shark = Prop("SharkJumping/MoveGroup").localRotation;
        // The zeppelin circles 20 units out from the vertical axis at a height of -5, and the
        // markers of its path are hidden.
        Assert.Equal(20f, new Vector2(zeppelinAt.x, zeppelinAt.z).magnitude, 0);
        Assert.Equal(-5f, zeppelinAt.y, 1);
        Assert.False(Prop("Zeppelin/Path/p1").GetComponent<Renderer>().enabled);
        Assert.InRange(Prop("Windmill").eulerAngles.y, 20f, 40f);
        Assert.Equal(300f, Prop("CircularSaw").eulerAngles.z, 1);
        // The chandelier's Euler angles are x = sin 4t, y = 1.5 sin 3t and z = sin 3.5(t + 0.5),
        // all times 0.4, at the current time t.
        Vector3 sway = new Vector3(Mathf.Sin(t * 4), Mathf.Sin(t * 3) * 1.5f, Mathf.Sin((t + 0.5f) * 3.5f)) * 0.4f;
        Assert.True(Quaternion.Angle(Quaternion.Euler(sway), Prop("ChandelierMovement").localRotation) < 0.01f);
        // The shark is pitched 20 degrees now and about -100 degrees a second later.
        Assert.True(Quaternion.Angle(Quaternion.Euler(20f, 0f, 0f), shark) < 0.01f);
        Transform arrow = Prop("DestinationArrow");
        // The destination arrow sits 13 above and 6 along z from Platform_End. Its visual scales
        // with its distance to the player over 100, so 250 units give a scale of 2.5.
        Assert.Equal(GameObject.Find("Platform_End").transform.position + new Vector3(0f, 13f, 6f), arrow.position);
        Assert.Equal((player.position - arrow.position).magnitude / 100f, arrow.Find("Arrow_Visual_Group").localScale.x, 3);
        Assert.True(Prop("BridgeFalling/mesh").GetComponent<Animator>().GetBool("startfalling"));
        // The billboard faces away from the camera, measured in the horizontal plane only.
        Vector3 away = Prop("Billboard").position - camera.position;
        Assert.True(Vector3.Angle(new Vector3(away.x, 0f, away.z), Prop("Billboard").forward) < 0.1f);
        Assert.Equal(0.3f, Prop("ScaleWithPerspective").localScale.x, 3);
        // The reflection camera follows 4 units below the player.
        Assert.Equal(player.position + Vector3.down * 4f, Prop("RiverReflection/CameraReflection").position);
        Assert.Equal(10f, Prop("WindTunnel/pt2").GetComponent<ParticleSystem>().startSpeed);
        Assert.Equal(0.4f, Prop("WindTunnel/pt2").GetComponent<ParticleSystem>().startSize, 3);
        Assert.True(Quaternion.Angle(Quaternion.identity, Prop("WindTunnel/fan").localRotation) > 1f);
        Assert.Equal(3f, Prop("CrossSection").position.x, 0);
        Transform mover = Prop("ElementMove");
        Vector3 moverAt = mover.position;
        // ElementMove keeps 3 units from its pivot while it moves.
        Assert.Equal(3f, Vector3.Distance(moverAt, Prop("ElementMovePivot").position), 2);
        Transform laser = Prop("MyReticle/Laser");
        // The laser is placed forward of the reticle by half its z scale of 100.
        Assert.Equal(100f, laser.localScale.z);
        Assert.Equal(Prop("MyReticle").position + Vector3.forward * 50f, laser.position);

        Run("seconds 1");
        Assert.NotEqual(zeppelinAt, zeppelin.position);
        Assert.NotEqual(rotorAt, zeppelin.Find("Zeppelin/Rotor").localRotation);
        Assert.True(Quaternion.Angle(Quaternion.Euler(-100f, 0f, 0f), Prop("SharkJumping/MoveGroup").localRotation) < 5f);
        Assert.Equal(3f, Vector3.Distance(mover.position, Prop("ElementMovePivot").position), 2);
        Assert.True(Vector3.Distance(moverAt, mover.position) > 1f);
        // One second on, the stopped particles are still off; by twelve seconds they are playing
        // again.
        Assert.False(Prop("RandomPlay/Particles").GetComponent<ParticleSystem>().isPlaying);
        Run("seconds 11");
        Assert.True(Prop("RandomPlay/Particles").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void DayNightSettingsTintAPatchAndTheRoomLightFlashes()
    {
        Run("frames 2");
        DayNightCycle cycle = Find<DayNightCycle>("DayNightCycle");
        // Patch 1 uses objects named with a 2, so its clouds and section are Clouds_2 and
        // Section_2. Applying setting 2 sets their materials, the fog and the player's tint, and
        // applying patch 0 setting 0 turns the fog off.
        DayNightCycle.TimeSettings evening = cycle.patches[1].timeSettings[2];
        cycle.ApplyTimeSettings(1, 2);
        Assert.Same(evening.cloud, Find<MeshRenderer>("Environment/Clouds_2").sharedMaterial);
        Material section = Find<MeshRenderer>("Environment/Section_2/Mesh").sharedMaterial;
        Assert.Equal(evening.tint, section.GetColor("_Color"));
        Assert.Equal(evening.intensity, section.GetFloat("_intensity"));
        Assert.True(RenderSettings.fog);
        Assert.Equal(evening.fogSettings.color, RenderSettings.fogColor);
        Assert.Equal(evening.fogSettings.end, RenderSettings.fogEndDistance);
        Assert.Equal(evening.playerTint, LevelController.selectedCharacter.renderers[0].sharedMaterial.GetColor("_Color"));
        cycle.ApplyTimeSettings(0, 0);
        Assert.False(RenderSettings.fog);

        roomLightFlash flash = Find<roomLightFlash>("RoomGroup/Room");
        // The walls start gray. A flash lerps them toward white by the curve at the elapsed time,
        // and they are gray again five seconds later.
        Material walls = flash.materialsToFlash[0];
        Assert.Equal(Color.gray, walls.color);
        Run("call RoomGroup/Room flash", "seconds 0.5");
        Assert.Equal(Color.Lerp(Color.gray, Color.white, flash.flashAnimationCurve.Evaluate(0.5f)).r, walls.color.r, 1);
        Assert.NotEqual(Color.gray, walls.color);
        Run("seconds 5");
        Assert.Equal(Color.gray, walls.color);

        // Turned off and on in the middle of a flash, the room flashes again.
        Run("call RoomGroup/Room flash", "seconds 0.5");
        // Switching the room off and on mid-flash restores gray at once, and a new flash still
        // changes the colour.
        flash.gameObject.SetActive(false);
        flash.gameObject.SetActive(true);
        Assert.Equal(Color.gray, walls.color);
        Run("call RoomGroup/Room flash", "seconds 0.5");
        Assert.NotEqual(Color.gray, walls.color);
    }

    [Fact]
    public void CrossSectionSpinsAboutItsOwnForwardKeepingItsChildrenAndAZeroDurationOrbitDoesNotHang()
    {
        Run("frames 2");
        CrossSection cross = Find<CrossSection>("Props/CrossSection");
        // Coroutines are stopped so that only the Activate below moves the cross. It is turned to
        // 90 degrees of yaw, and its child to 30 degrees of pitch.
        cross.StopAllCoroutines();
        cross.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Transform element = cross.transform.GetChild(0);
        element.rotation = Quaternion.Euler(30f, 0f, 0f);
        Quaternion elementAt = element.rotation;
        Vector3 forward = cross.transform.forward;
        cross.pingPong = false;
        cross.rotate = true;
        // After half a second it has turned more than 45 degrees while its forward stays put, so
        // it spins about its forward axis. The child's world rotation stays within 0.1 degrees of
        // where it was.
        cross.Activate();
        Run("seconds 0.5");
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), cross.transform.rotation) > 45f);
        Assert.True(Vector3.Angle(forward, cross.transform.forward) < 0.1f);
        Assert.True(Quaternion.Angle(elementAt, element.rotation) < 0.1f);

        // The orbit runs with a zero duration on a separate task with a ten-second limit, so a
        // hang fails the test instead of blocking the run.
        Find<ElementMove>("Props/ElementMove").lerpDuration = 0f;
        Assert.True(System.Threading.Tasks.Task.Run(() => Run("call Props/ElementMove Stop", "call Props/ElementMove InvokeRotateAroundPivot", "frames 2")).Wait(10000));
    }

    [Fact]
    public void BarrelGrowsAndFacesTheCameraLaserOpensNearThePlayerAndTheOldTutorialRuns()
    {
        Run("frames 10");
        Transform player = LevelController.playerTransform, barrel = Prop("Barrel");
        // The barrel's effect starts between 0.1 and 0.5 in scale and reaches 1 after half a
        // second, facing the camera.
        Assert.InRange(barrel.Find("vfx").localScale.x, 0.1f, 0.5f);
        Run("seconds 0.5");
        Assert.Equal(1f, barrel.Find("vfx").localScale.x, 1);
        Assert.True(Vector3.Angle(Camera.main.transform.position - barrel.position, barrel.forward) < 0.1f);

        LaserElement laser = Find<LaserElement>("Props/Laser");
        Assert.False(laser.beam.gameObject.activeSelf);
        // The beam stays off until the laser is set 20 units ahead of the player. Then the beam
        // and bolts show, its start sits maxDistanceFromCenter plus 1 up, and its texture offset
        // scrolls negative.
        laser.transform.position = player.position + Vector3.forward * 20f;
        Run("seconds 1");
        Assert.True(laser.beam.gameObject.activeSelf && laser.offshootbolts.activeSelf);
        Assert.Equal(LevelController.maxDistanceFromCenter + 1f, laser.start.localPosition.y, 0);
        Assert.Equal(laser.end.position, laser.beam.GetPosition(1));
        Assert.True(laser.beam.sharedMaterial.mainTextureOffset.x < 0f);

        // The tutorial object starts inactive, and GameObject.Find skips inactive objects, so it
        // is reached through its parent's transform.
        GameObject.Find("Props").transform.Find("Tut1_Script").gameObject.SetActive(true);
        Transform thumb = Prop("Tut1_Script/ThumbsTappingGroup/ThumbsTapping");
        Run("frames 2");
        // On its first frames the tutorial moves Platform_End and the thumb far off and sets
        // status 10. Key H raises the status to 20 and brings the thumb back, released; after 1.1
        // seconds it shows pressed.
        Assert.Equal(new Vector3(2000f, 2000f, 2000f), GameObject.Find("Platform_End").transform.position);
        Assert.Equal(new Vector3(1000f, 1000f, 1000f), thumb.localPosition);
        Assert.Equal(10, Tut1_Script.tutStatus);
        Run("key H", "frames 1");
        Assert.Equal(20, Tut1_Script.tutStatus);
        Assert.Equal(Vector3.zero, thumb.localPosition);
        Renderer pressed = thumb.Find("thumbPressed").GetComponent<Renderer>(), released = thumb.Find("thumbReleased").GetComponent<Renderer>();
        Assert.True(released.enabled && !pressed.enabled);
        Run("seconds 1.1");
        Assert.True(pressed.enabled && !released.enabled);
    }

    [Fact]
    public void ObjectPoolSpawnsOneObjectAFrameFromEachPoolUntilEachHoldsItsNumber()
    {
        Transform pool = Prop("ObjectHandler");
        int Spawned(string name) => pool.Cast<Transform>().Count(t => t.name == name + "(Clone)" && t.gameObject.activeSelf);
        Run("frames 1");
        // ObjectHandler holds 200 children from the first frame. Each frame activates one Square
        // and one Sphere until each has 20, and the child count stays 200, so spawning reuses
        // pooled children.
        Assert.Equal(200, pool.childCount);
        Assert.Equal(1, Spawned("Square"));
        Assert.Equal(1, Spawned("Sphere"));
        Run("frames 9");
        Assert.Equal(10, Spawned("Square"));
        Assert.Equal(10, Spawned("Sphere"));
        Run("frames 30");
        Assert.Equal(20, Spawned("Square"));
        Assert.Equal(20, Spawned("Sphere"));
        Assert.Equal(200, pool.childCount);
    }

    [Fact]
    public void PathRecordsAPointEveryFourUnitsFlownAndCameraKeysTurnStopAndMoveBack()
    {
        Fly();
        // In four seconds, 9 to 10 new points each 4 to 4.3 units apart cover 36 to 43 units. The
        // newest point lies within 4 units of the player.
        List<Vector3> path = Find<CurrentPath>("StaticGOs/Player").currentPath;
        int before = path.Count;
        Run("seconds 4");
        Assert.InRange(path.Count - before, 9, 10);
        for (int i = before; i < path.Count; i++) Assert.InRange(Vector3.Distance(path[i - 1], path[i]), 4f, 4.3f);
        Assert.True(Vector3.Distance(path[path.Count - 1], LevelController.playerTransform.position) <= 4f);

        Transform cam = Prop("CustomCamMovement");
        // Y turns the camera to a yaw of 10, and X stops any further turn. Over two seconds, B
        // raises its z by 2.9 to 3 and leaves x unchanged.
        Run("key Y", "seconds 1");
        Assert.Equal(10f, cam.eulerAngles.y, 0);
        Run("key X");
        float yaw = cam.eulerAngles.y;
        Run("seconds 1");
        Assert.Equal(yaw, cam.eulerAngles.y);
        Vector3 at = cam.position;
        Run("key B", "seconds 2");
        Assert.InRange(cam.position.z - at.z, 2.9f, 3f);
        Assert.Equal(at.x, cam.position.x);
    }
}
