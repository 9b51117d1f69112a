/*
 * Builds a table of Patch records from the inspector arrays, either for the selected world or, in
 * cheat mode, for a single test patch. It then spawns one patch at a time: GenerateNextPatch
 * clones a patch prefab and a spline prefab at the origin, hands the spline to the player
 * controller and has the elements generator fill a new group. ReachedEndOfPatch destroys those
 * three objects and then does the same for the next patch. Patch and spline prefabs are matched by
 * the number after the first underscore in their names, and splines are stored as indices into
 * splinesList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SplineHelperFunctions;

// A patch of lanes = 3 splines
public class Patch
{
    public int          patchNumber;
    /// <summary>
    /// Indices into PatchMaker.splinesList, not numbers parsed from names; GetRandomSpline picks a
    /// position in this list.
    /// </summary>
    public List<int>    splineNumbers;
    public Material     skybox;
    public Color        fogColor;
    public float        fogValue;
	public int			worldNumber;
    public Transform    myTransform; //Patch transform

    public Patch()
    {
        splineNumbers = new List<int>();
    }
    public Patch(int patchNo, Material mySkybox, Color myFogColor, float myFogValue, int myWorldNumber, Transform patchTransform)
    {
        patchNumber = patchNo;
        splineNumbers = new List<int>();
        skybox = mySkybox;
        fogColor = myFogColor;
        fogValue = myFogValue;
		worldNumber = myWorldNumber;
        myTransform = patchTransform;
    }

    public void AddSpline(int splineIndex)
    {
        splineNumbers.Add(splineIndex);
    }

	public override string ToString () 
	{
		// One line per patch and spline, e.g. patch 4 holding splines 0 and 5 gives "P4\nS0\nS5".
		string returnString = "P" + patchNumber;
		for (int i = 0; i < splineNumbers.Count; i++) 
		{
			returnString += "\nS" + splineNumbers[i];
		}
		return returnString;
	}
}

public class PatchMaker : MonoBehaviour {

    /// <summary>
    /// patchesList, worldNumbers, skyboxes, fogColors and fogValues are parallel arrays:
    /// SetPatchArrays reads all five at the same index, so they need equal lengths and matching
    /// order.
    /// </summary>
    public Transform[]  patchesList;
	public int[]		worldNumbers;
    public Transform[]  splinesList;

    private int             currentPatchIndex;
    private Transform       currentPatchGroup;
    private Transform       currentSplineGroup;
    private Transform       currentElementsGroup;
    private Patch[]         patches;

    public Material[]   skyboxes;
    public Color[]      fogColors;
    public float[]		fogValues;

    /// <summary>
    /// Static, so shared by every PatchMaker; within this class only GetSplineLength reads it.
    /// </summary>
    public static bool reverseSpline = false;

    private ElementsGenerator elementsGenerator;
	
	/// <summary>
	/// Must run before GenerateNextPatch, since the elements generator used there is only assigned
	/// here.
	/// </summary>
	public void Init() {
		elementsGenerator = FindObjectOfType<ElementsGenerator>();
	}

    /// <summary>
    /// In normal mode there is one Patch for each patchesList entry whose world equals
    /// GameController.selectedWorld; in cheat mode there is a single Patch for
    /// GameController.cheatPatchNumber.
    /// </summary>
    void SetPatchArrays()
    {
    	int patchIter = 0;
        int patchCount = 0;

		if (!GameController.cheatMode)
		{
	        // Get patch count first for the currently selected world
	        for (patchIter = 0; patchIter < patchesList.Length; patchIter++)
	        {
				if (worldNumbers[patchIter] == GameController.selectedWorld)
	            {
	                patchCount++;
	            }
	        }

	        // Create a patch array with patchCount 
	        patches = new Patch[patchCount];
	        // The first pass only sized the array; the counter is reset so the second pass can
	        // reuse it as the write position.
	        patchCount = 0;
	        
	        // Now add patches to the array
	        for (patchIter = 0; patchIter < patchesList.Length; patchIter++)
	        {
				if (worldNumbers[patchIter] == GameController.selectedWorld)
	            {
	                patches[patchCount] = new Patch(GetPatchNumber(patchesList[patchIter].name), skyboxes[patchIter], fogColors[patchIter], fogValues[patchIter], worldNumbers[patchIter], patchesList[patchIter]);
	                patchCount++;
	            }
	        }
		} 
		else 
		{
            patches = new Patch[1]; // only one patch in test mode
            for (patchIter = 0; patchIter < patchesList.Length; patchIter++)
            {
                // Stops at the first prefab whose name carries the cheat patch number; if none
                // matches, patches[0] stays null.
                if (GameController.cheatPatchNumber == GetPatchNumber(patchesList[patchIter].name))
                {
                    patches[0] = new Patch(GetPatchNumber(patchesList[patchIter].name), skyboxes[patchIter], fogColors[patchIter], fogValues[patchIter], worldNumbers[patchIter], patchesList[patchIter]);
                    break;
                }
            }
		}

		int patchNumber;
        bool needToAddSpline;
        // Indexed by cheatSplineNumber - 1, so 1, 2 and 3 select E, M and H.
        string[] nameDifficultyTag = new string[] { "E", "M", "H" };

		if (!GameController.cheatMode)
		{
	        for (patchIter = 0; patchIter < splinesList.Length; patchIter++)
		    {
				patchNumber = GetPatchNumber(splinesList[patchIter].name);
				// A spline is kept only when some patch of this world has its number, so splines
				// of other worlds are skipped before GetPatchIndexFromNumber is asked.
				needToAddSpline = GetNeedToAddSpline(splinesList[patchIter].name);
		        if (needToAddSpline)
		        {
					patches[GetPatchIndexFromNumber(patchNumber)].AddSpline(patchIter);
		        }
		    }
		} 
		else 
		{
            for (patchIter = 0; patchIter < splinesList.Length; patchIter++)
            {
                string[] splitName = splinesList[patchIter].name.Split('_');
                // For a name such as "Spline_3_H2" this needs patch number 3 and a third part
                // whose first letter is the chosen tag.
                if (GetPatchNumber(splinesList[patchIter].name) == GameController.cheatPatchNumber && splitName[2].Substring(0, 1) == nameDifficultyTag[GameController.cheatSplineNumber - 1])
                {
                    patches[0].AddSpline(patchIter); // only one patch in test mode
                }
            }
		}
    }

    /// <summary>
    /// Linear scan of patches; true when any patch has the spline's number.
    /// </summary>
    bool GetNeedToAddSpline(string splineName)
    {
        int patchNumberForSpline = GetPatchNumber(splineName);

        for (int patchIter = 0; patchIter < patches.Length; patchIter++)
        {
            if (patches[patchIter].patchNumber == patchNumberForSpline)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the integer after the first underscore, e.g. "Patch_07_x" gives 7; int.Parse throws
    /// when that part is not a number.
    /// </summary>
    int GetPatchNumber(string objectName)
    {
        string[] splitName = objectName.Split('_');
        string patchNumberString = splitName[1];
        return int.Parse(patchNumberString);
    }
    /// <summary>
    /// An unknown number falls back to index 0, the first patch.
    /// </summary>
    int GetPatchIndexFromNumber(int number)
    {
        for (int patchIter = 0; patchIter < patches.Length; patchIter++)
        {
            if (patches[patchIter].patchNumber == number)
            {
                return patchIter;
            }
        }
        return 0;
    }
    /// <summary>
    /// Strips "Spline_" and "_P" and returns the first splinesList entry whose name contains what
    /// is left, or -1 when none does.
    /// </summary>
    int GetSplineIndex(string splineName)
    {
        splineName = splineName.Replace("Spline_", string.Empty);
        splineName = splineName.Replace("_P", string.Empty);
        int splineIter = 0;

        for (splineIter = 0; splineIter < splinesList.Length; splineIter++)
        {

            if (splinesList[splineIter].name.Contains(splineName))
            {
                return splineIter;
            }
        }
        return -1;
    }

    /// <summary>
    /// The spline clone is passed to the player controller, with portalPos, before ResetLerp and
    /// before elements are generated along it.
    /// </summary>
    public void GenerateNextPatch(int patchIndex, int splineIndex, float portalPos)
    {
        currentPatchGroup = Instantiate(patchesList[patchIndex], Vector3.zero, Quaternion.identity);
        currentSplineGroup = Instantiate(splinesList[splineIndex], Vector3.zero, Quaternion.identity);
        currentSplineGroup.name = "PathSplineCurrent";
        currentElementsGroup = new GameObject("CurrentElements").transform;
        currentElementsGroup.name = "CurrentElements";
		LevelController.playerController.SetSplinePoints(currentSplineGroup, portalPos);
        LevelController.playerController.ResetLerp();
		elementsGenerator.GenerateElements(currentElementsGroup, currentSplineGroup, portalPos);
    }

    public void ReachedEndOfPatch(int patchIndex, int splineIndex, float portalPos)
    {
        // Renamed first because Destroy removes objects only after the current frame, so until
        // then the old clones would share names with the new ones made below.
        currentSplineGroup.name = "oldPathSplineCurrent";
        currentElementsGroup.name = "oldCurrentElements";
        Destroy(currentPatchGroup.gameObject);
        Destroy(currentSplineGroup.gameObject);
        Destroy(currentElementsGroup.gameObject);
        GenerateNextPatch(patchIndex, splineIndex, portalPos);
    }

    [System.Obsolete("Use daynight cycle to modify patchsettings")]
    public void ChangeRenderSettingsForCurrentPatch()
    {
        RenderSettings.skybox = patches[currentPatchIndex].skybox;
        RenderSettings.fogColor = patches[currentPatchIndex].fogColor;
        RenderSettings.fogDensity = patches[currentPatchIndex].fogValue;
    }

    /// <summary>
    /// Shows full white for 0.2 s, then for about 7 s moves alpha toward 0 by a fraction
    /// deltaTime*3 each frame, e.g. at 60 fps alpha goes from 1 to 0.95 after one frame. It finally
    /// forces alpha to 0.
    /// </summary>
    IEnumerator WhiteFlash()
    {
        var whitenessUITexture = transform.Find("Extras/whiteness").GetComponent<UITexture>();
        float delayTime = 0f;
        float lerpValue = 1f;
        whitenessUITexture.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.2f);
        while (delayTime < 7f)
        {
            whitenessUITexture.color = new Color(1f, 1f, 1f, lerpValue);
            lerpValue = Mathf.Lerp(lerpValue, 0f, Time.deltaTime * 3f);
            delayTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        whitenessUITexture.color = new Color(1f, 1f, 1f, 0f);
    }

    public float GetSplineLength(int splineIndex)
    {
        // Length is measured on the spline prefab's points, which are reversed first when the
        // static reverseSpline flag is set.
        Vector3[] points = SplineHelper.GetSplinePoints(splinesList[splineIndex]);
        if (reverseSpline)
        {
            points = SplineHelper.ReverseSplinePoints(points);
        }
        return SplineHelper.GetPathLength(points);
    }


    public int GetRandomSpline(int patchIndex)
    {
        // Returns a position in that patch's splineNumbers list, from 0 to Count - 1, not a
        // splinesList index.
        return Random.Range(0, patches[patchIndex].splineNumbers.Count);
    }

    public int CustomGetRandomSpline(int patchIndex)
    {
        // Assumes three consecutive splines per patch: patch index 2 yields 6, 7 or 8, since the
        // integer Random.Range excludes its upper bound.
        return patchIndex * 3 + Random.Range(0, 3);
    }
}
