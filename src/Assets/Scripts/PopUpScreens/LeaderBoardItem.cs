/*
 * Leaderboard row. It stores rank, name and points as strings and writes them into its three Text
 * fields only when SetItemUI runs. GetLeaderboardData creates these items through the constructor
 * to carry the data.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardItem :MonoBehaviour {
    public Text rankText;
    public Text playerNameText;
    public Text pointsText;

    public string rank;
    public string playerName;
    public string points;
    public LeaderBoardItem(string _rank,string _playerName,string _points)
    {
        rank = _rank;
        playerName = _playerName;
        points = _points;
    }
    public void SetItemUI()
    {
        rankText.text = rank;
        playerNameText.text = playerName;
        pointsText.text = points;
    }
    /// <summary>
    /// Copies the data only; the texts stay unchanged until SetItemUI is called.
    /// </summary>
    public void ReplaceFieldsValue(LeaderBoardItem item)
    {
        rank = item.rank;
        playerName = item.playerName;
        points = item.points;
    }
}
