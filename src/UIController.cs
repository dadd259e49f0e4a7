using UnityEngine;

/// <summary>
/// The game's on-screen UI; GameManager turns its object on and off.
/// </summary>
public class UIController : MonoBehaviour
{
}
