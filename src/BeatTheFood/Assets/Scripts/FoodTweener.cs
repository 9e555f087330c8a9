/*
 * Spins the food wheel with smoothing, in a direction picked per stage. StartRotate reads the
 * current stage's direction, or the boss direction during a boss fight, and turns it into a signed
 * speed. Update adds that speed to a target angle and eases the real rotation toward it. For
 * "Variable", a coroutine keeps flipping the sign at random intervals. Each call to StartRotate
 * stops any earlier flipping coroutine first.
 */
using UnityEngine;
using System.Collections;

public class FoodTweener : MonoBehaviour
{
    private float desiredRot;
    public float timeBetweenChangeDirection;
    public float defaultSpeed;
    public float deltaTime;
    public float rotationSpeed = 250;
    public float damping = 10;
    private bool isSpeedChanging;
    private Coroutine changingSpeed;

    private void OnEnable()
    {
        // The target starts at the current angle, so enabling does not snap the wheel.
        desiredRot = transform.eulerAngles.z;
    }
    public void StartRotate()
    {
        if(changingSpeed != null)
        {
            StopCoroutine(changingSpeed);
        }
        // activeStage is one-based by the time this runs, since CreateNewFood increments it after
        // spawning, hence the -1.
        GamePlayManager.Direction dir = GamePlayManager.Instance.level.StageData[GamePlayManager.Instance.activeStage-1].RotatingDirection;
        if (GamePlayManager.Instance.bossFight)
        {
            dir = GamePlayManager.Instance.level.BossRotatingDirection;
        }
        rotationSpeed = defaultSpeed * GamePlayManager.Instance.levelSpeedScale;

        if (dir.ToString() == "Left")
        {
            isSpeedChanging = false;
            rotationSpeed = System.Math.Abs(rotationSpeed);
        }
        // Variable keeps whatever sign defaultSpeed × scale has and only turns on the flipping.
        if (dir.ToString() == "Variable")
        {
            isSpeedChanging = true;
        }
        if (dir.ToString() == "Right")
        {
            isSpeedChanging = false;
            rotationSpeed = System.Math.Abs(rotationSpeed) * -1;
        }

        if (isSpeedChanging)
        {
            changingSpeed = StartCoroutine(ChangeDiractionOfRotation());
        }
    }

    private void Update()
    {
        deltaTime = Time.deltaTime;
        desiredRot += rotationSpeed * deltaTime;
        Quaternion target = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, desiredRot);
        // The lerp factor deltaTime × damping, about 0.016 × 10 = 0.16 at 60 fps, closes part of
        // the gap each frame, which gives an eased, lagging spin.
        transform.rotation = Quaternion.Lerp(transform.rotation, target, deltaTime * damping);
    }
    private IEnumerator ChangeDiractionOfRotation()
    {
        for (; ; )
        {
            yield return new WaitForSeconds(timeBetweenChangeDirection);
            // The first wait uses the inspector value, and later waits use a random 1–2.5 s.
            timeBetweenChangeDirection = Random.Range(1, 2.5f);
            rotationSpeed *= -1;
        }
    }
}
