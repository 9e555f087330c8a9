/*
 * Test helper that parses the InputField text with Convert.ToInt32 and sends it as a score, level
 * or boss-fight event; non-numeric text makes Convert throw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class Exampl : MonoBehaviour {
    public InputField data;
    public void SendScore()
    {
        GameSparkesManager.Instance.UploadScore(Convert.ToInt32(data.text));
    }
    public void SendLevel()
    {
        GameSparkesManager.Instance.UploadLevel(Convert.ToInt32(data.text));
    }
    public void SendBoss()
    {
        GameSparkesManager.Instance.UploadBossFight(Convert.ToInt32(data.text));
    }
}
