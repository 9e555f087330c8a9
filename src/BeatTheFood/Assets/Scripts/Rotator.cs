/*
 * Spins an object back and forth with eased rotation. Each enable resets it to no rotation and
 * picks a random speed of 70–150 degrees/s. Update adds to a target angle, reverses direction at
 * random intervals, and lerps the real rotation toward the target. timeBetweenChangeDirection
 * starts at 0, so the first frame already reverses the direction and picks a 1.5–2.5 s interval.
 */
using UnityEngine;


public class Rotator : MonoBehaviour
{
    private float desiredRot;
    public float rotationSpeed = 100;
    public float damping = 10;

    private float timeBetweenChangeDirection;
    private float timer;
    private float deltaTime;

    private void OnEnable()
    {
        transform.rotation = Quaternion.identity;
        desiredRot = 0;
        rotationSpeed = Random.Range(70, 150);
    }

    private void Update()
    {
        deltaTime = Time.deltaTime;
        desiredRot += rotationSpeed * deltaTime;
        // timer is not reset on enable, so it keeps counting from where it was when the object was
        // last disabled.
        timer += deltaTime;
        if(timer > timeBetweenChangeDirection)
        {
            timeBetweenChangeDirection = Random.Range(1.5f, 2.5f);
            rotationSpeed *= -1;
            timer = 0;
        }
        Quaternion target = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, desiredRot);
        transform.rotation = Quaternion.Lerp(transform.rotation, target, deltaTime * damping);
    }



}
