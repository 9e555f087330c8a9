/*
 * Popup base: Show and Hide toggle the whole GameObject, and subclasses add their own work.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour {
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

     public virtual void Show()
    {
        gameObject.SetActive(true);
    }

}
