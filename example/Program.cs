/*
 * Builds the scene with Scene.Load and then runs five checks in order, printing the state each one
 * leaves. Load has to come first, because it wakes the scripts that fill the static fields read
 * here, such as MenuManager.instance and ControllerManager.rewiredPlayers. Input is given by
 * pressing elements on Rewired players between frames. Engine.RunFrame then lets the scripts'
 * Start, FixedUpdate and coroutines react. Results are read back by finding objects under the menu
 * by path.
 */
using System;
using balmy;
using UdpKit;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does the engine's part: loads the scene, then drives the scripts with Rewired input and engine
/// frames, printing what the screen shows after each step.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Transform menu = MenuManager.instance.transform;
        Rewired.Player player0 = ControllerManager.rewiredPlayers[0];
        Rewired.Player player1 = ControllerManager.rewiredPlayers[1];

        // 1. About, then player 1's Back
        MenuManager.AbsStateSwitcher(MenuAbsState.About);
        // Player 1's Menu map binds Back to the joystick's "B". Press dates the press to the next
        // frame, so GetButtonDown is true only during the single RunFrame below. Releasing right
        // after keeps Back from counting as held in later frames.
        player1.Press("B");
        Engine.RunFrame();
        player1.Release("B");
        Console.WriteLine("1. About, Back: main menu shows " + menu.Find("MainMenu").gameObject.activeSelf + ", About shows " + menu.Find("About").gameObject.activeSelf);

        // 2. Controls screen, keyboard tab, remap prompt, then player 0's Back
        MenuManager.OverlayStateSwitcher(MenuOverlayState.ChangeControls);
        // The switcher has just activated ChangeControls, which runs its scripts' Awake and
        // OnEnable. Start runs only in this frame, before the tab is clicked.
        Engine.RunFrame();
        menu.Find("ChangeControls/Panel_Main/Panel_Content/B_Keyboard").GetComponent<UI_Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        Console.WriteLine("2. Keyboard tab: keyboard panel shows " + menu.Find("ChangeControls/Panel_Main/Panel_Content/Panel_Keyboard").gameObject.activeSelf + ", " + ControllerManager.kbMap.Count + " keyboard bindings");
        UI_ChangeControls.instance.OpenRemapPrompt(true);
        GameObject remapPrompt = menu.Find("ChangeControls/RemapPrompt").gameObject;
        RectTransform bar = remapPrompt.transform.Find("Container/Panel/Timer/Bar").GetComponent<RectTransform>();
        // Runs frames until the prompt deactivates itself. At 0.02 s per frame, a line every 50
        // frames is one per second, and frame 0 prints before any frame has run.
        for (int frame = 0; remapPrompt.activeSelf; frame++)
        {
            if (frame % 50 == 0)
            {
                Console.WriteLine("   remap prompt open at " + Time.time.ToString("F2") + " s, timer bar " + bar.sizeDelta.x.ToString("F0") + " wide");
            }
            Engine.RunFrame();
        }
        Console.WriteLine("   remap prompt closed by itself at " + Time.time.ToString("F2") + " s");
        // Back works again 0.1 s after the prompt closes
        Engine.RunFrame(10);
        // Player 0's Menu map binds Back to the keyboard's "Escape", not "B".
        player0.Press("Escape");
        Engine.RunFrame();
        player0.Release("Escape");
        Console.WriteLine("   Back: game options show " + menu.Find("GameOptions").gameObject.activeSelf + ", controls show " + menu.Find("ChangeControls").gameObject.activeSelf);

        // 3. Loading/waiting panel on a server
        NetworkManager.NetworkState = NetworkState.Server;
        UI_ClientStatus.instance.SetClientStatusEnabled(true);
        Console.WriteLine("3. Client status: " + Scene.root.transform.Find("ClientStatus/Container/Panel/T_Message").GetComponent<UnityEngine.UI.Text>().text);

        // 4. Drone preview of player match id 3
        UI_DronePreview preview = Scene.DronePreview();
        // Scene.DronePreview builds the mesh with its two materials and the Camera before adding
        // and waking the script, so Init runs on a preview that is already awake.
        preview.Init(PlayerPreviewPosition.PlayerOptions, 3, false, "");
        Console.WriteLine("4. Drone preview at " + preview.transform.position + ", rendering into " + preview.transform.Find("Camera").GetComponent<Camera>().targetTexture.name);

        // 5. Lobby token through a packet
        UdpPacket packet = new UdpPacket();
        new LobbyToken("Friday night", "public", "NZ", false, 1, 2, 6, 4, true).Write(packet);
        // Reads continue from where the write stopped. Without rewinding to 0, the first
        // ReadString would hit the end of the stream.
        packet.Position = 0;
        LobbyToken token = new LobbyToken();
        token.Read(packet);
        Console.WriteLine($"5. Lobby token read back: {token.LobbyName}, {token.LobbyType}, {token.CountryCode}, in progress {token.MatchInProgress}, game type {token.GameType}, players {token.PlayersMin}-{token.PlayersMax}, {token.PlayersConnected} connected, teams {token.TeamsEnabled}");
    }
}
