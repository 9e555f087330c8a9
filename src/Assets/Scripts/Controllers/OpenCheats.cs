/*
 * Opens the cheat window when the latest taps on screen corners match combo. Each corner is a
 * square 10% of the screen height on a side, and a tap anywhere else resets the sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OpenCheats : MonoBehaviour
{
    public List<int> combo;
    /// <summary>
    /// Sliding window of the last combo.Count corner ids, filled with zeros in Start. It matches
    /// combo's length only if it starts empty.
    /// </summary>
    public List<int> touchs;
    public int width;
    public int height;
    public float cornerZoneLength;

    public CheatWindow cheatWindow;
    // Start is called before the first frame update
    void Start()
    {
        width = Screen.width;
        height = Screen.height;
        cornerZoneLength = height * 0.1f;
        for (int i = 0; i < combo.Count; i++)
        {
            touchs.Add(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Mouse y grows upward, so 4 is bottom-left, 3 bottom-right, 2 top-right and 1
            // top-left.
            if (Input.mousePosition.x < cornerZoneLength && Input.mousePosition.y < cornerZoneLength)
            {
                OpenCheat(4);
            }
            else if (Input.mousePosition.x > width - cornerZoneLength && Input.mousePosition.y < cornerZoneLength)
            {
                OpenCheat(3);
            }
            else if (Input.mousePosition.x > width - cornerZoneLength && Input.mousePosition.y > height - cornerZoneLength)
            {
                OpenCheat(2);
            }
            else if (Input.mousePosition.x < cornerZoneLength && Input.mousePosition.y > height - cornerZoneLength)
            {
                OpenCheat(1);
            }
            else
            {
                ClearTouchs();
            }
        }
    }

    private void ClearTouchs()
    {
        for (int i = 0; i < touchs.Count; i++)
        {
            touchs[i] = 0;
        }
    }

    public void OpenCheat(int id)
    {
        // Example: with combo [1,2,3,4], taps at top-left, top-right, bottom-right and bottom-left
        // turn [0,0,0,0] into [1,2,3,4], which opens the window.
        touchs.Add(id);
        touchs.RemoveAt(0);
        if (touchs.SequenceEqual(combo))
        {
            cheatWindow.Show();
        }
    }
}
