/*
 * Starts witch attacks along the spline: Init scales spacing and count by the current element's
 * difficulty, Generate starts one attack each time ElementsGenerator.splineLerp falls behind a
 * running, idle witch, and Exit resets the pattern 2 seconds after the last.
 */
using UnityEngine;
using System.Collections;

public class RingGenerator : Generator
{
	public Vector2 minMaxSpacing;
	public Vector2 minMaxCount;
	
	public RingGenerator()
	{
			
	}
	
	override public void Init()
	{
		float difficulty = GetDifficulty();
		spacing = Mathf.Lerp( minMaxSpacing.x, minMaxSpacing.y, difficulty );
		// For example, minMaxCount (2, 6) at difficulty 0.5 gives 4 attacks.
		maxCount = Mathf.RoundToInt( Mathf.Lerp( minMaxCount.x, minMaxCount.y, difficulty ) );
		
		base.Init();
	}
	
	public override void Generate ()
	{
		if(PlayerController.witchSplineLerp > elementGenerator.splineEndLerpValue - 0.05)
		{
			ElementsGenerator.currentPatternStatus = -1;
		}
		
		// Because this returns once count reaches maxCount, the Exit check below fires only on the
		// call that reached it, and with maxCount 0 Exit never starts.
		if(count >= maxCount)
		{
			return;
		}
		
		if(ElementsGenerator.splineLerp < PlayerController.witchSplineLerp && CuteWitch.attackStatus == 0 && CuteWitch.state == CuteWitch.WITCH_RUN)
		{
			CuteWitch.attackStatus = 100;
			ElementsGenerator.splineLerp += increment;
			count ++;
		}
		
		if(count >= maxCount)
		{
			StartCoroutine( Exit() );
		}
		
	}
	
	IEnumerator Exit()
	{
		yield return new WaitForSeconds(2f);
		ElementsGenerator.splineLerp = PlayerController.witchSplineLerp;
		ElementsGenerator.currentPatternStatus = 0;
	}
	
	float GetDifficulty()
	{
		return elementGenerator.elementProperties[(int)elementGenerator.currentElementType].difficulty;
	}
}
