/*
 * Runs the control-remapping screen. Three tabs switch between joystick, keyboard and mouse
 * binding panels, and Back input or the back button returns to the game options overlay. Other
 * code opens a timed remap prompt through the static instance. On enable it rebuilds the three
 * input maps, shows the joystick panel, restores selection one frame later and turns off the Menu
 * maps of every player except the current one; on disable it turns them back on for all players.
 * While the prompt is open, and for 0.1 seconds after it closes, Back input is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class UI_ChangeControls : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and not cleared on disable, so it keeps pointing at the last instance that
    /// woke.
    /// </summary>
    public static UI_ChangeControls instance;

    /// <summary>
    /// The button MakeSelectionRoutine hands to the EventSystem. This class only sets it once, to
    /// the joystick tab, in GetInputComponents.
    /// </summary>
    [System.NonSerialized]
    public UI_Button lastSelected;

    /// <summary>
    /// Exactly one of the three panels is active after OnEnable or any tab handler.
    /// </summary>
    private GameObject pJoystick;
    private GameObject pKeyboard;
    private GameObject pMouse;

    // Tabs
    private UI_Button bJoystick;
    private UI_Button bKeyboard;
    private UI_Button bMouse;

    // Joystick
    private UI_Button bControllerX;
    private UI_Button bControllerFire;
    private UI_Button bControllerCommotion0;

    // Keyboard
    private UI_Button bKeyboardXRight;
    private UI_Button bKeyboardFire;
    private UI_Button bKeyboardCommotion0;

    // Mouse
    private UI_Button bMouseJump;
    private UI_Button bMouseFire;
    private UI_Button bMouseCommotion0;

    // Nav
    private UI_Button navBack;

    // remap prompt
    private bool remapPromptIsOpen;
    /// <summary>
    /// Shown and hidden by OpenRemapPrompt; the countdown bar inside it is timerBar.
    /// </summary>
    private GameObject remapPrompt;
    private RectTransform timerBar;
    /// <summary>
    /// Handle of the running countdown, kept so a restart can stop it.
    /// </summary>
    private Coroutine remapPromptTimeoutRoutine;
    /// <summary>
    /// True only while RemapPromptTimeoutRoutine is live, so StopCoroutine is called only on a
    /// handle that is still running.
    /// </summary>
    private bool isInRemapPromptTimeoutRoutine;

    /// <summary>
    /// Awake runs before OnEnable, and OnEnable uses the panels and lastSelected, so every
    /// transform.Find lookup has to happen here.
    /// </summary>
    private void Awake()
    {
        instance = this;

        this.GetInputComponents();
        this.GetNavigationComponents();
        this.GetRemapPromptComponents();
    }

    private void OnEnable()
    {
        // The maps are rebuilt on every enable, before any panel is shown.
        ControllerManager.BuildJoystickMap();
        ControllerManager.BuildKBMap();
        ControllerManager.BuildMouseMap();

        // Selection is deferred by a frame inside the coroutine rather than set here.
        StartCoroutine(this.MakeSelectionRoutine());

        this.pJoystick.SetActive(true);
        this.pKeyboard.SetActive(false);
        this.pMouse.SetActive(false);

        // disable other player buttons
        for (int i = 0; i < ControllerManager.rewiredPlayers.Length; i++)
        {
            // Only playerCurrent keeps its Menu map, so other controllers cannot drive this
            // screen. OnDisable re-enables Menu for every player, including any whose Menu map was
            // off before.
            if (i != ControllerManager.playerCurrent)
            {
                ControllerManager.rewiredPlayers[i].controllers.maps.SetMapsEnabled(false, "Menu");
            }
        }
    }

    /// <summary>
    /// Listeners are added in Start, which Unity runs once per object. Disabling and re-enabling
    /// the screen therefore does not stack duplicate handlers.
    /// </summary>
    private void Start()
    {
        this.InitInput();
        this.InitNavigation();
    }

    private void FixedUpdate()
    {
        this.InputFixedUpdate();
    }

    private void OnDisable()
    {
        // enable all player buttons
        for (int i = 0; i < ControllerManager.rewiredPlayers.Length; i++)
        {
            // Restores Menu maps for all players unconditionally.
            ControllerManager.rewiredPlayers[i].controllers.maps.SetMapsEnabled(true, "Menu");
        }
    }

    // INPUT
    private void GetInputComponents()
    {
        // lastSelected
        this.lastSelected = this.transform.Find("Panel_Main/Panel_Content/B_Joystick").GetComponent<UI_Button>();

        // panels
        this.pJoystick = this.transform.Find("Panel_Main/Panel_Content/Panel_Joystick").gameObject;
        // The panels are children of Panel_Content, beside the tabs that switch them.
        this.pKeyboard = this.transform.Find("Panel_Main/Panel_Content/Panel_Keyboard").gameObject;
        this.pMouse = this.transform.Find("Panel_Main/Panel_Content/Panel_Mouse").gameObject;

        // tabs
        this.bJoystick = this.transform.Find("Panel_Main/Panel_Content/B_Joystick").GetComponent<UI_Button>();
        // bJoystick resolves the same B_Joystick component that lastSelected holds.
        this.bKeyboard = this.transform.Find("Panel_Main/Panel_Content/B_Keyboard").GetComponent<UI_Button>();
        this.bMouse = this.transform.Find("Panel_Main/Panel_Content/B_Mouse").GetComponent<UI_Button>();

        // joystick
        this.bControllerX = this.transform.Find("Panel_Main/Panel_Content/Panel_Joystick/Panel_Left/RB_X/Button").GetComponent<UI_Button>();
        // The binding buttons here serve only as selectOnDown targets of the tabs.
        this.bControllerFire = this.transform.Find("Panel_Main/Panel_Content/Panel_Joystick/Panel_Mid/RB_Fire/Button").GetComponent<UI_Button>();
        this.bControllerCommotion0 = this.transform.Find("Panel_Main/Panel_Content/Panel_Joystick/Panel_Right/RB_Commotion0/Button").GetComponent<UI_Button>();

        // keyboard
        this.bKeyboardXRight = this.transform.Find("Panel_Main/Panel_Content/Panel_Keyboard/Panel_Left/RBD_X/B_Right").GetComponent<UI_Button>();
        this.bKeyboardFire = this.transform.Find("Panel_Main/Panel_Content/Panel_Keyboard/Panel_Mid/RB_Fire/Button").GetComponent<UI_Button>();
        this.bKeyboardCommotion0 = this.transform.Find("Panel_Main/Panel_Content/Panel_Keyboard/Panel_Right/RB_Commotion0/Button").GetComponent<UI_Button>();

        // mouse
        this.bMouseJump = this.transform.Find("Panel_Main/Panel_Content/Panel_Mouse/Panel_Left/RB_Jump/Button").GetComponent<UI_Button>();
        this.bMouseFire = this.transform.Find("Panel_Main/Panel_Content/Panel_Mouse/Panel_Mid/RB_Fire/Button").GetComponent<UI_Button>();
        this.bMouseCommotion0 = this.transform.Find("Panel_Main/Panel_Content/Panel_Mouse/Panel_Right/RB_Commotion0/Button").GetComponent<UI_Button>();
    }

    /// <summary>
    /// Only the three tabs get handlers: onClick switches the panel, and SelectedEvent plays the
    /// scroll sound.
    /// </summary>
    private void InitInput()
    {
        // primary device select
        this.bJoystick.onClick.AddListener(() => this.BJoystickHandler(this.bJoystick));
        this.bJoystick.SelectedEvent += this.OnButtonSelected;

        this.bKeyboard.onClick.AddListener(() => this.BKeyboardHandler(this.bKeyboard));
        this.bKeyboard.SelectedEvent += this.OnButtonSelected;

        this.bMouse.onClick.AddListener(() => this.BMouseHandler(this.bMouse));
        this.bMouse.SelectedEvent += this.OnButtonSelected;
    }

    private void InputFixedUpdate()
    {
        for (int i = 0; i < ControllerManager.rewiredPlayers.Length; i++)
        {
            // Any player's Back switches the overlay unless the prompt flag is set. GetButtonDown
            // is true only on the press itself, not while held.
            if (ControllerManager.rewiredPlayers[i].GetButtonDown("Back") && !remapPromptIsOpen)
            {
                AudioManager.instance.PlaySFX("sfx/UI_Back", gameObject);
                MenuManager.OverlayStateSwitcher(MenuOverlayState.GameOptions);
            }
        }
    }

    /// <summary>
    /// Clearing to null first matters because the EventSystem ignores a request to select the
    /// object that is already selected. The second call is then a real change, so the button's
    /// OnSelect runs again.
    /// </summary>
    private IEnumerator MakeSelectionRoutine()
    {
        // wait a frame for event system to clear selections
        yield return null;

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(lastSelected.gameObject);
    }

    // tab selection
    private void BJoystickHandler(Button target)
    {
        // Shows the joystick panel and rebuilds all three tab navigations. Left and right always
        // cycle Joystick→Keyboard→Mouse and wrap; only the Down targets change with the panel.
        AudioManager.instance.PlaySFX("sfx/UI_Select", gameObject);

        // panels
        this.pJoystick.SetActive(true);
        this.pKeyboard.SetActive(false);
        this.pMouse.SetActive(false);
            
        // Here Down from the Joystick, Keyboard and Mouse tabs goes to the joystick panel's X,
        // Fire and Commotion0 buttons.
        this.bJoystick.navigation = new UnityEngine.UI.Navigation() {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bMouse, 
			selectOnRight = bKeyboard,
			selectOnDown = bControllerX
        };
        this.bKeyboard.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bJoystick,
            selectOnRight = bMouse,
            selectOnDown = bControllerFire
        };
        this.bMouse.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bKeyboard,
            selectOnRight = bJoystick,
            selectOnDown = bControllerCommotion0
        };
    }

    /// <summary>
    /// Same pattern for the keyboard panel. For example, Down from the Joystick tab now lands on
    /// bKeyboardXRight instead of bControllerX.
    /// </summary>
    private void BKeyboardHandler(Button target)
    {
        AudioManager.instance.PlaySFX("sfx/UI_Select", gameObject);

        // panels
        this.pJoystick.SetActive(false);
        this.pKeyboard.SetActive(true);
        this.pMouse.SetActive(false);

        this.bJoystick.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bMouse,
            selectOnRight = bKeyboard,
            selectOnDown = bKeyboardXRight
        };
        this.bKeyboard.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bJoystick,
            selectOnRight = bMouse,
            selectOnDown = bKeyboardFire
        };
        this.bMouse.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bKeyboard,
            selectOnRight = bJoystick,
            selectOnDown = bKeyboardCommotion0
        };
    }

    /// <summary>
    /// Same pattern for the mouse panel, with Down going to Jump, Fire and Commotion0.
    /// </summary>
    private void BMouseHandler(Button target)
    {
        AudioManager.instance.PlaySFX("sfx/UI_Select", gameObject);

        // panels
        this.pJoystick.SetActive(false);
        this.pKeyboard.SetActive(false);
        this.pMouse.SetActive(true);

        this.bJoystick.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bMouse,
            selectOnRight = bKeyboard,
            selectOnDown = bMouseJump
        };
        this.bKeyboard.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bJoystick,
            selectOnRight = bMouse,
            selectOnDown = bMouseFire
        };
        this.bMouse.navigation = new UnityEngine.UI.Navigation()
        {
            mode = Navigation.Mode.Explicit,
            selectOnLeft = bKeyboard,
            selectOnRight = bJoystick,
            selectOnDown = bMouseCommotion0
        };
    }

    /// <summary>
    /// Attached to the tabs' SelectedEvent; a sound plays on selection only, not on deselection.
    /// </summary>
    private void OnButtonSelected(bool _selected)
    {
        if (_selected)
        {
            AudioManager.instance.PlaySFX("sfx/UI_Scroll", gameObject);
        }
    }

    // NAV
    private void GetNavigationComponents()
    {
        this.navBack = transform.Find("Navigation/Anchor/Nav_Back").GetComponent<UI_Button>();
    }

    private void InitNavigation()
    {
        this.navBack.onClick.AddListener(() => this.NavBackHandler(this.navBack));
    }

    /// <summary>
    /// Goes back to the game options overlay, the same as the Back button.
    /// </summary>
    private void NavBackHandler(Button target)
    {
        AudioManager.instance.PlaySFX("sfx/UI_Back", gameObject);
        MenuManager.OverlayStateSwitcher(MenuOverlayState.GameOptions);
    }

    // REMAP PROMPT
    private void GetRemapPromptComponents()
    {
        // default player remap prompt
        this.remapPrompt = transform.Find("RemapPrompt").gameObject;
        // Its width is driven each frame by RemapPromptTimeoutRoutine; its height stays 20.
        this.timerBar = transform.Find("RemapPrompt/Container/Panel/Timer/Bar").GetComponent<RectTransform>();
    }

    /// <summary>
    /// Public entry for other code, and also called by the countdown when it runs out.
    /// </summary>
    public void OpenRemapPrompt(bool _open)
    {
        if (_open)
        {
            // Blocks Back in InputFixedUpdate until 0.1 seconds after the prompt is closed.
            this.remapPromptIsOpen = true;
            this.remapPrompt.SetActive(true);
            // Stops any countdown already running first, so reopening always restarts from full
            // width.
            StartRemapPromptTimeoutRoutine(true);
        }
        else
        {
            // remapPromptIsOpen is deliberately still true here; SetRemapPromptIsOpenRoutine
            // clears it later.
            this.remapPrompt.SetActive(false);
            StartRemapPromptTimeoutRoutine(false);

            // make sure to restore UI selection - due to odd timing
            StartCoroutine(this.MakeSelectionRoutine());

            // to prevent rewired from messing input across UIs
            StartCoroutine(this.SetRemapPromptIsOpenRoutine());
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the flag stays set.
    /// </summary>
    private IEnumerator SetRemapPromptIsOpenRoutine()
    {
        yield return new WaitForSeconds(0.1f);
        remapPromptIsOpen = false;
    }

    /// <summary>
    /// The stop step runs for both values of _start; with false the method only stops the
    /// countdown.
    /// </summary>
    private void StartRemapPromptTimeoutRoutine(bool _start)
    {
        // stop previous if needed
        if (isInRemapPromptTimeoutRoutine)
        {
            StopCoroutine(this.remapPromptTimeoutRoutine);
            this.isInRemapPromptTimeoutRoutine = false;
        }

        // start new
        if (_start)
        {
            this.remapPromptTimeoutRoutine = StartCoroutine(this.RemapPromptTimeoutRoutine());
        }
    }

    /// <summary>
    /// Shrinks the bar linearly from 800 to 0 wide over inputMapperTimeout seconds, then closes the
    /// prompt. For example, with a 4 second timeout, after 1 second the normalized time is 0.25 and
    /// the width is 600. If the timeout is zero or less, the loop never runs and the prompt closes
    /// at once.
    /// </summary>
    private IEnumerator RemapPromptTimeoutRoutine()
    {
        // Set in the body, which runs synchronously up to the first yield when StartCoroutine is
        // called.
        this.isInRemapPromptTimeoutRoutine = true;

        float _time = 0;
        float _timeNormalized = 0f;

        while (_time < ControllerManager.inputMapperTimeout)
        {
            _timeNormalized = _time / ControllerManager.inputMapperTimeout;
            timerBar.sizeDelta = new Vector2(Mathf.Lerp(800f, 0f, _timeNormalized), 20f);

            // Time.deltaTime is scaled, so the countdown freezes while the game is paused through
            // timeScale.
            _time += Time.deltaTime;
            yield return null;
        }

        // The loop ends before drawing its final value, so the bar is snapped to empty here.
        timerBar.sizeDelta = new Vector2(0f, 20f);

        this.OpenRemapPrompt(false);
        this.isInRemapPromptTimeoutRoutine = false;
    }
}
