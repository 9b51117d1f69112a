using SplineHelperFunctions;
using UnityEngine;
using System.Collections;

/// <summary>
/// Generator.
/// Base class to the various generators that generate the environment.
/// </summary>
public class Generator : MonoBehaviour
{
	//This is the element that this generator generates, a crate for instance
	public GameObject   go;
	/// <summary>
	/// When true, each pass places one random Pattern prefab along the spline instead of repeated
	/// copies of go.
	/// </summary>
	public bool         generateFromPattern;

	//Number of instances of go that this generator has generated
	protected int       count;
	//Number of instances of go that this generator can generate
	public int          maxCount;
	//Spacing in time between each go instance
	public float        spacing;

	/// <summary>
	/// A step in the spline's lerp parameter: world spacing divided by the path length. Example:
	/// spacing 5 on a 500-unit path gives 0.01.
	/// </summary>
	protected float     increment;
	protected float		currentRotation;

	//A reference to the ElementGenerator that owns this generator
	protected ElementsGenerator   elementGenerator;

	private CameraFollow camFollow;

	//A struct container for common objects used in 3D spline generation
	public Handle       handle;

	public GameObject   [] patterns;
	private GameObject  currentPattern;
	public bool         filterPatternByDifficulty;

	private HUDDisplayer    hudDisplayer;
	private int             testPatternIndex;

	private Pattern         activePattern;

	public struct Handle
	{
		//Root of the RandomizerGroup, containing rotate and point
		public Transform root;
		//A transform rotating about its local z axis
		public Transform rotate;
		//a reference point that is taken by generators that may want a reference position,
		//they may also opt to use this transform to rotate about its local z axis for them self.
		public Transform point;

		/// <summary>
		/// All three transforms come from the RandomizerGroup hierarchy found by name in Start;
		/// Find returns null and the access throws if it is missing.
		/// </summary>
		public Handle(Transform root, Transform rotate, Transform point)
		{
			this.root = root;
			this.rotate = rotate;
			this.point = point;
		}
	}

	/// <summary>
	/// Starts this generator instance, a new object of this class will be created for each pass.
	/// </summary>
	void Start()
	{
		//Find and store references to common objects
		handle = new Handle(GameObject.Find("RandomizerGroup").transform, GameObject.Find("RandomizerGroup/rotateGroup").transform, GameObject.Find("RandomizerGroup/rotateGroup/point").transform);
		elementGenerator = FindObjectOfType<ElementsGenerator>();
		camFollow = FindObjectOfType<CameraFollow>();

		hudDisplayer = FindObjectOfType<HUDDisplayer>();
	}

	/// <summary>
	/// Initializes this generator for the current pass.
	/// </summary>
	public virtual void Init()
	{
		//If this generator instance is a pattern at the spline bounds level:
		if (generateFromPattern)
		{
			int patternIndex;

			if (LevelController.isTestModeEnabled)
			{
				patternIndex = UnityEngine.Random.Range(0, patterns.Length);
			}
			// The random pick is made here whether or not test mode is on.
			patternIndex = UnityEngine.Random.Range(0, patterns.Length);

			//Choose a random pattern and instantiate it
			currentPattern = Instantiate(patterns[patternIndex]);
			hudDisplayer.SetPatternName(currentPattern.name);
			activePattern = currentPattern.GetComponent<Pattern>();

			//calculate the iterations and duration of the current pattern based on current game difficulty
			float currentDifficulty = (elementGenerator.elementProperties[(int)elementGenerator.currentElementType]).difficulty;
			// A negative difficulty keeps the pattern's own iterations, spacing and duration.
			if (currentDifficulty >= 0f)
			{
				// Lerp clamps the difficulty to 0..1. Example: iterations 2..6 at difficulty 0.5
				// gives 4.
				activePattern.iterations = Mathf.RoundToInt(Mathf.Lerp(
					activePattern.minMaxIterations.x, activePattern.minMaxIterations.y, currentDifficulty));
				activePattern.spaceBetweenIterations = Mathf.Lerp(
					activePattern.minMaxSpaceIterations.x, activePattern.minMaxSpaceIterations.y, currentDifficulty);
				if (activePattern.movement)
				{
					activePattern.duration = Mathf.Lerp(activePattern.minMaxDuration.x,
						activePattern.minMaxDuration.y, currentDifficulty);
				}
			}

			increment = (activePattern.spaceBetweenIterations)/elementGenerator.GetPathLength();
			activePattern.CreateAtRuntime();

			// From here on currentPattern is the "Section" child, whose children are placed one
			// per call. Its parent is the root that PatternEnd destroys.
			currentPattern = currentPattern.transform.Find("Section").gameObject;

			//Reset count as this is a single pass
			count = 0;
        }
		//this generator instance is not a single pattern, calculate the increment for iterating through it over the spline
		else
		{
			increment = (spacing)/elementGenerator.GetPathLength();
			//Reset count as this is a single pass
			count = 0;
			//Invert motion if spiral
			elementGenerator.spiralIncrementAngle *= MyMath.RandomSign();
		}
	}

