/*
 * Generator that scales bird spawning by the current element's difficulty. Init picks a horizontal
 * offset and lerps spacing, count and speed before the base setup. SetSpawnLocation places each
 * spawn, and PostInstantiate aims the new bird at the player.
 */
using UnityEngine;
public class BirdGenerator : Generator 
{
    public Vector2 minMaxSpacing;
    public Vector2 minMaxCount;
    public Vector2 minMaxSpeed;

    private float birdSpeed;
    public override void Init()
    {
        float offset = Random.Range(-elementGenerator.maxDistanceFromCenter, elementGenerator.maxDistanceFromCenter);
        handle.point.localPosition = new Vector3(offset, 0, 0);

        float currentDifficulty = GetDifficulty();

        spacing = Mathf.Lerp(minMaxSpacing.x, minMaxSpacing.y, currentDifficulty);
        // Mathf.Lerp clamps difficulty to 0..1, so difficulty 0.5 with minMaxCount (4, 10) gives 7
        // birds.
        maxCount = Mathf.RoundToInt( Mathf.Lerp(minMaxCount.x, minMaxCount.y, currentDifficulty));
        birdSpeed = Mathf.Lerp(minMaxSpeed.x, minMaxSpeed.y, currentDifficulty);

        base.Init();
    }
    protected override void PostInstantiate(Transform go)
    {
        Bird birdScript = go.GetComponent<Bird>();
        birdScript.startingPoint = go.position;
        // The player's position is read at spawn time, so each bird flies toward where the player
        // was then.
        birdScript.finalPoint = LevelController.playerTransform.position;
        birdScript.speed = birdSpeed;
    }

    public override void SetSpawnLocation()
    {
        float offset = Random.Range(-elementGenerator.maxDistanceFromCenter, elementGenerator.maxDistanceFromCenter);
        handle.point.localPosition = Vector3.up * offset;

        handle.rotate.localEulerAngles = Vector3.forward * currentRotation;

        // Advancing the angle after each spawn steps successive birds around a spiral.
        currentRotation += elementGenerator.spiralIncrementAngle;
    }

    private float GetDifficulty()
    {
        return elementGenerator.elementProperties[(int)elementGenerator.currentElementType].difficulty;
    }
}
