using UnityEngine;

/// <summary>
/// Marks a car as taking part in the chat; an online car gets one.
/// </summary>
public class Chat : MonoBehaviour
{
}
