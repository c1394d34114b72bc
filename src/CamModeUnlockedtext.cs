using UnityEngine;

/// <summary>
/// Marks the camera-mode button's Text, which GameManager finds to show "Unlocked".
/// </summary>
public class CamModeUnlockedtext : MonoBehaviour
{
}
