using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Runs in the editor too, so Create and Remove can build previews outside play mode.
/// </summary>
[ExecuteInEditMode]
public class Pattern : MonoBehaviour
{
	public bool editMode = false;				//True for demo in editor
	public GameObject go = null;				//Game Object to create
	public bool autoUpdate = false;				//True to create in editor

	[HideInInspector]
	public Transform blueprint = null;
	/// <summary>
	/// Reset to 0 by Remove and advanced by spaceBetweenIterations for every cross section.
	/// </summary>
	public float length;						//Z position of current element
	public int iterations;						//Total number of elements
	public float angleDelta;					//Angle change between cross sections
	public float spaceBetweenIterations;		//Distance between cross sections
    public Vector2 minMaxSpaceIterations;
	public Vector2 minMaxIterations;
	[Range(0f,1f)]
	public float difficulty;
	public bool inheritRotation;
	[HideInInspector]
	public bool pingPong;						//True to reverse nested object direction at fixed intervals
	[HideInInspector]
	public int xFlipGap;						//Number of cross sections before mirroring in X direction
	[HideInInspector]
	public int yFlipGap;						//Number of cross sections before mirroring in Y direction

	[HideInInspector]
	public bool increment;						//True to change nested positions
	[HideInInspector]
	public float xDelta;						//Distance to move child nodes
	[HideInInspector]
	public float yDelta;						//Distance to move child nodes
	public bool collectible;
	[HideInInspector]
	public List<Vector3> currentOffset;			//Position offset for each child node current cross section

	[HideInInspector]
	public GameObject section;
	//Movement

	[HideInInspector]
	public bool movement;						//True to move each child without ping pong disturbance (independant)
	[HideInInspector]
	public Vector3 startPos;					//Starting position (pivot relativity)
	[HideInInspector]
	public Vector3 endPos;						//Ending position (pivot relativity)
	[HideInInspector]
	public Vector3 pivot;						//Object rotation pivot
	[HideInInspector]
	public bool loop;							//True to move in pingpong formation
	[HideInInspector]
	public bool rotate;							//True to rotate 180 over duration
	[HideInInspector]
	public float duration;						//Speed
	[HideInInspector]
	public Vector2 minMaxDuration;
	[HideInInspector]
	public float movementOffset;				//Time offset from previous node
    public bool RandomAngle;
    public bool pingPongRandomizer = false;

	ElementsGenerator elementGenerator;

	void Start () {
		elementGenerator = FindObjectOfType<ElementsGenerator>();
	}