	/// <summary>
	/// Sets the characteristics of the game objects in a pattern depending on the sections
	/// </summary>
	public virtual void GenerateFromPattern()
	{
		//If there is no active pattern
		if (currentPattern == null)
			return;

		//If there is path length on the spline to generate, distribute the children of the pattern over the spline
		if (ElementsGenerator.splineLerp < PlayerController.witchSplineLerp)
		{
			Transform child = currentPattern.transform.GetChild(count);
			child.position = SplineHelper.Interp(ElementsGenerator.splinePoints, ElementsGenerator.splineLerp);
			// Keeps the child's authored z roll and takes only the spline's heading.
			float roll = child.localRotation.eulerAngles.z;
			child.rotation = SplineHelper.GetRotationAtPoint(ElementsGenerator.splinePoints, ElementsGenerator.splineLerp);
			Vector3 v = child.rotation.eulerAngles;
			v.z = roll;
			child.rotation = Quaternion.Euler(v);
			ElementsGenerator.splineLerp += increment;

            CrossSection cs = child.GetComponent<CrossSection>();
            cs.RecalculateRuntimePositions();
			if (activePattern.collectible)
			{
				// Each child of a collectible section counts as one star toward the level's total.
				elementGenerator.totalStars += currentPattern.transform.GetChild(count).childCount;
			}
			count++;

			//If the pattern is finished being drawn, stop this generator instance
			if (count >= currentPattern.transform.childCount)
			{
				// Started when the last child is placed. Later calls do nothing, because
				// splineLerp or count no longer passes the checks only once this is reached.
				StartCoroutine(StartNextPatternAfterDelay());
			}
		}
    }
	/// <summary>
	/// Generate this instance of this generator over the spline
	/// </summary>
	public virtual void Generate()
	{
		//If the generator works from a pattern, distribute the pattern instead
		if (generateFromPattern)
		{
			GenerateFromPattern();
			return;
		}

		//Else, this is a generator that spawns objects at the bounds and not a pattern
		if (ElementsGenerator.splineLerp < PlayerController.witchSplineLerp)
		{
			//Set position by interpolation
			handle.root.position = SplineHelper.Interp(ElementsGenerator.splinePoints, ElementsGenerator.splineLerp);

			//Set orientation by looking at the future position after the increment is added
			handle.root.LookAt(SplineHelper.Interp(ElementsGenerator.splinePoints, ElementsGenerator.splineLerp + 0.001f));

			//Modify spawn location if necessary, implemented by cylinder generator
			SetSpawnLocation();

			//Any modifications that should be required prior to instantiating the new game object, implemented by item generator
			PreInstantiate();

			//Instatiate and direct the object towards the player
			Transform instance = InstantiateElement(go, handle.point.position);

			//Set the game object as a parent of the correct part of the hierarchy
			if (instance != null)
			{
                instance.parent = elementGenerator.currentParent;

                //Any modifications required after an instantiation has occured, 
                //in cylinder generator to calculate difficulty and modify the instance, in item generator to count prizes etc.
                PostInstantiate(instance);
			}

			ElementsGenerator.splineLerp += increment;
			count++;
		}

		//If the generator is a pattern and it has spawned enough instances of its pattern, stop this generator.
		if (count >= maxCount)
		{
			//Finish spawning pattern, assuming that this generator is a pattern
			PatternEnd();

			StartCoroutine(StartNextPatternAfterDelay());
		}
	}

