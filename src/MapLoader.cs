/*
 * Builds a level at startup from a tile map XML resource. The map size goes to GManager, tile
 * properties are collected per global tile id, tileset images are sliced into Tile assets, and
 * each layer element becomes a cloned Tilemap under gridTilemap. Ordinary layers are painted from
 * tilesetEnDUUUUUUUUUR. The "collision" layer is invisible and only spawns prefabs (lights,
 * guards, dogs, doors, hay, barrels, escapes, fences) and blocking tiles, according to those
 * properties. Start does all the work in one pass.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Tilemaps;

public class MapLoader : MonoBehaviour
{
    public string m_mapName;
    private XmlDocument m_xmlMap;
    public int m_height, m_width,
                m_tileHeight, m_tileWidth,
                m_tilesetWidth, m_tilesetHeight;
    public bool m_reset;
    public Tilemap tilemap;
    /// <summary>
    /// On ordinary layers this is indexed by global tile id minus one, so element 0 is the tile
    /// with gid 1. Element 1 is also the tile used for blocking cells on the collision layer.
    /// </summary>
    public Tile[] tilesetEnDUUUUUUUUUR;

    //TROP DUUUUUUUUUUUR de donner une taille qui fonctionne pour tout dans unity
    public float m_pixelToUnit = 32;

    List<Tile> m_tileset;
    XmlNodeList m_gidMap;
    List<Texture2D> m_tilesetTextures;
    /// <summary>
    /// Maps a global tile id to its name/value properties; it is filled while reading tilesets and
    /// read while placing the collision layer.
    /// </summary>
    Dictionary<int, Dictionary<string, string>> m_propertiesList;

    //SPECIAL TILES
    public GameObject door, windowLight, lanternLight, guard, dog, hay, barrel, escape, fence, largeFence;
    /// <summary>
    /// Cell index into the current layer's data, used by the placement loop.
    /// </summary>
    private int _i;
    public Grid gridTilemap;
    // Use this for initialization
    void Start()
    {
        m_propertiesList = new Dictionary<int, Dictionary<string, string>>();
        // Start time for the load duration logged at the end.
        System.DateTime d1 = System.DateTime.Now;
        // The resource is looked up under Smap/ by map name, without extension.
        TextAsset mapXml = (TextAsset)Resources.Load("Smap/" + m_mapName);
        m_xmlMap = new XmlDocument();
        // With no resolver set, external references in the XML are not fetched.
        m_xmlMap.XmlResolver = null;
        m_xmlMap.LoadXml(mapXml.text);


        XmlNode metamap = m_xmlMap.GetElementsByTagName("map").Item(0);
        m_width = int.Parse(metamap.Attributes["width"].Value);
        m_height = int.Parse(metamap.Attributes["height"].Value);

        GManager.instance.mapWidth = m_width;
        GManager.instance.mapHeight = m_height;

        m_tileWidth = int.Parse(metamap.Attributes["tilewidth"].Value);
        m_tileHeight = int.Parse(metamap.Attributes["tileheight"].Value);

        m_tilesetTextures = new List<Texture2D>();
        m_tileset = new List<Tile>();


        //connaitre la largeur du tileset
        for (int i = 0; m_xmlMap.GetElementsByTagName("tileset").Item(i) != null; i++)
        {
            // firstgid is the global id of this tileset's first tile, so local tile id 5 in a
            // tileset starting at 1 becomes gid 6.
            int firstgid = int.Parse(m_xmlMap.GetElementsByTagName("tileset").Item(i).Attributes["firstgid"].Value);
            metamap = m_xmlMap.GetElementsByTagName("tileset").Item(i);

            //parcour chaque tile
            foreach (XmlNode node in metamap.ChildNodes)
            {
                // Only children with an id attribute are tile entries, and their properties are
                // kept only when a properties element is the first child.
                if (node.Attributes["id"] != null)
                {
                    int id = int.Parse(node.Attributes["id"].Value) + firstgid;
                    if (node.FirstChild.Name == "properties")
                    {
                        m_propertiesList[id] = new Dictionary<string, string>();
                        //properties ici
                        foreach (XmlNode n in node.FirstChild.ChildNodes)
                        {
                            m_propertiesList[id][n.Attributes["name"].Value] = n.Attributes["value"].Value;
                        }
                    }
                }
            }

            // The tileset's first child is read as its image; its width, height and source name
            // drive the slicing below.
            metamap = metamap.FirstChild;
            m_tilesetWidth = int.Parse(metamap.Attributes["width"].Value);
            m_tilesetHeight = int.Parse(metamap.Attributes["height"].Value);

            //At the begging the numer of a tile 0 is empty and I don't need to do this shit for that!
            //So the number of a tile goes here from 1 to the end but is 0 to the end in the tilemap, so I need to gor from 0 to the end and load with -1
            m_tilesetTextures.Add(Resources.Load("Smap/" + metamap.Attributes["source"].Value.Split('.')[0]) as Texture2D);
            // The texture is loaded from Smap/ using the source name cut at its first dot, so
            // tiles.png loads Smap/tiles. Textures are indexed by tileset order. Point filtering
            // and clamping stop sampling from blending pixels across tile and texture edges.
            m_tilesetTextures[i].filterMode = FilterMode.Point;
            // That is the magical paddingmodethingy from history that kept me away for 2 days
            m_tilesetTextures[i].wrapMode = TextureWrapMode.Clamp;
            m_tilesetTextures[i].mipMapBias = 0;

            // Null padding makes the first tile of this tileset land at index firstgid - 1 in
            // m_tileset.
            while (m_tileset.Count < firstgid - 1)
            {
                m_tileset.Add(null);
            }
            metamap = m_xmlMap.GetElementsByTagName("tileset").Item(i);

            // Texture rows start at the bottom, so slicing from the top row down and left to right
            // adds tiles in id order. For example, a 64 by 64 image with 32-pixel tiles yields
            // rects at (0,32), (32,32), (0,0), (32,0).
            for (int y = m_tilesetHeight - m_tileHeight; y >= 0; y -= m_tileHeight)
            {
                for (int x = 0; x < m_tilesetWidth; x += m_tileWidth)
                {
                    Tile t = ScriptableObject.CreateInstance<Tile>();
                    t.colliderType = Tile.ColliderType.Grid;
                    //createSprite with pivot 0.5,0,5
                    t.sprite = Sprite.Create(m_tilesetTextures[i], new Rect(x, y, m_tileWidth, m_tileHeight), new Vector2(0.5f, 0.5f), m_pixelToUnit);
                    m_tileset.Add(t);
                }
            }
        }
        
        // Only this object goes on the decor layer; the cloned layer objects keep the tilemap
        // template's layer.
        gameObject.layer = LayerMask.NameToLayer("decor");

        //herne map
        for (int layer = 0; layer < m_xmlMap.GetElementsByTagName("data").Count; layer++)
        {
            bool colliders = false;
            if (m_xmlMap.GetElementsByTagName("layer").Item(layer).Attributes["name"].Value == "collision")
            {
                colliders = true;
            }
            // Every layer is a copy of the tilemap template, parented under gridTilemap.
            GameObject newLayer = Instantiate(tilemap.gameObject);
            newLayer.name = m_xmlMap.GetElementsByTagName("layer").Item(layer).Attributes["name"].Value;
            newLayer.transform.SetParent(gridTilemap.transform);
            Tilemap t = newLayer.GetComponent<Tilemap>();
            // Layers whose name contains "top" move to the foreground sorting layer. sortingOrder
            // follows file order, so later layers draw over earlier ones.
            if (m_xmlMap.GetElementsByTagName("layer").Item(layer).Attributes["name"].Value.Contains("top"))
            {
                t.GetComponent<TilemapRenderer>().sortingLayerName = "foreground";
            }
            t.GetComponent<TilemapRenderer>().sortingOrder = layer;

            metamap = m_xmlMap.GetElementsByTagName("data").Item(layer);
            m_gidMap = metamap.ChildNodes;
            // A gid of "0" marks an empty cell and is skipped.
            for (_i = 0; _i < metamap.ChildNodes.Count; _i++)
            {
                if (m_gidMap[_i].Attributes["gid"].Value != "0")
                {
                    int gid = int.Parse(m_gidMap[_i].Attributes["gid"].Value);
                    // On the collision layer the gid is never drawn; it only selects properties,
                    // so a tile without properties places nothing there.
                    if (colliders)
                    {
                        if (m_propertiesList.ContainsKey(gid) && m_propertiesList[gid] != null)
                        {
                            if (m_propertiesList[gid].ContainsKey("light"))
                            {
                                if (m_propertiesList[gid]["light"] == "window")
                                {
                                    // Cell i sits at x = i % m_width and y = (count - 1 - i) /
                                    // m_width with integer division, which puts the file's first
                                    // row at the top. With width 10 and 100 cells, i = 0 gives (0,
                                    // 9) and i = 95 gives (5, 0). Spawned objects add 0.5 to
                                    // center on the cell, while lanterns and large fences add 1 to
                                    // x instead.
                                    Instantiate(windowLight, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, -1), Quaternion.identity);
                                }
                                if (m_propertiesList[gid]["light"] == "lantern")
                                {
                                    Instantiate(lanternLight, new Vector3((_i % m_width) + 1f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, -1.5f), Quaternion.identity);
                                }
                            }
                            if (m_propertiesList[gid].ContainsKey("enemy"))
                            {
                                if (m_propertiesList[gid]["enemy"] == "guard")
                                {
                                    GameObject go = Instantiate(guard, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                    // Guards, dogs, doors, fences and large fences also need an
                                    // integer "level" property, which is passed to the spawned
                                    // object's SetLevel.
                                    go.GetComponent<GuardController>().SetLevel(int.Parse(m_propertiesList[gid]["level"]));
                                }
                                if (m_propertiesList[gid]["enemy"] == "dog")
                                {
                                    GameObject go = Instantiate(dog, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                    go.GetComponent<DogController>().SetLevel(int.Parse(m_propertiesList[gid]["level"]));
                                }
                            }
                            //events
                            if (m_propertiesList[gid].ContainsKey("event"))
                            {
                                if (m_propertiesList[gid]["event"] == "door")
                                {
                                    GameObject go = Instantiate(door, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                    go.GetComponent<Door>().SetLevel(int.Parse(m_propertiesList[gid]["level"]));
                                }
                                if (m_propertiesList[gid]["event"] == "hay")
                                {
                                    Instantiate(hay, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                }
                                if (m_propertiesList[gid]["event"] == "escape")
                                {
                                    Instantiate(escape, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                }
                                if (m_propertiesList[gid]["event"] == "barrel")
                                {
                                    Instantiate(barrel, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                }
                                if (m_propertiesList[gid]["event"] == "fence")
                                {
                                    GameObject go = Instantiate(fence, new Vector3(_i % m_width + 0.5f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                    go.GetComponent<Fence>().SetLevel(int.Parse(m_propertiesList[gid]["level"]));
                                }
                                if (m_propertiesList[gid]["event"] == "largefence")
                                {
                                    GameObject go = Instantiate(largeFence, new Vector3(_i % m_width + 1f, (m_gidMap.Count - 1 - _i) / m_width + 0.5f, 0), Quaternion.identity);
                                    go.GetComponent<Fence>().SetLevel(int.Parse(m_propertiesList[gid]["level"]));
                                }
                            }
                            if (m_propertiesList[gid].ContainsKey("block"))
                            {
                                // A "block" property puts tilesetEnDUUUUUUUUUR[1] in the cell, so
                                // the TilemapCollider2D added below has a shape there.
                                t.SetTile(new Vector3Int(_i % m_width, (m_gidMap.Count - 1 - _i) / m_width, 0), tilesetEnDUUUUUUUUUR[1]);
                            }
                        }
                    }
                    else
                    {
                        t.SetTile(new Vector3Int(_i % m_width, (m_gidMap.Count - 1 - _i) / m_width, 0), tilesetEnDUUUUUUUUUR[gid - 1]);
                    }
                }
            }
            if (colliders)
            {
                // The collision layer becomes a static body with a tilemap collider, and its
                // renderer is turned off so the blocking tiles stay invisible.
                Rigidbody2D rb = newLayer.AddComponent<Rigidbody2D>();
                rb.bodyType = RigidbodyType2D.Static;
                newLayer.AddComponent<TilemapCollider2D>();
                t.GetComponent<TilemapRenderer>().enabled = false;
            }
        }

        Debug.Log("generé en : " + (System.DateTime.Now - d1).TotalSeconds + " seconds");

        // None of the tiles created above is placed on a layer, so all of them and their sprites are
        // destroyed here.
        while (m_tileset.Count > 0)
        {
            // Null padding entries have no sprite to destroy. Removing index 0 on each pass
            // empties the list from front to back.
            if (m_tileset[0] != null)
            {
                Destroy(m_tileset[0].sprite);
            }
            Destroy(m_tileset[0]);
            m_tileset.Remove(m_tileset[0]);
        }
    }

    private void Update()
    {
    }
}
