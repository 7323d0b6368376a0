// Stand-in for the car physics package: plain components, no driving model.
using UnityEngine;

public class CarControl : MonoBehaviour { }

public class CarCameras : MonoBehaviour { }

public class CarSettings : MonoBehaviour { }

public class CarAntiRollBar : MonoBehaviour { }

public class CarDamage : MonoBehaviour { }

public class CarExternalInputRandom : MonoBehaviour { }

public class CarSound : MonoBehaviour { }

public class CarVisuals : MonoBehaviour
{
	public GameObject interiorRoot;
	public GameObject exteriorRoot;
	public Color bodyColor = Color.white;

	public void SetCarColor(Color color) => bodyColor = color;
}
