using UnityEngine;

/// <summary>
/// A car that can be given as a reward.
/// </summary>
public class InfoCar : MonoBehaviour
{
}
