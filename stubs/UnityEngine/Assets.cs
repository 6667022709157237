// Stand-in for the Unity engine's assets and their users: Resources, RenderTexture, Sprite, Camera,
// SkinnedMeshRenderer, Material, Shader, AudioClip and AudioSource. Nothing is drawn; a played sound
// is written as a line on standard output, in place of the speakers.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The asset in Resources/ beside the program whose path without extension is path,
        /// or null where there is none.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(files[0]);
            return Path.GetExtension(files[0]) == ".wav" ? new AudioClip { name = name } : new RenderTexture { name = name };
        }
    }

    public class RenderTexture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            System.Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material[] materials { get; set; }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();

        public void SetFloat(string name, float value) => this.properties[Shader.PropertyToID(name)] = value;

        public float GetFloat(string name) => (float)this.properties[Shader.PropertyToID(name)];

        public void SetColor(int nameID, Color value) => this.properties[nameID] = value;

        public Color GetColor(string name) => (Color)this.properties[Shader.PropertyToID(name)];
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
            {
                id = ids[name] = ids.Count;
            }
            return id;
        }
    }
}
