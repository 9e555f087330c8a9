/*
 * Debug panel whose handlers flip the gameplay manager's immortality flag, show or hide the FPS
 * label, add gold to the player, and show this panel or the vibration window.
 */
using UnityEngine;

public class CheatWindow : MonoBehaviour
{
    public GameObject fpsText;
    public GameObject vibrationWindow;
   public void ChangeImmortality() 
   {
        GamePlayManager.Instance.immortality = !GamePlayManager.Instance.immortality;
   }
   public void ChangeFPSActivity() 
   {
        if (fpsText.activeSelf)
            fpsText.SetActive(false);
        else
            fpsText.SetActive(true);
   }
   /// <summary>
   /// The count is added as given, so a negative count removes gold and no bound is checked here.
   /// </summary>
   public void AddCoins(int count) 
   {
        GamePlayManager.Instance.player.gold += count;
    }
   public void Show() 
   {
       gameObject.SetActive(true);
   }  

   public void Hide() 
   {
       gameObject.SetActive(false);
   }

    public void ShowVibrationWindow()
    {
        vibrationWindow.SetActive(true);
    }
}
