// The rules of the game's own classes: the sound manager and the level manager.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameClassesTests : GameTest
{
    [Fact]
    public void SoundManagerPlaysOneMusicAtTheMusicVolumeFadesItAndAppliesVolumeChanges()
    {
        Sound_Manager_Script sounds = Sound_Manager_Script.instance;
        AudioSource[] sources = sounds.GetComponents<AudioSource>();
        AudioSource gameplay = sources[(int)soundsList.gameplayMusic], transition = sources[(int)soundsList.transitionMusic];
        sounds.MusicVolumeChanged(0.5f);
        sounds.PlayMusic(soundsList.transitionMusic);
        sounds.PlayMusic(soundsList.gameplayMusic);
        Assert.True(gameplay.isPlaying);
        Assert.False(transition.isPlaying);
        Assert.Equal(0.5f, gameplay.volume, 3);

        sounds.FadeVolumeTo(soundsList.gameplayMusic, 0.3f);
        Run("seconds 0.5");
        Assert.InRange(gameplay.volume, 0.16f, 0.49f);
        Run("seconds 1");
        Assert.Equal(0.15f, gameplay.volume, 3);

        sounds.SoundVolumeChanged(0.2f);
        sounds.MusicVolumeChanged(1f);
        Assert.Equal(0.3f, gameplay.volume, 3);
        sounds.PlaySound(soundsList.buttonTap);
        Assert.Equal(0.2f, sources[(int)soundsList.buttonTap].volume, 3);
    }

    [Fact]
    public void LevelManagerPlacesThePortalOnTheSplineWhereTheLevelEndsAndStartsTheTutorial()
    {
        Run("frames 30", "key Return", "frames 5", "call Menus SelectLevel Menus/LevelSelect/0", "seconds 12");
        Assert.StartsWith("state=InGame", Status());
        ElementsGenerator elements = UnityEngine.Object.FindObjectOfType<ElementsGenerator>();
        PatchMaker patches = UnityEngine.Object.FindObjectOfType<PatchMaker>();
        // The tutorial level (600) ends on its first spline, and its tutorial runs.
        Assert.True((bool)SceneKit.Get(elements, "isLevelEnd"));
        AssertPortalAt(600f, elements, patches, 0);
        Assert.True(elements.tutorialActive);

        // A level longer than the spline leaves the portal to a later spline (-1: generation ends at 0.96) ...
        LevelManager.instance.currentLevelIndex = 23;
        LevelController.previousPatchesTotalDistance = 0f;
        LevelManager.instance.ReachedEndOfPatch();
        Assert.False((bool)SceneKit.Get(elements, "isLevelEnd"));
        Assert.Equal(0.96f, elements.splineEndLerpValue, 3);
        // ... and puts it on the next spline at the distance left once that fits.
        LevelController.previousPatchesTotalDistance = LevelDistance(23) - 300f;
        LevelManager.instance.ReachedEndOfPatch();
        Assert.True((bool)SceneKit.Get(elements, "isLevelEnd"));
        AssertPortalAt(300f, elements, patches, LevelManager.instance.levels[23].patchIndex);
        Assert.Equal(23f / 24f, LevelManager.instance.GetGameDifficulty(), 3);
    }

    // The portal sits at that distance along one of the patch's three splines.
    static void AssertPortalAt(float distance, ElementsGenerator elements, PatchMaker patches, int patch)
    {
        Assert.Contains(Enumerable.Range(patch * 3, 3), k => Math.Abs(elements.splineEndLerpValue * patches.GetSplineLength(k) - distance) < 1f);
    }

    static float LevelDistance(int index) { return LevelManager.instance.levels[index].distance; }
}
