// Stand-in for the phone's vibration plugin (VibrationMonobehaviour): prints that the phone vibrated.
public static class VibrationMonobehaviour
{
    public static void PeekVibration()
    {
        UnityEngine.Debug.Log("Vibration: peek");
    }

    public static void PopVibration()
    {
        UnityEngine.Debug.Log("Vibration: pop");
    }

    public static void HandheldVibrate()
    {
        UnityEngine.Debug.Log("Vibration: handheld");
    }
}
