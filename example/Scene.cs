// Stands in for the game's Unity scene and prefabs: builds the objects that the scripts look up and
// switch, with the components they read, and sets them going as loading the scene would.
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    private static readonly System.Type[] button = { typeof(Image), typeof(UI_Button) };

    public static GameObject root { get; private set; }

    /// <summary>Destroys what an earlier Load made, then builds the scene under an inactive root and
    /// activates it, so Awake and OnEnable run as the engine runs them.</summary>
    public static void Load()
    {
        Object.Destroy(root);
        root = new GameObject("Scene");
        root.SetActive(false);

        ReInput.players.GetPlayers().Clear();
        ReInput.players.GetPlayers().Add(NewPlayer(0, ControllerType.Keyboard, "Escape"));
        ReInput.players.GetPlayers().Add(NewPlayer(1, ControllerType.Joystick, "B"));
        Make(root.transform, "ControllerManager", typeof(ControllerManager));
        Make(root.transform, "AudioManager", typeof(AudioManager));
        Make(root.transform, "EventSystem", typeof(EventSystem));

        Transform menu = Make(root.transform, "MenuManager", typeof(MenuManager)).transform;
        Make(menu, "MainMenu");
        Make(menu, "About/Navigation/Anchor/Nav_Back", button);
        Make(menu, "About", typeof(UI_About)).SetActive(false);
        Make(menu, "GameOptions").SetActive(false);

        foreach (string path in new[] {
            "B_Joystick", "B_Keyboard", "B_Mouse",
            "Panel_Joystick/Panel_Left/RB_X/Button",
            "Panel_Joystick/Panel_Mid/RB_Fire/Button",
            "Panel_Joystick/Panel_Right/RB_Commotion0/Button",
            "Panel_Keyboard/Panel_Left/RBD_X/B_Right",
            "Panel_Keyboard/Panel_Mid/RB_Fire/Button",
            "Panel_Keyboard/Panel_Right/RB_Commotion0/Button",
            "Panel_Mouse/Panel_Left/RB_Jump/Button",
            "Panel_Mouse/Panel_Mid/RB_Fire/Button",
            "Panel_Mouse/Panel_Right/RB_Commotion0/Button" })
        {
            Make(menu, "ChangeControls/Panel_Main/Panel_Content/" + path, button);
        }
        Make(menu, "ChangeControls/Navigation/Anchor/Nav_Back", button);
        Make(menu, "ChangeControls/RemapPrompt/Container/Panel/Timer/Bar", typeof(RectTransform));
        Make(menu, "ChangeControls/RemapPrompt").SetActive(false);
        Make(menu, "ChangeControls", typeof(UI_ChangeControls)).SetActive(false);

        Make(root.transform, "GlobalMenu", typeof(UI_GlobalMenu)).SetActive(false);
        Make(root.transform, "VirtualKeyboard", typeof(UI_VirtualKeyboard)).SetActive(false);
        Make(root.transform, "ClientStatus/Container/Panel/T_Message", typeof(Text));
        Make(root.transform, "ClientStatus/Container").SetActive(false);
        Make(root.transform, "ClientStatus", typeof(UI_ClientStatus));

        root.SetActive(true);
    }

    /// <summary>The drone preview prefab, made in the scene.</summary>
    public static UI_DronePreview DronePreview()
    {
        GameObject preview = Instantiate("DronePreview");
        Make(preview.transform, "visual/mesh_drone/Drone", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().materials = new[] { new Material(), new Material() };
        Make(preview.transform, "Camera", typeof(Camera));
        return Activate<UI_DronePreview>(preview);
    }

    /// <summary>The character setting entry prefab, made in the scene.</summary>
    public static UI_ButtonCharacterSetting CharacterSetting()
    {
        GameObject setting = Instantiate("CharacterSetting");
        setting.AddComponent<Image>();
        Make(setting.transform, "TextContainer/T_Prefix", typeof(Text));
        Make(setting.transform, "TextContainer/T_Name", typeof(Text));
        Make(setting.transform, "Image_Lock", typeof(Image));
        return Activate<UI_ButtonCharacterSetting>(setting);
    }

    /// <summary>Makes the objects of a path below parent that aren't there yet, and adds the
    /// components to the last.</summary>
    private static GameObject Make(Transform parent, string path, params System.Type[] components)
    {
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(parent);
            }
            parent = child;
        }
        foreach (System.Type component in components)
        {
            parent.gameObject.AddComponent(component);
        }
        return parent.gameObject;
    }

    // A new inactive object in the scene, for a prefab to be built in before its script wakes.
    private static GameObject Instantiate(string name)
    {
        GameObject instance = new GameObject(name);
        instance.SetActive(false);
        instance.transform.SetParent(root.transform);
        return instance;
    }

    // Adds the prefab's script and wakes it.
    private static T Activate<T>(GameObject instance) where T : Component
    {
        T script = instance.AddComponent<T>();
        instance.SetActive(true);
        return script;
    }

    private static Player NewPlayer(int id, ControllerType menuController, string backElement)
    {
        return new Player(id,
            Map("Menu", menuController, "Back", backElement),
            Map("Default", ControllerType.Joystick, "X", "Left Stick X", "Fire", "Right Trigger", "Commotion0", "Left Shoulder", "Jump", "A"),
            Map("Default", ControllerType.Keyboard, "X", "D", "Fire", "J", "Commotion0", "K", "Jump", "Space"),
            Map("Default", ControllerType.Mouse, "X", "Mouse Horizontal", "Fire", "Left Mouse Button", "Commotion0", "Right Mouse Button", "Jump", "Mouse Wheel"));
    }

    // A map of the category for the controller, from pairs of action and element names.
    private static ControllerMap Map(string category, ControllerType controllerType, params string[] actionsAndElements)
    {
        ActionElementMap[] maps = new ActionElementMap[actionsAndElements.Length / 2];
        for (int i = 0; i < maps.Length; i++)
        {
            maps[i] = new ActionElementMap(actionsAndElements[2 * i], actionsAndElements[2 * i + 1]);
        }
        return new ControllerMap(category, controllerType, maps);
    }
}
