/*
 * Eases a camera position toward a target, moving it a fixed fraction of the remaining gap on each
 * Update, and adds the same moved distance into v2Offset, with Y accumulated under the opposite
 * sign. SnapToTarget closes the whole gap at once. Initialize must run before any of these.
 */
using UnityEngine;

internal static class GameCamera
{
	private const float CHASE_RATE = 0.075f;

	public static GameVector v2Position;
	public static GameVector v2TargetPosition;
	public static GameVector v2Offset;
	
	public static void Initialize(GameVector v2Target)
	{
		v2Position = new GameVector(v2Target.fX, v2Target.fY);
		v2TargetPosition = new GameVector(v2Target.fX, v2Target.fY);
		v2Offset = new GameVector(0);
	}

	public static void Update()
	{
		// With the position at 100 and the target at 0, the first Update moves the position to
		// 92.5 and adds 7.5 to the offset, so each step shrinks by the same ratio.
		v2Offset.fX += (v2Position.fX - v2TargetPosition.fX) * CHASE_RATE;
		v2Offset.fY -= (v2Position.fY - v2TargetPosition.fY) * CHASE_RATE;

		v2Position.fX -= (v2Position.fX - v2TargetPosition.fX) * CHASE_RATE;
		v2Position.fY -= (v2Position.fY - v2TargetPosition.fY) * CHASE_RATE;
	}

	public static void SetTarget(GameVector v2Target)
	{
		v2TargetPosition = v2Target;
	}

	public static void SnapToTarget()
	{
		v2Offset.fX += (v2Position.fX - v2TargetPosition.fX);
		v2Offset.fY -= v2Position.fY - v2TargetPosition.fY;

		v2Position.fX -= v2Position.fX - v2TargetPosition.fX;
		v2Position.fY -= v2Position.fY - v2TargetPosition.fY;
	}

	public static float X()
	{
		return -v2Offset.fX;
	}
}
