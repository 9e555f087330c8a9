/*
 * Drives a sliced food fragment that pops out and is then pulled into the cat's mouth. Each
 * fragment registers itself in GamePlayManager.beatenPieces. The first one registered opens the
 * cat's mouth, and when the list empties again the mouth closes and a chewing sound plays. A
 * fragment disappears when it reaches the cat, when the cat is gone, or after 2 s, whichever comes
 * first.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody2D))]
public class BeatenFoodPiece : MonoBehaviour
{
    public Transform target;
    public float rotationSpeed;
    private bool moveToCat;
    public Vector2 forceDirection;
    private float speed = 600f;

    private void Start()
    {
        // Registration must happen before the count check below, so the first fragment sees a
        // count of 1 and triggers the open-mouth animation.
        GamePlayManager.Instance.beatenPieces.Add(gameObject);
        target = GameObject.FindGameObjectWithTag("Cat").transform;
        StartCoroutine(WaitForJump());
        if (GamePlayManager.Instance.beatenPieces.Count == 1)
        {
            GamePlayManager.Instance.catAnimator.Play("OpenMouth");

        }
        GetComponent<Rigidbody2D>().AddRelativeForce(forceDirection, ForceMode2D.Impulse);
        // This timer removes the fragment even if it never reaches the cat.
        Invoke("DeletePiece", 2);
    }

    private IEnumerator WaitForJump()
    {
        // For half a second the fragment only flies on its impulse, and after that it starts
        // homing.
        yield return new WaitForSeconds(0.5f);
        moveToCat = true;
    }
    void Update()
    {
        transform.Rotate(new Vector3(0,0, rotationSpeed));
        
        if (!moveToCat) return;

        if(target == null)
        {            
            GamePlayManager.Instance.beatenPieces.Remove(gameObject);
            Destroy(gameObject);
            return;
        }

        Vector3 vectorToTarget = target.position - transform.position;
        // At 600 units/s and 60 fps, step is about 10 units per frame.
        float step = speed * Time.deltaTime;

        // If the target is closer than one step, the fragment finishes here rather than
        // overshooting the cat.
        if(vectorToTarget.magnitude <= step)
        {
            DeletePiece();
            return;
        }

        transform.Translate(vectorToTarget.normalized * step, Space.World);
    }
    private void DeletePiece()
    {
        // Destroy is deferred to the end of the frame, so the reference is still valid for the
        // Remove that follows.
        Destroy(gameObject);
        GamePlayManager.Instance.beatenPieces.Remove(gameObject);
        if (GamePlayManager.Instance.beatenPieces.Count == 0)
        {
            GamePlayManager.Instance.catAnimator.Play("CloseMouth");
            GamePlayManager.Instance.catAnimator.gameObject.GetComponent<Cat>().chawingSource.Play();
        }
    }
}
