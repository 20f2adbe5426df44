/*
 * Keeps the beans as tiles in a trigger tilemap. While the object named "Player" stays inside the
 * trigger, the tile under its position is removed and a sound plays, and a "Map_3" tile also
 * starts supper time through GameRuleScript. Once no tiles remain, IsStillBean turns false and
 * GameRuleScript declares a win.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class BeanScript : MonoBehaviour
{

    public GameRuleScript gameRule;
    private Tilemap tilemap;
    private AudioSource audioSource;

    private void Awake()
    {
        tilemap = GetComponent<Tilemap>();
        audioSource = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool IsStillBean()
    {
        // Zero used tiles means every bean has been eaten.
        return (tilemap.GetUsedTilesCount() > 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            Vector3Int cellPos = tilemap.WorldToCell(collision.transform.position);
            if (tilemap.HasTile(cellPos))
            {
                if ((tilemap.GetTile(cellPos) as Tile).sprite.name == "Map_3")
                {
                    gameRule.EatSupperBean();
                }
                tilemap.SetTile(cellPos, null);
                audioSource.Play();
            }
        }
    }
}
