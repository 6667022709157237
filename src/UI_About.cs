/*
 * Returns from the about screen to the main menu, either when a controller's Back button is held
 * or when the on-screen back button is clicked. Both paths end in the same NavBack call. Awake
 * looks up and wires the button, and the controller poll runs every physics step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public class UI_About : MonoBehaviour
{
    // Nav
    private UI_Button bNavBack;

    private void Awake()
    {
        this.NavigationAwake();
    }

    private void FixedUpdate()
    {
        this.InputFixedUpdate();
    }

    private void InputFixedUpdate()
    {
        // Controller Back is ignored while the virtual keyboard, the global menu or any menu
        // overlay is showing.
        if (!UI_VirtualKeyboard.isOpen && !UI_GlobalMenu.isOpen && MenuManager.overlayState == MenuOverlayState.None)
        {
            for (int i = 0; i < ControllerManager.rewiredPlayers.Length; i++)
            {
                // GetButton is true for as long as the button is held, not just on the press.
                // NavBack can therefore run on several consecutive physics steps, and once for
                // each player holding it.
                if (ControllerManager.rewiredPlayers[i].GetButton("Back"))
                {
                    this.NavBack();
                }
            }
        }
    }

    // NAV
    private void NavigationAwake()
    {
        // nav back
        this.bNavBack = base.transform.Find("Navigation/Anchor/Nav_Back").GetComponent<UI_Button>();
        // The handler receives the button but only forwards to NavBack.
        this.bNavBack.onClick.AddListener(() => this.BNavBackHandler(this.bNavBack));
    }

    private void BNavBackHandler(Button target)
    {
        this.NavBack();
    }

    private void NavBack()
    {
        MenuManager.AbsStateSwitcher(MenuAbsState.MainMenu);
    }
}
