/*
 * Drives the menus and widgets of a loaded scene and checks what they show and report. xUnit
 * builds a new instance for each test, so the constructor gives every test its own Scene.Load,
 * after which it takes the first two Rewired players. Tests act in one of two ways: they press
 * elements on a player and advance Engine.RunFrame, or they call UI handlers and menu state
 * switchers directly. They then assert which objects are active in the hierarchy, what the
 * EventSystem has selected, or which values and events changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, each on a freshly loaded scene, as the program runs it.</summary>
public class JobTests
{
    private readonly Player player0;
    private readonly Player player1;

    public JobTests()
    {
        Scene.Load();
        this.player0 = ControllerManager.rewiredPlayers[0];
        this.player1 = ControllerManager.rewiredPlayers[1];
    }

    /// <summary>
    /// Paths are slash-separated below Scene.root. Shows prefixes MenuManager and uses
    /// activeInHierarchy, so a menu counts as shown only when it and every parent are active.
    /// </summary>
    private static GameObject Find(string path) => Scene.root.transform.Find(path).gameObject;

    private static bool Shows(string menuPath) => Find("MenuManager/" + menuPath).activeInHierarchy;

    /// <summary>
    /// The stub's event data holds no state, so a fresh instance per call carries nothing between
    /// handlers.
    /// </summary>
    private static PointerEventData Pointer() => new PointerEventData(EventSystem.current);

    // Presses an element for one frame.
    private static void Tap(Player player, string element)
    {
        player.Press(element);
        // The release comes after the frame, so the frame run here sees the element down.
        Engine.RunFrame();
        player.Release(element);
    }

    [Fact]
    public void AboutGoesBackToTheMainMenu()
    {
        MenuManager.AbsStateSwitcher(MenuAbsState.About);
        // With GlobalMenu active, the B tap must leave About open; only once GlobalMenu is hidden
        // does the same tap return to MainMenu.
        Find("GlobalMenu").SetActive(true);
        Tap(this.player1, "B");
        Assert.True(Shows("About"));

        Find("GlobalMenu").SetActive(false);
        Tap(this.player1, "B");
        Assert.True(Shows("MainMenu") && !Shows("About"));

        // The state is set to About again because the previous B tap already left it; this checks
        // the on-screen back button separately.
        MenuManager.AbsStateSwitcher(MenuAbsState.About);
        Find("MenuManager/About/Navigation/Anchor/Nav_Back").GetComponent<UI_Button>().OnPointerClick(Pointer());
        Assert.True(Shows("MainMenu") && !Shows("About"));
    }

    [Fact]
    public void ControlsScreenShowsTheCurrentPlayersBindingsAndGoesBack()
    {
        MenuManager.OverlayStateSwitcher(MenuOverlayState.ChangeControls);
        // The joystick tab is the one open on entry.
        Assert.True(Shows("ChangeControls/Panel_Main/Panel_Content/Panel_Joystick") && !Shows("ChangeControls/Panel_Main/Panel_Content/Panel_Keyboard"));
        // These are the current player's bindings in map order: four joystick entries, five
        // keyboard entries, and a mouse map of four.
        Assert.Equal(new[] { "Left Stick X", "Right Trigger", "Left Shoulder", "A" }, ControllerManager.joystickMap.Select(map => map.elementIdentifierName));
        Assert.Equal(new[] { "Escape", "D", "J", "K", "Space" }, ControllerManager.kbMap.Select(map => map.elementIdentifierName));
        Assert.Equal(4, ControllerManager.mouseMap.Count);

        // B does not leave this screen; instead, selection lands on the B_Joystick tab.
        Tap(this.player1, "B");
        Assert.True(Shows("ChangeControls"));
        string tabs = "MenuManager/ChangeControls/Panel_Main/Panel_Content/";
        Assert.Same(Find(tabs + "B_Joystick"), EventSystem.current.currentSelectedGameObject);

        // Switching to the keyboard tab also repoints each tab's Down navigation into the keyboard
        // panel: Joystick to Panel_Left/RBD_X/B_Right, Keyboard to Panel_Mid/RB_Fire/Button, and
        // Mouse to Panel_Right/RB_Commotion0/Button.
        Find(tabs + "B_Keyboard").GetComponent<UI_Button>().OnPointerClick(Pointer());
        Assert.True(Shows("ChangeControls/Panel_Main/Panel_Content/Panel_Keyboard") && !Shows("ChangeControls/Panel_Main/Panel_Content/Panel_Joystick"));
        Assert.Equal(
            new[] { "Panel_Left/RBD_X/B_Right", "Panel_Mid/RB_Fire/Button", "Panel_Right/RB_Commotion0/Button" }.Select(path => Find(tabs + "Panel_Keyboard/" + path)),
            new[] { "B_Joystick", "B_Keyboard", "B_Mouse" }.Select(tab => Find(tabs + tab).GetComponent<UI_Button>().navigation.selectOnDown.gameObject));

        // Escape from player0 does leave, and the overlay state follows the visible menu.
        Tap(this.player0, "Escape");
        Assert.True(Shows("GameOptions") && !Shows("ChangeControls"));
        Assert.Equal(MenuOverlayState.GameOptions, MenuManager.overlayState);
        // B is read as the Back action straight after the press, with no frame run in between.
        this.player1.Press("B");
        Assert.True(this.player1.GetButton("Back"));
    }

    [Fact]
    public void RemapPromptTimesOutAndHoldsBackUntilShortlyAfter()
    {
        MenuManager.OverlayStateSwitcher(MenuOverlayState.ChangeControls);
        // One frame runs before the prompt opens.
        Engine.RunFrame();
        RectTransform bar = Find("MenuManager/ChangeControls/RemapPrompt/Container/Panel/Timer/Bar").GetComponent<RectTransform>();
        UI_ChangeControls.instance.OpenRemapPrompt(true);
        Assert.Equal(800f, bar.sizeDelta.x);
        // Escape is swallowed while the prompt is open: after Tap's frame plus 124 more, the
        // prompt is still shown.
        Tap(this.player0, "Escape");
        Engine.RunFrame(124);
        Assert.True(Shows("ChangeControls/RemapPrompt"));
        // After 125 frames the bar is halved from 800 to 400, so the full countdown takes about
        // 250 frames, which the timeout check below confirms.
        Assert.Equal(400f, bar.sizeDelta.x, 1f);

        // Opening again restarts the timeout instead of keeping the first one.
        UI_ChangeControls.instance.OpenRemapPrompt(true);
        Assert.Equal(800f, bar.sizeDelta.x);
        int frames = 0;
        // This counts the frames until the prompt closes itself after the restarted timeout.
        for (; Shows("ChangeControls/RemapPrompt"); frames++)
        {
            Engine.RunFrame();
        }
        Assert.Equal(ControllerManager.inputMapperTimeout, frames * Time.deltaTime, 0.05f);

        // Just after the prompt closes, Escape is still held back and ChangeControls stays open;
        // five frames later the same tap reaches GameOptions.
        Tap(this.player0, "Escape");
        Assert.True(Shows("ChangeControls"));
        Engine.RunFrame(5);
        Tap(this.player0, "Escape");
        Assert.True(Shows("GameOptions") && !Shows("ChangeControls"));
    }

    [Fact]
    public void LoadingPanelTellsLoadingFromWaitingAndHidesAtRoundStartAndMatchEnd()
    {
        GameObject container = Find("ClientStatus/Container");
        Text message = Find("ClientStatus/Container/Panel/T_Message").GetComponent<Text>();
        // Every NetworkState is tried. Values ordered at or before Tutorial show the loading text,
        // and later ones show the waiting text.
        foreach (NetworkState state in Enum.GetValues<NetworkState>())
        {
            NetworkManager.NetworkState = state;
            UI_ClientStatus.instance.SetClientStatusEnabled(true);
            Assert.True(container.activeSelf);
            Assert.Equal(state <= NetworkState.Tutorial ? "LOADING MAP/PLAYERS" : "WAITING FOR CLIENTS", message.text);
        }

        // The panel is enabled again between the two events, so the match-end check starts from a
        // visible container.
        EventManager.RoundStartEvent();
        Assert.False(container.activeSelf);
        UI_ClientStatus.instance.SetClientStatusEnabled(true);
        EventManager.MatchEndEvent();
        Assert.False(container.activeSelf);
    }

    [Fact]
    public void DronePreviewRendersItsSlotWithTheOutline()
    {
        UI_DronePreview preview = Scene.DronePreview();
        Camera camera = preview.transform.Find("Camera").GetComponent<Camera>();
        // Init with the PlayerOptions slot 3 binds the render texture named for that slot and
        // position, and sets the camera distance 3.678. Winnerboard moves the camera back to 5.5.
        preview.Init(PlayerPreviewPosition.PlayerOptions, 3, false, "");
        Assert.Equal("RT_PlayerOptionsPreview3", camera.targetTexture.name);
        Assert.Equal(new Vector3(30f, -100f, 0f), preview.transform.position);
        Assert.Equal(new Vector3(0f, 0.36f, 3.678f), camera.transform.localPosition);
        preview.Init(PlayerPreviewPosition.Winnerboard, 3, false, "");
        Assert.Equal(new Vector3(0f, 0.36f, 5.5f), camera.transform.localPosition);

        // Material index 1 on the drone mesh is the outline. Its width comes from
        // BomsyData.outlineSizePreview, and UpdateTeamColor writes its colour.
        Material outline = preview.transform.Find("visual/mesh_drone/Drone").GetComponent<SkinnedMeshRenderer>().materials[1];
        Assert.Equal(BomsyData.outlineSizePreview, outline.GetFloat("_OutlineWidth"));
        preview.UpdateTeamColor(new Color(1f, 0f, 0f, 1f));
        Assert.Equal(new Color(1f, 0f, 0f, 1f), outline.GetColor("_OutlineColor"));
    }

    [Fact]
    public void DisabledButtonIsGreyedAndSkipsSubmit()
    {
        UI_Button button = Find("MenuManager/ChangeControls/Panel_Main/Panel_Content/Panel_Joystick/Panel_Left/RB_X/Button").GetComponent<UI_Button>();
        button.Init();
        int submits = 0;
        button.SubmitEvent = () => submits++;
        List<bool> selected = new List<bool>();
        button.SelectedEvent += selected.Add;
        // There are three routes to a submit, and a pointer press counts as one of them.
        Action[] submitWays = { () => button.OnSubmit(Pointer()), () => button.OnPointerDown(Pointer()), button.VirtualSubmit };

        foreach (bool enabled in new[] { false, true })
        {
            // Disabled comes first: the image is tinted to 0.65 grey and none of the three routes
            // submits. Once enabled, the image is white again and each route submits exactly once.
            button.SetEnabled(enabled);
            Assert.Equal(enabled ? Color.white : new Color(0.65f, 0.65f, 0.65f, 1f), button.GetComponent<Image>().color);
            foreach (Action submit in submitWays)
            {
                int before = submits;
                submit();
                Assert.Equal(enabled ? 1 : 0, submits - before);
            }
        }

        // Selecting and then clearing through the EventSystem raises SelectedEvent with true, then
        // false.
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        EventSystem.current.SetSelectedGameObject(null);
        Assert.Equal(new[] { true, false }, selected);
    }

    [Fact]
    public void CharacterSettingShowsItsEntryAndReportsItsIndex()
    {
        UI_ButtonCharacterSetting setting = Scene.CharacterSetting();
        Image imageLock = setting.transform.Find("Image_Lock").GetComponent<Image>();
        // Index 4 is what the events report later. The last argument decides the lock: false shows
        // the lock image, and true hides it.
        setting.Init(4, "Headgear", false);
        Assert.Equal("Headgear", setting.transform.Find("TextContainer/T_Prefix").GetComponent<Text>().text);
        Assert.True(imageLock.enabled);
        setting.Init(4, "Headgear", true);
        Assert.False(imageLock.enabled);

        setting.UpdateText("Hat", "Top hat");
        Assert.Equal(("Hat", "Top hat"), (setting.transform.Find("TextContainer/T_Prefix").GetComponent<Text>().text, setting.transform.Find("TextContainer/T_Name").GetComponent<Text>().text));
        Sprite sprite = new Sprite();
        setting.UpdateSprite(sprite);
        Assert.Same(sprite, setting.GetComponent<Image>().sprite);

        // Each entry is (index, selected, hovered). EventSystem selection reports hovered false,
        // pointer enter and exit report true, and VirtualSelect reports a plain selection.
        List<(int, bool, bool)> selected = new List<(int, bool, bool)>();
        setting.SelectedEvent = (index, isSelected, hovered) => selected.Add((index, isSelected, hovered));
        EventSystem.current.SetSelectedGameObject(setting.gameObject);
        EventSystem.current.SetSelectedGameObject(null);
        setting.OnPointerEnter(Pointer());
        setting.OnPointerExit(Pointer());
        setting.VirtualSelect();
        Assert.Equal(new[] { (4, true, false), (4, false, false), (4, true, true), (4, false, true), (4, true, false) }, selected);

        List<int> submitted = new List<int>();
        // The handler receives the setting itself together with its index, and -1 would record a
        // different button. All three submit routes must give 4.
        setting.SubmitEvent = (button, index) => submitted.Add(button == setting ? index : -1);
        setting.OnSubmit(Pointer());
        setting.OnPointerDown(Pointer());
        setting.VirtualSubmit();
        Assert.Equal(new[] { 4, 4, 4 }, submitted);
    }
}
