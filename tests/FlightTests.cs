// The room scene into the game, flight, the elements along the track, stars, powerups and the witch.
using System.Collections.Generic;
using System.Linq;
using SplineHelperFunctions;
using UnityEngine;
using Xunit;
using El = ElementsGenerator.ElementType;

/// <summary>
/// Each test enters a level, drives it with Run commands and checks static game state and the
/// encrypted PlayerPrefs; as the asserts show, Alpha1 takes magnetism, Alpha2 the destroyer with
/// god mode, and Alpha3 god mode.
/// </summary>
public class FlightTests : GameTest
{
    /// <summary>
    /// The steering limit: a full look right puts Offset.x at W.
    /// </summary>
    static float W { get { return LevelController.maxDistanceFromCenter; } }
    static ElementsGenerator Elements { get { return Object.FindObjectOfType<ElementsGenerator>(); } }
    /// <summary>
    /// The player's offset from the track centre, with x sideways, as the steering asserts read it.
    /// </summary>
    static Vector3 Offset { get { return GameObject.Find("currentSP/child").transform.localPosition; } }

    // Level index `level` from level select (the full-game cheat unlocks it), the room skipped with a tap;
    // allowed, when given, replaces the level's element types.
    void Fly(int level, El[] allowed = null)
    {
        Run("key Return", "call Menus CheatFullGame", "call Menus SelectLevel Menus/LevelSelect/" + level, "frames 2", "tap", "seconds 1");
        // Each allowed type gets difficulty 0.5; an empty array leaves no type to place.
        if (allowed != null) Elements.SetElementProperties(allowed, allowed.Select(a => 0.5f).ToArray());
    }

    // A copy of prefab on the spline `ahead` units before the player, `side` units right of the centre.
    static GameObject Place(GameObject prefab, float ahead, float side = 0f)
    {
        // splineLerp is a fraction of the patch, so the distance is divided by the patch length:
        // at 0.2 on a 500-unit patch, 30 ahead gives t = 0.26. A t past 1 is not wrapped onto the
        // next patch.
        float t = LevelController.playerController.splineLerp + ahead / PlayerController.pathLength;
        Quaternion rot = SplineHelper.GetRotationAtPoint(PlayerController.splinePoints, t);
        // The spline's rotation turns the sideways shift across the track.
        return Object.Instantiate(prefab, SplineHelper.Interp(PlayerController.splinePoints, t) + rot * Vector3.right * side, rot);
    }

    /// <summary>
    /// Entries hold '|'-separated fields; Stats field 2 reads 1 after the first level started and 2
    /// after the second.
    /// </summary>
    static string Saved(string key, int field) { return GameController.Decrypt(PlayerPrefs.GetString(key)).Split('|')[field]; }

    [Fact]
    public void RoomSceneRunsIntoTheGameAndATapSkipsIt()
    {
        // A tap before level select doesn't skip the room: five seconds in, the state is still
        // Menu; by nine seconds the game runs, with level index 0 shown as level=1.
        Run("key Return", "tap", "call Menus SelectLevel Menus/LevelSelect/0", "seconds 5");
        Assert.StartsWith("state=Menu menu=None", Status());
        Run("seconds 4");
        Assert.StartsWith("state=InGame menu=Game level=1", Status());
        Assert.Contains(Find<Sound_Manager_Script>("SoundManager").GetComponents<AudioSource>(), s => s.clip.name == "gameplayMusic" && s.isPlaying);
        Assert.Equal("1", Saved("Stats", 2));
        Assert.NotNull(GameObject.Find("Patch_1(Clone)"));
        Assert.NotNull(GameObject.Find("PathSplineCurrent"));
        Assert.Null(GameObject.Find("RoomGroup"));

        // After Start(), a tap after level select skips the room, and the count reaching 2 shows
        // that the first game's Stats were kept.
        Start();
        Run("key Return", "call Menus SelectLevel Menus/LevelSelect/0", "seconds 1", "tap", "seconds 1");
        Assert.StartsWith("state=InGame", Status());
        Assert.Equal("2", Saved("Stats", 2));
    }

