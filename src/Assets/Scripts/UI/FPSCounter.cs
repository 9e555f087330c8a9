/*
 * Shows a smoothed frame rate: each frame's delta time is stored, and every Granularity frames the
 * mean delta is inverted into frames per second and written to a label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class FPSCounter : MonoBehaviour
{
    public Text fpsText;
    public int Granularity = 5;
    List<double> times;
    /// <summary>
    /// Because this starts at 5, the first calculation runs on the sixth Update and covers five
    /// samples, whatever Granularity is set to.
    /// </summary>
    private int counter = 5;

    public float f;
    public double fps;

    public void Start()
    {
        times = new List<double>();
    }

    public void Update()
    {
        // Frames per second averaged over the whole run since startup, kept apart from the
        // smoothed value.
        f = Time.frameCount / Time.time;

        if (counter <= 0)
        {
            CalcFPS();
            counter = Granularity;
        }

        times.Add(Time.deltaTime);
        counter--;
    }

    public void CalcFPS()
    {
        double sum = 0;

        foreach (double t in times)
        {
            sum += t;
        }

        double average = sum / times.Count;

        // For example, five deltas totalling 0.1 s give a mean of 0.02 s and 50 fps.
        fps = 1 / average;
        times.Clear();
        fpsText.text = string.Format("{0} fps", Math.Round(fps, 0));
    }
}
