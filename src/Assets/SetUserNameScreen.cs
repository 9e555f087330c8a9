/*
 * Checks the name field and passes a non-blank name to GameSparkesManager; otherwise it writes the
 * reason to errorText.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SetUserNameScreen : BaseScreen
{
    public InputField nameInputField;
    public Text errorText;

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetUserName()
    {
        if (!string.IsNullOrEmpty(nameInputField.text))
        {
            // A name of only spaces passes the first check but trims to empty; a valid name is
            // sent untrimmed, so "  ab " keeps its spaces.
            if (!string.IsNullOrEmpty(nameInputField.text.Trim()))
            {
                GameSparkesManager.Instance.SetUserName(nameInputField.text);
            }
            else
            {
                Debug.Log("Name field can`t be filled with white space only!");
                errorText.text = "Name field can`t be filled with white space only!";
            }
        }
        else
        {
            Debug.Log("Name field can`t be empty!");
            errorText.text = "Name field can`t be empty!";
        }
    }

    public void ClearErrorText()
    {
        errorText.text = string.Empty;
    }
}
