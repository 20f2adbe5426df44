// Stands in for the Unity engine's tilemaps, scene manager and events, and for its UI and TextMeshPro packages.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Tilemaps
{
    public class TileBase
    {
    }

    public class Tile : TileBase
    {
        public Sprite sprite;
    }

    // Tiles on 1-unit cells from the origin.
    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public int GetUsedTilesCount() => tiles.Count;
        public Vector3Int WorldToCell(Vector3 position) => new Vector3Int((int)MathF.Floor(position.x), (int)MathF.Floor(position.y), 0);
        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(position);
            }
            else
            {
                tiles[position] = tile;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public readonly record struct Scene(string name)
    {
        public GameObject[] GetRootGameObjects() => GameObject.live.ToArray();
    }

    public static class SceneManager
    {
        // Scenes are not files here: the start registers the code that builds each one under its name.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Here the load runs at once: every live object is destroyed and the scene's build code
        /// runs before the call returns. Unity finishes a LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject gameObject in GameObject.live.ToArray())
            {
                Object.Destroy(gameObject);
            }
            active = new Scene(sceneName);
            scenes[sceneName]();
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
