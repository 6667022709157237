// Stand-in for Rewired, the input plug-in: players, their controller maps and the buttons bound in
// them. The host gives each player its maps, and presses and releases elements on it between frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick }

    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            private readonly List<Player> all = new List<Player>();

            /// <summary>The game's players; the host fills this list.</summary>
            public IList<Player> GetPlayers() => this.all;
        }
    }

    public class ActionElementMap
    {
        public ActionElementMap(string actionDescriptiveName, string elementIdentifierName)
        {
            this.actionDescriptiveName = actionDescriptiveName;
            this.elementIdentifierName = elementIdentifierName;
        }

        public string actionDescriptiveName { get; }

        public string elementIdentifierName { get; }
    }

    public class ControllerMap
    {
        public ControllerMap(string categoryName, ControllerType controllerType, params ActionElementMap[] maps)
        {
            this.categoryName = categoryName;
            this.controllerType = controllerType;
            this.AllMaps = maps;
        }

        public string categoryName { get; }

        public ControllerType controllerType { get; }

        public bool enabled { get; set; } = true;

        public IList<ActionElementMap> AllMaps { get; }
    }

    public class Player
    {
        // held elements, with the frame in which each press began
        private readonly Dictionary<string, int> held = new Dictionary<string, int>();

        public Player(int id, params ControllerMap[] maps)
        {
            this.id = id;
            this.controllers = new ControllerHelper { maps = new ControllerHelper.MapHelper(maps) };
        }

        public int id { get; }

        public ControllerHelper controllers { get; }

        /// <summary>True while an element bound to the action in an enabled map is held.</summary>
        public bool GetButton(string actionName) => this.HeldSince(actionName).Any();

        /// <summary>True only in the frame in which the press began.</summary>
        public bool GetButtonDown(string actionName) => this.HeldSince(actionName).Contains(Time.frameCount);

        private IEnumerable<int> HeldSince(string actionName) =>
            from map in this.controllers.maps.all
            where map.enabled
            from element in map.AllMaps
            where element.actionDescriptiveName == actionName && this.held.ContainsKey(element.elementIdentifierName)
            select this.held[element.elementIdentifierName];

        /// <summary>A press made between frames begins in the next frame.</summary>
        public void Press(string elementIdentifierName) => this.held.TryAdd(elementIdentifierName, Time.frameCount + 1);

        public void Release(string elementIdentifierName) => this.held.Remove(elementIdentifierName);

        public sealed class ControllerHelper
        {
            public MapHelper maps { get; internal set; }

            public sealed class MapHelper
            {
                internal readonly ControllerMap[] all;

                internal MapHelper(ControllerMap[] all)
                {
                    this.all = all;
                }

                public void SetMapsEnabled(bool state, string categoryName)
                {
                    foreach (ControllerMap map in this.all.Where(map => map.categoryName == categoryName))
                    {
                        map.enabled = state;
                    }
                }

                public IEnumerable<ControllerMap> GetAllMaps(ControllerType controllerType) => this.all.Where(map => map.controllerType == controllerType);
            }
        }
    }
}
