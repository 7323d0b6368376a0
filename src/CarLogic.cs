using UnityEngine;

public class CarLogic : MonoBehaviour
{
}