    [Fact]
    public void ControllerSteersAcrossTheTrackWhileThePlayerFliesIntoTheNextPatch()
    {
        Fly(6, new El[0]);
        // A camera yaw 150 degrees off the track's turns back to it.
        CameraFollow follow = Object.FindObjectOfType<CameraFollow>();
        SceneKit.Set(follow, "yAngle", MyMath.NormalizedAngle(follow.followTarget.localEulerAngles.y) + 150f);
        Run("seconds 2");
        Assert.InRange(MyMath.NormalizedAngle(follow.transform.eulerAngles.y - follow.followTarget.localEulerAngles.y), -5f, 5f);
        Run("look 90 0", "seconds 3");
        Assert.Equal(W, Offset.x, 2);
        Run("look -15 15", "seconds 3");
        // A small look gives a partial offset, not the edge: x near -0.375 W and y near -0.388 W,
        // to one decimal.
        Assert.Equal(-0.375f * W, Offset.x, 1);
        Assert.Equal(-0.388f * W, Offset.y, 1);
        Assert.Equal("LEVEL 7", Find<UILabel>("Menus/HUD/LevelNumber").text);
        // The bar is distance over 1050, so 525 units travelled fills it half.
        Assert.Equal(LevelController.distanceTravelled / 1050f, Find<UI2DSprite>("Menus/HUD/Progress/Fill").fillAmount, 1);
        Assert.Equal((int)LevelController.distanceTravelled, LevelController.totalScore);

        // The speed is raised so the patch is passed within 20 seconds; length is kept from before
        // the patch changes.
        LevelController.playerController.splineSpeed = 40f;
        GameObject spline = GameObject.Find("PathSplineCurrent");
        float length = PlayerController.pathLength;
        Run("seconds 20");
        // The old spline tests false once destroyed, and a new one takes its name.
        Assert.False(spline);
        Assert.NotNull(GameObject.Find("PathSplineCurrent"));
        Assert.Equal((int)length, LevelController.previousPatchesTotalDistance);
        Assert.True(LevelController.distanceTravelled > length);
        // Each star adds 10 on top of the distance: 812 units and 3 stars score 842.
        Assert.Equal(LevelController.distanceTravelled, LevelController.totalScore - 10 * LevelController.starsCollected, 0);
    }

    [Fact]
    public void TheLevelsElementsArePlacedAheadOnTheSplineAndGoAfter5Seconds()
    {
        Fly(2, new[] { El.Laser });
        // God mode comes first, so a beam hit can't end the run.
        Run("key Alpha3", "look 30 0");
        Transform elements = GameObject.Find("CurrentElements").transform;
        while (elements.childCount == 0) Run("frames 1");
        Transform laser = elements.GetChild(0);
        Assert.NotNull(laser.GetComponent<LaserElement>());
        Assert.True(Vector3.Dot(laser.position - LevelController.playerTransform.position, GameObject.Find("currentSP").transform.forward) > 5f);
        Run("seconds 4.8");
        Assert.True(laser);
        // Present at 4.8 seconds and gone by 5.2, so elements last about 5 seconds.
        Run("seconds 0.4");
        Assert.False(laser);
        Assert.False(LevelController.gameOver);

        // At difficulty 0.5 a barrier is single, dual or triple: never more than three beams.
        Run("key Alpha3");
        int most = 0;
        // Runs up to 480 frames, stopping once a triple barrier is seen.
        for (int i = 0; i < 480 && most < 3; i++)
        {
            Run("frames 1");
            foreach (Transform barrier in elements) most = Mathf.Max(most, barrier.GetComponentsInChildren<LaserElement>().Length);
        }
        Assert.Equal(3, most);
        Run("seconds 1");
        foreach (Transform barrier in elements) Assert.InRange(barrier.GetComponentsInChildren<LaserElement>().Length, 1, 3);
    }

    [Fact]
    public void TypesArePickedByWeightAmongTheAllowedOnesNeverTwiceRunningAndNoneWhenNoneIsAllowed()
    {
        Fly(1, new[] { El.Stars, El.Balloons, El.MovingBalloons });
        Run("seconds 2", "back");
        ElementsGenerator eg = Elements;
        var picks = new List<El>();
        for (int i = 0; i < 300; i++)
        {
            // Resetting the status before each frame forces a new pick, so 300 frames give 300
            // picks.
            ElementsGenerator.currentPatternStatus = 0;
            Run("frames 1");
            picks.Add(eg.currentElementType);
        }
        Assert.All(picks, p => Assert.Contains(p, new[] { El.Stars, El.Balloons, El.MovingBalloons }));
        // Pairs each pick with the one before it: Stars, Balloons, Stars passes; Stars, Stars
        // fails.
        Assert.All(picks.Skip(1).Zip(picks), p => Assert.NotEqual(p.First, p.Second));
        int stars = picks.Count(p => p == El.Stars), balloons = picks.Count(p => p == El.Balloons);
        // Of 300 picks, 140 Stars, 100 Balloons and 60 MovingBalloons would pass; 100 of each
        // would not.
        Assert.True(stars > balloons && balloons > picks.Count - stars - balloons);

        // With nothing allowed, a forced pick keeps the last type and adds no Pattern.
        eg.SetElementProperties(new El[0], new float[0]);
        int patterns = Object.FindObjectsOfType<Pattern>().Length;
        ElementsGenerator.currentPatternStatus = 0;
        Run("frames 1");
        Assert.Equal(picks.Last(), eg.currentElementType);
        Assert.Equal(patterns, Object.FindObjectsOfType<Pattern>().Length);
    }

