/*
 * Scales a sprite when it wakes so its bounds match the screen's pixel width and height, or uses
 * the vertical factor on both axes when preserveAspect is set.
 */
using UnityEngine;
  
public class FullScreenSprite : MonoBehaviour
{
    public bool preserveAspect;
 
    void Awake()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        // An object without a SpriteRenderer keeps its scale.
        if (sr == null)
        {
            return;
        }
 
        transform.localScale = Vector3.one;
 
        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;
 
        float worldScreenHeight = Screen.height;
        float worldScreenWidth = Screen.width;
 
        // A sprite 2 by 1 units on a 1080 by 1920 screen gets scaleX 540 and scaleY 1920. With
        // preserveAspect, both become 1920.
        float scaleX = worldScreenWidth / width;
        float scaleY = worldScreenHeight / height;
        if(preserveAspect)
            scaleX = scaleY;
 
        transform.localScale = new Vector2(scaleX, scaleY);
    }
}
