/*
 * Copies Rewired's players into a static array when woken. It then rebuilds three static binding
 * lists, one per controller type, from the maps of the player at index playerCurrent. Awake must
 * run before any Build call, because BuildMap indexes rewiredPlayers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rewired;

/// <summary>
/// Holds the Rewired players and the current player's bindings per controller type.
/// </summary>
public class ControllerManager : MonoBehaviour
{
    public static Player[] rewiredPlayers;
    public static int playerCurrent;
    public static float inputMapperTimeout = 5f;

    public static List<ActionElementMap> joystickMap = new List<ActionElementMap>();
    public static List<ActionElementMap> kbMap = new List<ActionElementMap>();
    public static List<ActionElementMap> mouseMap = new List<ActionElementMap>();

    private void Awake()
    {
        rewiredPlayers = ReInput.players.GetPlayers().ToArray();
    }

    // MAPS
    public static void BuildJoystickMap()
    {
        BuildMap(joystickMap, ControllerType.Joystick);
    }

    public static void BuildKBMap()
    {
        BuildMap(kbMap, ControllerType.Keyboard);
    }

    public static void BuildMouseMap()
    {
        BuildMap(mouseMap, ControllerType.Mouse);
    }

    private static void BuildMap(List<ActionElementMap> _map, ControllerType _controllerType)
    {
        // Cleared first, so a rebuild replaces the list rather than appending to it. Maps of every
        // category are taken: in the example scene, player 0's keyboard list gets Menu's
        // Back→Escape plus four Default bindings, five in all.
        _map.Clear();
        foreach (ControllerMap _controllerMap in rewiredPlayers[playerCurrent].controllers.maps.GetAllMaps(_controllerType))
        {
            _map.AddRange(_controllerMap.AllMaps);
        }
    }
}
