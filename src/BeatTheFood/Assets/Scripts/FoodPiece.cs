/*
 * Makes each slot of a food either a normal piece or a bomb, and handles hits on it. OnInstantiate
 * chooses between the two and rebuilds the trigger collider to fit the new sprite. A hit from a
 * "Weapon" or "Axe" object raises that weapon's piece count and notifies the parent Food. It also
 * shows a floating "+n", hides the piece's parent, and spawns beaten fragments from the level's
 * template. Bomb pieces ignore these tags; the axe handles bombs from its own side.
 */
using UnityEngine;


public class FoodPiece : MonoBehaviour
{
    public bool recreateAsBomb;
    public bool blockTransformToBomb;
    public string weaponTag = "Weapon";
    private FoodPieceTemplate food;
    private PolygonCollider2D col;

    private void Start()
    {
        
    }
    public void OnInstantiate()
    {
        // The old collider is removed and a new one added so the polygon is generated from the
        // sprite set below; as a trigger it reports contacts without pushing.
        Destroy(GetComponent<PolygonCollider2D>());
        if (recreateAsBomb)
        {
            SetAsBomb();
        }
        else
        {
            // food is assigned only on this path, and DeletePiece reads it. Bombs never reach
            // DeletePiece because the hit checks exclude them.
            food = GamePlayManager.Instance.level.FoodPieceTemplate;
            GetComponent<SpriteRenderer>().sprite = food.sprite;
            Destroy(GetComponent<PolygonCollider2D>());
            col = gameObject.AddComponent<PolygonCollider2D>();
            col.isTrigger = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Weapon" && !recreateAsBomb)
        {
            collision.gameObject.GetComponent<Weapon>().pieceCount++;
            OnHit(collision.gameObject.GetComponent<Weapon>().pieceCount);
        }
        if (collision.gameObject.tag == "Axe" && !recreateAsBomb)
        {
            collision.gameObject.GetComponent<AxeWaepon>().pieceCount++;
            collision.gameObject.GetComponent<AxeWaepon>().CheckDestroyedPiece();
            collision.gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            OnHit(collision.gameObject.GetComponent<AxeWaepon>().pieceCount);
        }
    }
    private void OnHit(int pieceCount)
    {
        SettingsManager.Instance.PlayPeekVibration();
        if (SettingsManager.Instance.isSoundTurnedOn)
        {
            GamePlayManager.Instance.foodHittingSound.Play();
        }
        // This assumes a hierarchy of Food → wrapper → piece.
        transform.parent.parent.gameObject.GetComponent<Food>().OnHitPiece();
        FloatingTextController.Instance.CreateFloatingText("+" + pieceCount, transform);
        DeletePiece();
    }
    public void DeletePiece()
    {
        // The wrapper is deactivated rather than destroyed, so the food's slots remain for reuse.
        transform.parent.gameObject.SetActive(false);
        if(food.beatenFoodPieces != null)
        {
            for(int i = 0; i < food.beatenFoodPieces.Length; i++)
            {
                Instantiate(food.beatenFoodPieces[i], transform.position, transform.rotation);
            }           
        }
    }
    public void SetAsBomb()
    {
        GetComponent<SpriteRenderer>().sprite = GamePlayManager.Instance.bombSprite;
        Destroy(this.gameObject.GetComponent<PolygonCollider2D>());
        col = this.gameObject.AddComponent<PolygonCollider2D>();
        col.isTrigger = true;
        // The tag "Bomb" is what AxeWaepon checks to apply the two-life penalty.
        this.gameObject.tag = "Bomb";
        gameObject.name = "Bomb";
        gameObject.layer = 12;
    }
    public void SetAsPiece()
    {
        recreateAsBomb = false;
        GetComponent<SpriteRenderer>().color = Color.white;
        // The collider is removed without a replacement; OnInstantiate adds the fitted one when
        // the food next spawns.
        Destroy(GetComponent<PolygonCollider2D>());
        gameObject.tag = "FoodPiece";
        gameObject.name = "Piece";
        gameObject.layer = 0;
        this.enabled = true;
    }

}
