using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum soundsList
{
    buttonTap,
    gameplayMusic,
    transitionMusic,
    SuccessMusic,
    starCollection,
    balloon_collision,
    bat_collision,
    bat_flying,
    firewood_crackling_loop,
    firework,
    magnetic_loop,
    onDeath,
    portal_loop,
    portal_whoosh,
    pouch_pickup_rattle,
    powerup_pickup,
    room_portal_loop,
    single_tik,
    spell_cast,
    success_mission_pt1,
    success_mission_pt2,
    witch_poof,
    witchlaugh1,
    witchlaugh2
}

/// <summary>
/// One AudioSource per sound, made on this object from clips (one per soundsList value, in enum
/// order). Effects play at GameController.soundVolume, music at musicVolume times its fade share.
/// Survives scene reloads; a second copy destroys its GameObject.
/// </summary>
public class Sound_Manager_Script : MonoBehaviour
{
    public static Sound_Manager_Script instance;
    public AudioClip[] clips;

    static readonly soundsList[] music = { soundsList.gameplayMusic, soundsList.transitionMusic, soundsList.SuccessMusic };

    AudioSource[] sources;
    float[] shares;
    int[] fadeIds;
    List<AudioSource> sources3d = new List<AudioSource>();
    float gameplayMusicTime;
    bool resumeGameplayMusic;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        int count = System.Enum.GetValues(typeof(soundsList)).Length;
        sources = new AudioSource[count];
        shares = new float[count];
        fadeIds = new int[count];
        for (int i = 0; i < count; i++)
        {
            sources[i] = gameObject.AddComponent<AudioSource>();
            sources[i].clip = clips[i];
            sources[i].loop = IsMusic(i) || ((soundsList)i).ToString().EndsWith("_loop");
            shares[i] = 1f;
            SetVolume(i);
        }
    }

    bool IsMusic(int i)
    {
        return System.Array.IndexOf(music, (soundsList)i) >= 0;
    }

    void SetVolume(int i)
    {
        sources[i].volume = shares[i] * (IsMusic(i) ? GameController.musicVolume : GameController.soundVolume);
    }

    /// <summary>
    /// With overlap (the fast star pickups) a copy plays over one still playing; otherwise the
    /// sound restarts at its full volume setting.
    /// </summary>
    public void PlaySound(soundsList sound, bool overlap = false)
    {
        int i = (int)sound;
        if (overlap && sources[i].isPlaying)
        {
            AudioSource copy = gameObject.AddComponent<AudioSource>();
            copy.clip = sources[i].clip;
            copy.volume = sources[i].volume;
            copy.Play();
            Destroy(copy, copy.clip.length);
            return;
        }
        fadeIds[i]++;
        shares[i] = 1f;
        SetVolume(i);
        sources[i].Stop();
        sources[i].Play();
        if (sound == soundsList.gameplayMusic && resumeGameplayMusic)
        {
            resumeGameplayMusic = false;
            sources[i].time = gameplayMusicTime;
        }
    }

    public void PlayMusic(soundsList sound)
    {
        foreach (soundsList m in music)
        {
            if (m != sound)
            {
                StopSound(m);
            }
        }
        PlaySound(sound);
    }

    public void StopSound(soundsList sound)
    {
        AudioSource source = sources[(int)sound];
        if (sound == soundsList.gameplayMusic && source.isPlaying)
        {
            gameplayMusicTime = source.time;
        }
        source.Stop();
    }

    /// <summary>
    /// The next PlayMusic of the gameplay music, after the scene reloads, resumes at this time.
    /// </summary>
    public void SetGameplayMusicTime()
    {
        if (sources[(int)soundsList.gameplayMusic].isPlaying)
        {
            gameplayMusicTime = sources[(int)soundsList.gameplayMusic].time;
        }
        resumeGameplayMusic = true;
    }

    /// <summary>
    /// Fades the sound to this share of its volume setting (1 = full).
    /// </summary>
    public void FadeVolumeTo(soundsList sound, float share)
    {
        StartCoroutine(Fade((int)sound, ++fadeIds[(int)sound], share, 0f, false));
    }

    public void FadeSoundToZero(soundsList sound)
    {
        StartCoroutine(Fade((int)sound, ++fadeIds[(int)sound], 0f, 0f, true));
    }

    public void PlaySoundForSomeTimeThenFade(soundsList sound, float seconds)
    {
        PlaySound(sound);
        StartCoroutine(Fade((int)sound, ++fadeIds[(int)sound], 0f, seconds, true));
    }

    // A later fade or play of the same sound ends this one (its id is no longer current).
    IEnumerator Fade(int i, int id, float target, float delay, bool stopAtEnd)
    {
        while (fadeIds[i] == id)
        {
            if (delay > 0f)
            {
                delay -= Time.unscaledDeltaTime;
            }
            else
            {
                // A full fade takes one second, in real time so it also runs while time is frozen.
                shares[i] = Mathf.MoveTowards(shares[i], target, Time.unscaledDeltaTime);
                SetVolume(i);
                if (shares[i] == target)
                {
                    if (stopAtEnd)
                    {
                        sources[i].Stop();
                    }
                    yield break;
                }
            }
            yield return null;
        }
    }

    public void Add3dSoundToTransform(soundsList sound, Transform target)
    {
        AudioSource source = target.gameObject.AddComponent<AudioSource>();
        source.clip = clips[(int)sound];
        source.loop = true;
        source.spatialBlend = 1f;
        source.volume = GameController.soundVolume;
        source.Play();
        sources3d.Add(source);
    }

    public void SoundVolumeChanged(float value)
    {
        GameController.soundVolume = value;
        ApplyVolumes();
    }

    public void MusicVolumeChanged(float value)
    {
        GameController.musicVolume = value;
        ApplyVolumes();
    }

    void ApplyVolumes()
    {
        for (int i = 0; i < sources.Length; i++)
        {
            SetVolume(i);
        }
        sources3d.RemoveAll(s => !s);
        foreach (AudioSource s in sources3d)
        {
            s.volume = GameController.soundVolume;
        }
    }
}
