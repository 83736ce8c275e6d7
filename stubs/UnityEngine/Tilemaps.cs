// Stands in for the Unity engine's tilemaps: cells hold tiles, and a tilemap collider makes each cell solid to rays.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class Tile : ScriptableObject
    {
        public enum ColliderType { Grid }
        public Sprite sprite;
        public ColliderType colliderType;
    }

    public class Tilemap : Component
    {
        // Made on the first tile, so that a clone of an empty template gets its own.
        internal Dictionary<Vector3Int, Tile> tiles;
        public void SetTile(Vector3Int position, Tile tile) => (tiles ??= new Dictionary<Vector3Int, Tile>())[position] = tile;
    }

    public class TilemapRenderer : Renderer
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class TilemapCollider2D : Collider2D { }
}
