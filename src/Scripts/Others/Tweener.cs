/*
 * Spins this object about z. A linear speed ramp runs first and keeps the shoot panel hidden;
 * after that, Update keeps advancing a target angle and eases the rotation toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tweener : MonoBehaviour
{
    public float damping = 10f;
    private float desiredRot;

    public float timeBetweenChangeDirection;
    public float defaultSpeed;
    public float rotationSpeed;
    public float deltaTime;
    public float accelerationTime;

    private Coroutine speedIncreasing;
    // Use this for initialization
    void OnEnable()
    {
        // Starts the target from the current angle so enabling causes no jump.
        desiredRot = transform.eulerAngles.z;
    }
    void Start()
    {
        StartRotate();
    }
    public void StartRotate()
    {
        GamePlayManager.Instance.shootPanel.SetActive(false);
       speedIncreasing = StartCoroutine(SpeedIncreasing());
    }

    IEnumerator SpeedIncreasing()
    {
        var elapsedTime = 0f;

        while (elapsedTime <= accelerationTime)
        {
            // Example: defaultSpeed 90 and accelerationTime 2 give 45 degrees per second after one
            // second.
            rotationSpeed = defaultSpeed * (elapsedTime / accelerationTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        rotationSpeed = defaultSpeed;

        GamePlayManager.Instance.shootPanel.SetActive(true);
    }

    void Update()
    {

        deltaTime = Time.deltaTime;
        desiredRot += rotationSpeed * deltaTime;
        Quaternion dest = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, desiredRot);
        // Damping 10 at 60 fps closes about a sixth of the remaining gap each frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, dest, deltaTime * damping);

    }
}