	public void Create()
	{
		float tmpXDelta = xDelta;
		float tmpYDelta = yDelta;

        // Picks gaps 0 to 2 and rerolls until at least one axis flips, so the randomized ping pong
        // is never inert.
        if (pingPongRandomizer)
        {
            pingPong = true;
            do
            {
                xFlipGap = Random.Range(0, 3);
                yFlipGap = Random.Range(0, 3);
            } while (xFlipGap == 0 && yFlipGap == 0);
        }

		//Remove existing generated elements
		Remove();

		float currentRotation = 0;

		//Get node offsets so we can update when move is toggled
		currentOffset = new List<Vector3>();

		// Only x and y of blueprint children are used; every cross section lies flat at its own z.
		foreach(Transform node in blueprint)
		{
			currentOffset.Add(new Vector3(node.localPosition.x, node.localPosition.y, 0));
		}

        float totalMovementOffset = 0f;

		//Loop for specific amount of cross sections to create
		for(int i = 0; i < iterations; i++)
		{
			GameObject crossSection = new GameObject("CrossSection");
			// The movement offset is folded into 0..1 by PingPong, so accumulated offsets bounce
			// rather than wrap.
			crossSection.AddComponent<CrossSection>().Init(startPos + Vector3.forward * length, endPos + Vector3.forward * length, editMode, loop, rotate, duration, Mathf.PingPong(totalMovementOffset, 1));
			crossSection.transform.SetParent(section.transform);
			crossSection.transform.localPosition = Vector3.forward * length;
			crossSection.transform.rotation = Quaternion.Euler(Vector3.forward * currentRotation);
			totalMovementOffset += movementOffset;
            //Nested loop for each child object (node)
            int offsetIter = 0;
            foreach (Transform child in blueprint)
			{
				GameObject node = Instantiate(go);
				node.transform.SetParent(crossSection.transform);
				node.transform.localPosition = new Vector3(currentOffset[offsetIter].x, currentOffset[offsetIter].y, 0);
				if(inheritRotation)
				{
					node.transform.localRotation = child.localRotation;	
				}
				else
				{
					// Cancels the cross section's roll so elements stay upright in world space.
					node.transform.localRotation = Quaternion.Inverse(crossSection.transform.rotation);					
				}
				//Offset child node position 
				if(increment)
				{
					currentOffset[offsetIter] += new Vector3(tmpXDelta, 0, 0);

					// On leaving the square of half-width maxDistanceFromCenter, the step reverses
					// and the overshoot is reflected back: with limit 10, x of 12 becomes 8.
					if(Mathf.Abs(currentOffset[offsetIter].x) > LevelController.maxDistanceFromCenter)
					{
						// The reversed delta is shared, so it affects later nodes and later cross
						// sections too.
						tmpXDelta = -tmpXDelta;
						//Reset node offset position
						currentOffset[offsetIter] += Vector3.right * Mathf.Sign(tmpXDelta) * (Mathf.Abs(currentOffset[offsetIter].x) - LevelController.maxDistanceFromCenter);
					}

					currentOffset[offsetIter] += new Vector3(0, tmpYDelta, 0);

					if(Mathf.Abs(currentOffset[offsetIter].y) > LevelController.maxDistanceFromCenter)
					{
						tmpYDelta = -tmpYDelta;
						//Reset node offset position
						currentOffset[offsetIter] += Vector3.up * Mathf.Sign(tmpYDelta) * (Mathf.Abs(currentOffset[offsetIter].y) - LevelController.maxDistanceFromCenter);
					}
				}
				offsetIter++;
			}
			//Ping Pong
			if(pingPong)
			{
				if(xFlipGap != 0 && ((i+1) % xFlipGap) == 0)
				{
					PingPongBlueprint(true, false);
				}
				if(yFlipGap != 0 && ((i+1) % yFlipGap) == 0)
				{
					PingPongBlueprint(false, true);
				}
			}
            if (RandomAngle)
            {
                // A random angle still gets angleDelta added below.
                currentRotation = Random.Range(0, 360);
            }
           
			length += spaceBetweenIterations;
				//Change cross section rotation
				
            currentRotation += angleDelta;

		}

	}
	

