using UnityEngine;

/// <summary>
/// Follows its spline only while playing.
/// </summary>
public class CurvyFollowSplineController : CurvyFollowSplineAndLookAtTarget
{
	private bool _playing;

	public void Play()
	{
		_playing = true;
	}

	public void Stop()
	{
		_playing = false;
	}

	public void Restart()
	{
		TF = 0;
		if (Spline)
			Transform.position = Spline.Interpolate(0);
	}

	public bool IsFinalized()
	{
		return TF >= 1;
	}

	public override void Refresh()
	{
		if (_playing)
			base.Refresh();
	}
}
