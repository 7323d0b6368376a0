/*
 * A Curvy FollowSpline that, after each base refresh, turns its transform to face LookAtTarget
 * when one is set.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public class CurvyFollowSplineAndLookAtTarget : FollowSpline
{
	[Label(Tooltip = "The Transform to look at")]
	public Transform LookAtTarget;

	public override void Refresh()
	{
		base.Refresh();
		if (LookAtTarget)
		{
            this.Transform.LookAt(LookAtTarget);
		}
	}
}
