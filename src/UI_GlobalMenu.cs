using UnityEngine;

/// <summary>
/// isOpen is true while this object is active.
/// </summary>
public class UI_GlobalMenu : MonoBehaviour
{
    public static bool isOpen;

    private void OnEnable()
    {
        isOpen = true;
    }

    private void OnDisable()
    {
        isOpen = false;
    }
}
