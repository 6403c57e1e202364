// Stand-in for the Unity engine: physics, rendering, animation, resources and UI components, with
// no physics step and nothing drawn. Only the members that the game's scripts, the example and the
// tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>Adds the force to velocity, as for a mass of 1.</summary>
        public void AddForce(Vector2 force)
        {
            velocity += force;
        }

        public void MovePosition(Vector2 position)
        {
            transform.position = position;
        }
    }

    public class Collider2D : Component
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        /// <summary>The "_Color" property.</summary>
        public Color color;

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color") color = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Material material = new Material();
    }

    public class Animator : Component
    {
        public float speed = 1;
        /// <summary>Triggers set and not yet taken; the host reads and clears them.</summary>
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Animation : Component
    {
        public bool isPlaying;
    }

    /// <summary>Reads the game's Resources folder, copied beside the built assemblies.</summary>
    public static class Resources
    {
        static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        /// <summary>A Sprite for each file in the folder, sorted by file name and named after it.</summary>
        public static Object[] LoadAll(string path)
        {
            return Directory.GetFiles(Folder(path)).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        /// <summary>A prefab named after the file, not in the scene; null where there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.GetDirectoryName(Folder(path));
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0) return null;
            GameObject prefab = new GameObject(Path.GetFileName(path));
            Scene.objects.Remove(prefab);
            return prefab as T;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