    [Fact]
    public void StarsFlownIntoAreCollectedAndMagnetismReachesFarther()
    {
        Fly(2, new El[0]);
        GameObject star = Elements.tutorialGenerator.go;
        Place(star, 30f);
        Run("seconds 4");
        Assert.Equal(1, LevelController.starsCollected);
        // The star adds 10 on top of the whole units travelled.
        Assert.Equal(10 + (int)LevelController.distanceTravelled, LevelController.totalScore);

        Run("look -90 0", "seconds 2");
        // 16 units from the player at the left edge: past a star's reach of about 11.
        GameObject missed = Place(star, 30f, 3f * W);
        Run("seconds 4");
        Assert.Equal(1, LevelController.starsCollected);
        // Removed so that magnetism's wider reach can't collect it later and spoil the count.
        Object.DestroyImmediate(missed);

        Run("key Alpha1");
        Place(star, 30f, 3f * W);
        Run("seconds 1");
        Assert.Equal(2, LevelController.starsCollected);
    }

    [Fact]
    public void PowerupKeysTakeEffectBlinkNearTheEndExpireAndAreCountedAndSaved()
    {
        Fly(2, new El[0]);
        Run("key Alpha1");
        Assert.Equal(15f, Powerups_Controller.magnetismFactor);
        GameObject vfx = Powerups_Controller.currentPowerupVFX.gameObject;
        // At 17.5 seconds magnetism still holds while its VFX blinks, both shown and hidden over
        // 30 frames; by 19.7 seconds it has expired.
        Run("seconds 17.5");
        var shown = new HashSet<bool>();
        for (int i = 0; i < 30; i++) { Run("frames 1"); shown.Add(vfx.activeSelf); }
        Assert.Equal(2, shown.Count);
        Assert.Equal(15f, Powerups_Controller.magnetismFactor);
        Run("seconds 2.2");
        Assert.Equal(1f, Powerups_Controller.magnetismFactor);
        Assert.False(vfx);

        // Another pickup ends magnetism: its factor, loop sound and VFX go.
        Run("key Alpha1", "seconds 1");
        vfx = Powerups_Controller.currentPowerupVFX.gameObject;
        Run("key Alpha2");
        Assert.True(Powerups_Controller.destroyerEnabled && Powerups_Controller.godMode);
        Assert.Equal(1f, Powerups_Controller.magnetismFactor);
        Assert.False(Sound_Manager_Script.instance.GetComponents<AudioSource>()[(int)soundsList.magnetic_loop].isPlaying);
        Assert.False(vfx);
        Run("key Alpha3");
        Assert.Equal(PowerupType.godmode, Powerups_Controller.currentPUCollected);
        Assert.False(Powerups_Controller.destroyerEnabled);
        // One count per power-up type; magnetism, taken twice, is the only 2.
        Assert.Equal("1|2|1", GameController.Decrypt(PlayerPrefs.GetString("PUCollected")));
    }

    [Fact]
    public void PickupsFlownIntoTakeEffectAndTheirExpiryUndoesIt()
    {
        Fly(2, new El[0]);
        GameObject[] pickups = Elements.powerupGenerator.powerups;
        Place(pickups[2], 10f);
        Run("seconds 1.5");
        Assert.True(Powerups_Controller.godMode);
        // Shortening powerupTime to 0.5 makes the running power-up expire within the next second.
        Powerups_Controller.powerupTime = 0.5f;
        Run("seconds 1");
        Assert.False(Powerups_Controller.godMode);

        Place(pickups[3], 10f);
        Run("seconds 3");
        Assert.Equal(0.25f, Time.timeScale, 3);
        // A second time slow while the first runs keeps the same slowing, and one expiry undoes it.
        Place(pickups[3], 5f);
        Run("seconds 4");
        Assert.Equal(0.25f, Time.timeScale, 3);
        Powerups_Controller.powerupTime = 0.5f;
        Run("seconds 5");
        // One shortened expiry brings the scale back to 1, not to 0.25 from the second pickup.
        Assert.Equal(1f, Time.timeScale, 3);
    }

