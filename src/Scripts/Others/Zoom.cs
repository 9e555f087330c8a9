/*
 * Holds a zoom flag; Start and Update perform no work.
 */
using UnityEngine;

public class Zoom : MonoBehaviour
{
    public bool zoom = true;

    private void Start()
    {
    }
    void Update()
    {
        if (zoom)
        {
            
        }
    }
}
