/*
 * Wraps the GameSparks request API for the game: it logs in by device, sets a display name, reads
 * a leaderboard, and logs score, level and boss-fight counts as events. Each method builds a
 * request and sends it, then handles the response later in a callback, so no method returns a
 * result. Results reach the game through ScreenManager screens or the onComplete delegate. On a
 * first login the class shows the name screen and seeds all three event counters with zero.
 * SetUserName then closes both the name screen and the preloading screen once the server accepts
 * the name.
 */
using System.Collections.Generic;
using System;
using GameSparks.Api.Responses;
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine.UI;
using Tools;

public class GameSparkesManager : MonoBehaviour {

    /// <summary>
    /// Set by Awake when the component loads in a scene; the getter constructs one only when Awake
    /// has not run.
    /// </summary>
    private static GameSparkesManager instance;

    public static GameSparkesManager Instance
    {
        get
        {
           if(instance == null)
            {
                instance = new GameSparkesManager();
            }
           return instance;
        }

    }

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        
    }
    /// <summary>
    /// Logs in with the device identity. The outcome decides whether the name screen opens or the
    /// preloading screen closes.
    /// </summary>
    public void AuthenticationByDeviceId()
    {

        new DeviceAuthenticationRequest().Send((response) => {
            if (!response.HasErrors)
            {
                Debug.Log("User ID: " + response.JSONData["userId"]);
                // If the response has no newPlayer key, neither screen changes, so the preloading
                // screen stays visible.
                if(response.JSONData["newPlayer"] != null)
                {
                    // The flag is compared as the text "False"; any other value is taken as a new
                    // player.
                    if (response.JSONData["newPlayer"].ToString() == "False")
                    {
                        Debug.Log("Already registered user!");
                        ScreenManager.Instance.preloadingScreen.Hide();
                    }
                    else
                    {
                        ScreenManager.Instance.setUserNameScreen.Show();
                        // The three uploads are sent back to back without waiting for each other,
                        // and their callbacks only log.
                        UploadLevel(0);
                        UploadScore(0);
                        UploadBossFight(0);
                    }
                }
             

            }
            else
            {
                Debug.LogError(response.Errors.BaseData);
            }
        });
    }
    /// <summary>
    /// On error the name screen stays open and shows the server's ERROR text, so the player can
    /// submit another name.
    /// </summary>
    public void SetUserName(string playerName)
    {
        new GameSparks.Api.Requests.ChangeUserDetailsRequest()
                .SetDisplayName(playerName)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("Name changed!");
                        ScreenManager.Instance.setUserNameScreen.Hide();
                        ScreenManager.Instance.preloadingScreen.Hide();
                    }
                    else
                    {
                        Debug.LogError(response.Errors.GetString("ERROR"));
                        ScreenManager.Instance.setUserNameScreen.errorText.text = response.Errors.GetString("ERROR");
                    }
                });

    }

    /// <summary>
    /// Requests the first 50 entries of the leaderboard whose short code is key. The attribute
    /// argument names the JSON field read as each row's points. On error onComplete is never
    /// called; only the error data is logged.
    /// </summary>
    public void GetLeaderboardData(string key,string attribute,Action<List<LeaderBoardItem>> onComplete)
    {
        new GameSparks.Api.Requests.LeaderboardDataRequest()
          .SetLeaderboardShortCode(key)
        .SetEntryCount(50)
        .Send((response) => {
            if (!response.HasErrors)
            {
                List<LeaderBoardItem> items = new List<LeaderBoardItem>();
                foreach (var entry in response.Data)
                {
                    // Entries without a userName field are skipped, so the list can hold fewer
                    // than 50 rows.
                    if (entry.JSONData.ContainsKey("userName"))
                    {
                        string rank = entry.JSONData["rank"].ToString();
                        string playerName = entry.JSONData["userName"].ToString();
                        string data = entry.JSONData[attribute].ToString();
                        items.Add(new LeaderBoardItem(rank, playerName, data));
                    }
                        
                }
                if (onComplete != null)
                {
                    // Skipped when onComplete is null; the list is handed over only after all
                    // entries are read.
                    onComplete.Execute(items);
                }
            }
            else
            {
                Debug.Log(response.Errors.BaseData);
            }
        });
    }
    /// <summary>
    /// Logs SCORE_EVT with the value under SCORE_ATTR. UploadLevel and UploadBossFight follow the
    /// same pattern with their own key pairs. Failures are only logged and never retried.
    /// </summary>
    public void UploadScore(int score)
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("SCORE_EVT").SetEventAttribute("SCORE_ATTR", score).Send((response) => {
            if (!response.HasErrors)
            {
                Debug.Log("Upload score success!");
            }
            else
            {
                Debug.LogError(response.Errors.BaseData);
            }
        });

    }
    public void UploadLevel(int level)
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("LEVEL_EVT").SetEventAttribute("LEVEL_ATTR", level).Send((response) => {
            if (!response.HasErrors)
            {
                Debug.Log("Upload level success!");
            }
            else
            {
                Debug.LogError(response.Errors.BaseData);
            }
        });

    }
    public void UploadBossFight(int bossFightCount)
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("BOSS_FIGHT_EVT").SetEventAttribute("BOSS_FIGHT_ATTR", bossFightCount).Send((response) => {
            if (!response.HasErrors)
            {
                Debug.Log("Upload boss fight success!");
            }
            else
            {
                Debug.LogError(response.Errors.BaseData);
            }
        });

    }
}
