/*
 * BackToPlaying hides the wheel by deactivating its own GameObject.
 */
using UnityEngine;

public class FortuneWheel : MonoBehaviour
{
    public void BackToPlaying()
    {
        gameObject.SetActive(false);
    }
}