	public virtual void PatternEnd()
	{
		//If there is an active pattern, delay its self destruct
		if (currentPattern != null)
		{
			// Destroys the pattern's root after 4 seconds of unpaused time.
			StartCoroutine(DestroyTimeIndependent(currentPattern.transform.parent.gameObject, 4));
		}
	}

	private IEnumerator StartNextPatternAfterDelay()
	{
		PatternEnd();

		// While -1, the pattern status marks the one-second gap before the next pattern may start
		// at 0.
		ElementsGenerator.currentPatternStatus = -1;

		float delay = 1f, timeElapsed = 0;
		while (timeElapsed < delay)
		{
			timeElapsed += Time.deltaTime;
			yield return null;
		}
		ElementsGenerator.currentPatternStatus = 0;
	}

	/// <summary>
	/// Sets spawn location if implemented, used by cylinder generator
	/// </summary>
	public virtual void SetSpawnLocation() { }
	/// <summary>
	/// Sets the pre Instantiate, implemented by item.
	/// </summary>
	protected virtual void PreInstantiate() { }
	/// <summary>
	/// Sets the post Instantiate, implemented by cylinder and item.
	/// </summary>
	protected virtual void PostInstantiate(Transform go) { }


	/// <summary>
	/// Instantiate objectToInstantiate, and direct it towards the player
	/// </summary>
	/// <param name="objectToInstantiate"></param>
	/// <param name="position"></param>
	/// <returns>The instantiated object's Transform</returns>
	protected Transform InstantiateElement(GameObject objectToInstantiate, Vector3 position)
	{
		//Make the instance look at the player
		Quaternion rotation = Quaternion.LookRotation((camFollow.transform.position - position).normalized, Vector3.up);

		// Nothing spawns while the mission-complete sequence plays. Callers must handle a null
		// result.
		if (!LevelController.missionCompleteSequencePlaying)
		{
			//Instantiate and direct the object towards the player
			GameObject newInstance = Instantiate(objectToInstantiate, position, rotation);
			// Every spawned element is removed after 5 seconds of unpaused play.
			StartCoroutine(DestroyTimeIndependent(newInstance, 5));
			return newInstance.transform;
		}

		return null;
	}

	private IEnumerator DestroyTimeIndependent(GameObject obj, float t)
	{
		float timeElapsed = 0;
		while (timeElapsed < t)
		{
			// Paused frames do not count, so objects do not vanish during a pause.
			if (!LevelController.gamePaused)
			{
				timeElapsed += Time.deltaTime;
			}
			yield return null;
		}
		Destroy(obj);
	}

	private int GetPatternIndexByDifficulty()
	{
		var pick = new System.Collections.Generic.List<int>();
		for (var i = 0; i < patterns.Length; i++)
		{
			var tmpPattern = patterns[i].GetComponent<Pattern>();
			var difference = Mathf.Abs((LevelManager.instance.GetGameDifficulty() - tmpPattern.difficulty));

			// Keeps patterns whose difficulty is within 0.25 of the game difficulty. If none
			// match, Random.Range(0, 0) returns 0 and pick[0] throws.
			if (difference < 0.25f)
			{
				// add pattern to list of choices
				pick.Add(i);
			}
		}

		return (pick[Random.Range(0, pick.Count)]);
	}
}
