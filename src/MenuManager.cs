using UnityEngine;

public enum MenuAbsState { MainMenu, About }

public enum MenuOverlayState { None, GameOptions, ChangeControls }

/// <summary>
/// Shows one abs-state screen at a time, and at most one overlay over it; each screen is the
/// manager's child named after its state.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;
    public static MenuOverlayState overlayState;

    private void Awake()
    {
        instance = this;
        // No overlay shows when the menu wakes; one left over from an earlier scene would block Back.
        overlayState = MenuOverlayState.None;
    }

    // STATES
    public static void AbsStateSwitcher(MenuAbsState _state)
    {
        ShowOnly(_state);
    }

    public static void OverlayStateSwitcher(MenuOverlayState _state)
    {
        overlayState = _state;
        ShowOnly(_state);
    }

    /// <summary>
    /// None has no screen, so it hides all overlays.
    /// </summary>
    private static void ShowOnly<T>(T _state) where T : System.Enum
    {
        foreach (T _screenState in System.Enum.GetValues(typeof(T)))
        {
            Transform _screen = instance.transform.Find(_screenState.ToString());
            if (_screen != null)
            {
                _screen.gameObject.SetActive(_screenState.Equals(_state));
            }
        }
    }
}
