// Stand-in for the Curvy spline plug-in: a spline through its child transforms and a component
// that moves along it.
using System;
using System.Linq;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public class LabelAttribute : Attribute
	{
		public string Tooltip { get; set; }
	}

	/// <summary>Control points are the child transforms, in order, joined by straight lines.</summary>
	public class CurvySpline : MonoBehaviour
	{
		Vector3[] Points => Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i).position).ToArray();

		public float Length
		{
			get
			{
				Vector3[] p = Points;
				return Enumerable.Range(1, p.Length - 1).Sum(i => (p[i] - p[i - 1]).magnitude);
			}
		}

		/// <summary>The point at the fraction tf (0..1) of the length.</summary>
		public Vector3 Interpolate(float tf)
		{
			Vector3[] p = Points;
			float distance = Mathf.Clamp01(tf) * Length;
			for (int i = 1; i < p.Length; i++)
			{
				float segment = (p[i] - p[i - 1]).magnitude;
				if (distance <= segment && segment > 0)
					return Vector3.Lerp(p[i - 1], p[i], distance / segment);
				distance -= segment;
			}
			return p[p.Length - 1];
		}
	}

	/// <summary>Moves Transform along Spline at Speed units a second; TF is the place (0..1).</summary>
	public class FollowSpline : MonoBehaviour
	{
		public CurvySpline Spline;
		public float Speed = 1;
		public float TF;

		public Transform Transform => transform;

		void Update() => Refresh();

		public virtual void Refresh()
		{
			if (!Spline)
				return;
			TF = Mathf.Min(1, TF + Speed * Time.deltaTime / Spline.Length);
			Transform.position = Spline.Interpolate(TF);
		}
	}
}