	/// <summary>
	/// Spreads creation over frames, one element per frame, and hides each one; PatternInitialized
	/// runs only after all are made.
	/// </summary>
	IEnumerator _CreateAtRuntime(){
		
		float tmpXDelta = xDelta;
		float tmpYDelta = yDelta;
		
		if(pingPongRandomizer){
			pingPong = true;
			// Unlike Create this may leave both gaps 0, and with the integer overload each gap is
			// 0 or 1, so any flip happens on every section.
			xFlipGap = Random.Range(0,2);
			yFlipGap = Random.Range(0,2);
		}
		
		//Remove existing generated elements
		Remove();
		
		float currentRotation = 0;
		//Get node offsets so we can update when move is toggled
		currentOffset = new List<Vector3>();
		foreach(Transform node in blueprint){
			currentOffset.Add(new Vector3(node.localPosition.x, node.localPosition.y, 0));
		}
		float totalMovementOffset = 0f;
		//Loop for specific amount of cross sections to create
		for(int i = 0; i < iterations; i++){
			GameObject crossSection = new GameObject("CrossSection");

			CrossSection crossSectionComponent = crossSection.AddComponent<CrossSection>();

			crossSectionComponent.Init(startPos + Vector3.forward * length, endPos + Vector3.forward * length, editMode, loop, rotate, duration,
					Mathf.PingPong(UnityEngine.Random.value,1));
			crossSectionComponent.elements = new List<Transform>();
			crossSection.transform.SetParent(section.transform);
			crossSection.transform.localPosition = Vector3.forward * length;
			crossSection.transform.rotation = Quaternion.Euler(Vector3.forward * currentRotation);
			totalMovementOffset += movementOffset;
			//Nested loop for each child object (node)
			int offsetIter = 0;
			foreach (Transform child in blueprint){
				GameObject crossSectionElement = Instantiate(go);
				crossSectionElement.transform.SetParent(crossSection.transform);
				crossSectionElement.transform.localPosition = new Vector3(currentOffset[offsetIter].x, currentOffset[offsetIter].y, 0);
				if(inheritRotation){
					crossSectionElement.transform.localRotation = child.localRotation;	
				}else{
					crossSectionElement.transform.localRotation = Quaternion.Inverse(crossSection.transform.rotation);					
				}
				//Offset child node position 
				if(increment){
					currentOffset[offsetIter] += new Vector3(tmpXDelta, 0, 0);
					
					if(Mathf.Abs(currentOffset[offsetIter].x) > LevelController.maxDistanceFromCenter){
						tmpXDelta = -tmpXDelta;
						//Reset node offset position
						currentOffset[offsetIter] += Vector3.right * Mathf.Sign(tmpXDelta) * (Mathf.Abs(currentOffset[offsetIter].x) - LevelController.maxDistanceFromCenter);
					}
					
					currentOffset[offsetIter] += new Vector3(0, tmpYDelta, 0);
					
					if(Mathf.Abs(currentOffset[offsetIter].y) > LevelController.maxDistanceFromCenter){
						tmpYDelta = -tmpYDelta;
						//Reset node offset position
						currentOffset[offsetIter] += Vector3.up * Mathf.Sign(tmpYDelta) * (Mathf.Abs(currentOffset[offsetIter].y) - LevelController.maxDistanceFromCenter);
					}
				}
				offsetIter++;
				crossSectionElement.SetActive(false);
				crossSectionComponent.elements.Add(crossSectionElement.transform);
				yield return null;
			}
			//Ping Pong
			if(pingPong){
				if(xFlipGap != 0 && ((i+1) % xFlipGap) == 0){
					PingPongBlueprint(true, false);
				}
				if(yFlipGap != 0 && ((i+1) % yFlipGap) == 0){
					PingPongBlueprint(false, true);
				}
			}
			if (RandomAngle){
				currentRotation = Random.Range(0, 360);
			}
			length += spaceBetweenIterations;
			//Change cross section rotation
			
			currentRotation += angleDelta;
			
		}
		elementGenerator.PatternInitialized();
	}

	public void CreateAtRuntime(){
		StartCoroutine(_CreateAtRuntime());
	}


	void PingPongBlueprint (bool flipX, bool flipY) {
		for(int i = 0; i < currentOffset.Count; i++)
		{
			if(flipY)
			{
				currentOffset[i] = new Vector3(currentOffset[i].x, -currentOffset[i].y, currentOffset[i].z);
			}
			if(flipX)
			{
				currentOffset[i] = new Vector3(-currentOffset[i].x, currentOffset[i].y, currentOffset[i].z);
			}
		}
	}
	//Remove Generated Objects
	public void Remove()
	{
		// DestroyImmediate is needed so the old Section is gone before the new one with the same
		// name is made, and also works in edit mode.
		Transform child = transform.Find("Section");
		if(child != null)
		{
			section = child.gameObject;
			DestroyImmediate(section);
		}

		section = new GameObject("Section");
		section.transform.SetParent(transform);
		section.transform.localPosition = Vector3.zero;
		
		length = 0;
	}

	//Clamp
	void OnValidate() {
		// Keeps editor values non-negative; duration is at least 0.1.
		iterations = Mathf.Clamp(iterations, 0, int.MaxValue);
		spaceBetweenIterations = Mathf.Clamp(spaceBetweenIterations, 0, float.MaxValue);
		xFlipGap = Mathf.Clamp(xFlipGap, 0, int.MaxValue);
		yFlipGap = Mathf.Clamp(yFlipGap, 0, int.MaxValue);
		duration = Mathf.Clamp(duration, 0.1f, float.MaxValue);
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.grey;
		Vector3 center = transform.position + Vector3.forward * length * .5f;
		// The cube shows the whole pattern volume, whose depth is the current length.
		Gizmos.DrawWireCube(center, new Vector3(LevelController.maxDistanceFromCenter * 2, LevelController.maxDistanceFromCenter * 2, length));
	}

}
