using UnityEngine;
using UnityEngine.UI;

public class VersionController : MonoBehaviour
{
    public Text appVersionText;

    // Start is called before the first frame update
    void Start()
    {
        // Shows the app's version string as set in the player settings.
        appVersionText.text = "Version: " + Application.version; 
    }

}
