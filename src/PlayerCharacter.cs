/*
 * Holds the references for one playable character. Each frame it copies the global
 * LevelController.gamePaused flag onto its Animator and jetpack particle systems, acting only when
 * the flag changes. On Start it moves itself to animCorrectionInitialOffset in its parent's space.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCharacter : MonoBehaviour 
{
	public CharacterType	characterType;
	public string			name;
	public Renderer[]		renderers;
	public Transform		fbxRoot;
	public Transform		rigRoot;
    public Animator         animator;
	public TrailRenderer[]	handTrailRenderers;
	public ParticleSystem[]	jetPackParticles;
    public Material[]       originalMaterials;
    public ReflectionProbe  reflectionProbe;
    public float            forceMultiplier;
    public float            colliderRadius;
    public Transform        jetpack;
    public Vector3          animCorrectionInitialOffset;
    private bool            localPauseState;

	// Use this for initialization
	public PlayerCharacter()
	{
		characterType		= CharacterType.eldiablo;
		name				= string.Empty;
		renderers			= null;
		fbxRoot				= null;
		rigRoot				= null;
        animator            = null;
		handTrailRenderers	= null;
	    originalMaterials   = null;
        reflectionProbe     = null;
        forceMultiplier     = 2000;
        colliderRadius      = 1f;
        jetpack             = null;
	}

    void Start()
    {
        gameObject.transform.localPosition = animCorrectionInitialOffset;
    }

    void Update()
    {
        HandlePauseStateChange();
    }

    void HandlePauseStateChange()
    {
        // localPauseState starts false, so a game that is already paused is handled on the first
        // Update. StartPlayback freezes the Animator in playback mode and StopPlayback resumes
        // normal updating.
        if (localPauseState != LevelController.gamePaused)
        {
            if (!LevelController.gamePaused)
            {
                animator.StopPlayback();

                foreach (ParticleSystem particle in jetPackParticles)
                {
                    particle.Play();
                }
            }
            else
            {
                animator.StartPlayback();

                foreach (ParticleSystem particle in jetPackParticles)
                {
                    particle.Pause();
                }
            }

        }
        localPauseState = LevelController.gamePaused;
    }
}
