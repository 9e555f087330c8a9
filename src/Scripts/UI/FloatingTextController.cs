/*
 * Scene-wide access point that spawns FloatingText popups at a transform's world position, parents
 * them under a canvas, and sets their text.
 */
using UnityEngine;

public class FloatingTextController : MonoBehaviour
{
    private static FloatingTextController _instance;
    public static FloatingTextController Instance { get { return _instance; } }
    
    public FloatingText popupText;
    public GameObject canvas;

    private void Awake()
    {
        // The last instance to wake becomes Instance, and Instance is null until some Awake has
        // run.
        _instance = this;
    }

    public void CreateFloatingText(string text,Transform location)
    {
        FloatingText instance = Instantiate(popupText, location.position, Quaternion.identity, canvas.transform);
        instance.SetText(text);
    }

}
