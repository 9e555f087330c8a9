/*
 * Popup text that destroys itself after the animator's current clip on layer 0 has finished, and
 * that writes its text to the Text component on the animator's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    private Text damageText;
    public Animator animator;

    private void OnEnable()
    {
        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
        Destroy(gameObject, clipInfo[0].clip.length);
        damageText = animator.GetComponent<Text>();
    }
    /// <summary>
    /// damageText is only set in OnEnable, so this works only after the object has been enabled.
    /// </summary>
    public void SetText(string text)
    {
        damageText.text = text;
    }
}
