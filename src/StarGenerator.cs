using UnityEngine;

/// <summary>
/// The tutorial's star generator: places stars along the spline at the centre, right, left or
/// bottom edge of the track for the current spawnLocation, for as long as the tutorial calls
/// Generate.
/// </summary>
public class StarGenerator : Generator
{
	// TutorialGvr steps through these in order and ends after the last.
	public enum SpawnLocation { Straight, Right, Left, Bottom }

	public SpawnLocation spawnLocation;

	public override void Init()
	{
		spawnLocation = SpawnLocation.Straight;
		base.Init();
		// Never reaches maxCount, so the base Generate never ends the pass.
		maxCount = int.MaxValue;
	}

	public override void SetSpawnLocation()
	{
		float edge = elementGenerator.maxDistanceFromCenter;
		handle.rotate.localRotation = Quaternion.identity;
		switch (spawnLocation)
		{
			case SpawnLocation.Right:
				handle.point.localPosition = Vector3.right * edge;
				break;
			case SpawnLocation.Left:
				handle.point.localPosition = Vector3.left * edge;
				break;
			case SpawnLocation.Bottom:
				handle.point.localPosition = Vector3.down * edge;
				break;
			default:
				handle.point.localPosition = Vector3.zero;
				break;
		}
	}
}