    [Fact]
    public void GodModeIgnoresAHitAndTheDestroyerSmashesOneObstacle()
    {
        Fly(2, new El[0]);
        Run("key Alpha3", "look 30 0", "seconds 2");
        // Turned 90 degrees about its own z axis; the hit is recorded in diedBy while deathStatus
        // stays 0.
        Place(Elements.generators[0].go, 20f).transform.Rotate(0f, 0f, 90f);
        Run("seconds 3");
        Assert.Equal("Laser", LevelController.playerController.diedBy);
        Assert.Equal(0, PlayerController.deathStatus);

        Run("key Alpha2", "look 0 0", "seconds 2");
        // A barrel pattern from generator 4 is placed 10 units ahead while the destroyer is
        // active: it is smashed, and the destroyer is used up.
        GameObject barrel = Place(Elements.generators[4].patterns[0].GetComponent<Pattern>().go, 10f);
        Run("seconds 1.5");
        Assert.False(barrel);
        Assert.False(Powerups_Controller.destroyerEnabled);
        Assert.False(LevelController.gameOver);
    }

    /// <summary>
    /// Matches by name prefix, so Spells("Spell") leaves out the RingSpell objects.
    /// </summary>
    static TimeWarper[] Spells(string name) { return Object.FindObjectsOfType<TimeWarper>().Where(t => t.name.StartsWith(name)).ToArray(); }

    [Fact]
    public void WitchFliesAheadCastsRingSpellsThatHomeOnThePlayerAndOpensThePortal()
    {
        Fly(5, new[] { El.TimeWarper });
        Run("key Alpha3", "look 30 0");
        Transform witch = LevelController.witchTransform, player = LevelController.playerTransform;
        Assert.Equal(0f, Vector3.Distance(witch.position, SplineHelper.Interp(PlayerController.splinePoints, PlayerController.witchSplineLerp)), 2);
        // The witch rides the spline at witchSplineLerp, 12 to 13 units ahead of the player.
        Assert.InRange(Vector3.Dot(witch.position - player.position, witch.forward), 12f, 13f);
        while (Spells("RingSpell").Length == 0) Run("frames 1");
        // Six frames after the first ring spell appears, one to four are out, each aimed within 10
        // degrees of the player.
        Run("frames 6");
        Assert.InRange(Spells("RingSpell").Length, 1, 4);
        Assert.All(Spells("RingSpell"), s => Assert.True(Vector3.Angle(s.transform.forward, player.position - s.transform.position) < 10f));

        // With no more elements and a higher speed, the ending portal appears at 0.8 to 1 of the
        // first patch, and no earlier patch is counted.
        Elements.SetElementProperties(new El[0], new float[0]);
        LevelController.playerController.splineSpeed = 30f;
        Run("key Alpha3");
        while (!GameObject.Find("EndingPortalGroup")) Run("frames 1");
        Assert.InRange(LevelController.playerController.splineLerp, 0.8f, 1f);
        Assert.Equal(0f, LevelController.previousPatchesTotalDistance);
    }

    [Fact]
    public void ChainedAttackCastsMoreSpellsAtAHigherDifficulty()
    {
        Fly(2, new El[0]);
        Run("key Alpha3", "seconds 1");
        // The entry is indexed by the enum's int value; writing its difficulty reaches the
        // generator only if ElementProperties is a class.
        ElementsGenerator.ElementProperties current = Elements.elementProperties[(int)Elements.currentElementType];
        current.difficulty = 1f;
        CuteWitch.attackStatus = 10;
        var cast = new HashSet<TimeWarper>();
        // The set counts each spell once, however many frames it lives: two to four spells at
        // difficulty 1.
        for (int i = 0; i < 400; i++) { Run("frames 1"); cast.UnionWith(Spells("Spell")); }
        Assert.InRange(cast.Count, 2, 4);

        current.difficulty = 0.2f;
        CuteWitch.attackStatus = 10;
        Run("seconds 1.6");
        // At difficulty 0.2 the same attack casts exactly one spell.
        TimeWarper spell = Assert.Single(Spells("Spell"));
        Assert.True(Vector3.Angle(spell.transform.forward, LevelController.playerTransform.position - spell.transform.position) < 10f);
    }
}
