/*
 * Throws a dish fragment with one force push in its local frame, spins it rotationSpeed degrees
 * per frame, and destroys it after 3 s.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class BrokenDishes : MonoBehaviour
{
    public float rotationSpeed;
    public Vector2 forceDirection;
    private void Start()
    {
        GetComponent<Rigidbody2D>().AddRelativeForce(forceDirection, ForceMode2D.Force);
        Destroy(gameObject, 3);
    }

    void Update()
    {
        transform.Rotate(0, 0, rotationSpeed);
    }
}
