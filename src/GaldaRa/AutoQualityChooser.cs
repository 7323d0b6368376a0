using UnityEngine;

namespace GaldaRa
{
	public class AutoQualityChooser : MonoBehaviour
	{
		// Frames per second, measured every frame.
		public float currentFramerate;

		void Update()
		{
			if (Time.deltaTime > 0)
				currentFramerate = 1 / Time.deltaTime;
		}
	}
}
