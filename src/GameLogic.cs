using UnityEngine;

public class GameLogic : MonoBehaviour
{
	// The local player's car.
	public GameObject car;
}
