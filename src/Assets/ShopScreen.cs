/*
 * On each Show, refreshes the shop's gold label from the in-memory player.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : BaseScreen
{
    public Text goldText;

    private void Start()
    { 
        
    }

    private void UpdateUI()
    {
        goldText.text = GameManager.Instance.player.gold.ToString();
    }

    public override void Show()
    {
        base.Show();
        UpdateUI();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
