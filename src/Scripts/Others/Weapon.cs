/*
 * Drives one fired weapon through its outcomes. Hitting a Wall scores by piece count and destroys
 * it. Entering a BOSS trigger queues the boss collider, and Update sticks the weapon into the boss
 * once the polygon overlap passes 7 percent. Hitting anything that is not a weapon ricochets it
 * away and counts a mishit, and a Bomb trigger explodes it. The wall, boss and ricochet outcomes
 * ask Shooter for the next weapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [SerializeField] private PolygonCollider2D _collider;
    [SerializeField] private Rigidbody2D _rigidBody;
    [SerializeField] private PolygonCollider2D _bladeCollider;

    public Animator weaponAnimator;
    public AudioSource rikochetSound;
    public BoxCollider2D handleCollider;
    public ConvexPolygon2D _intersecRegion;
    public float desiredRotation;
    public float damping;
    public int pieceCount;
    public bool isFired;
    public bool isInBoss;
    public bool rotate;
    public Shooter.WeaponState state;

    Quaternion desiredRotQ;
    PolygonCollider2D _polygonCollider2D;
    private Boss boss;
    /// <summary>
    /// Boss triggers that are currently overlapped and not yet resolved; Update checks them each
    /// frame.
    /// </summary>
    private List<Collider2D> _listCollider = new List<Collider2D>();
    GeometryHelper _geometryHelper = new GeometryHelper();

    private void Start()
    {
        state = Shooter.WeaponState.idle;

        if (_rigidBody == null)
        {
            _rigidBody = GetComponent<Rigidbody2D>();
        }
        if (_collider == null)
        {
            _collider = GetComponent<PolygonCollider2D>();
        }
    }



    private void OnCollisionEnter2D(Collision2D collision)
    {
        


        if (collision.gameObject.tag == "Wall")
        {
            // No points, as with pieceCount 0, also counts as one mishit.
            if (GetReceivedPoints(pieceCount) == 0)
                GamePlayManager.Instance.OnMishit(1);

            Shooter.Instance.CreateNewWeapon();
            GamePlayManager.Instance.player.score += GetReceivedPoints(pieceCount);
            GamePlayManager.Instance.CalculateProgressPercent();
            Destroy(this.gameObject);

            ScreenManager.Instance.gameScreen.UpdateUI();
            return;
        }

        // Once stuck in a boss, further collisions only keep the blade collider off.
        if (state == Shooter.WeaponState.inBoss)
        {
            _bladeCollider.enabled = false;
            Debug.LogError("inBoss: " + state);

            return;
        }

        if (collision.gameObject.GetComponent<Weapon>() != null)
        {

        }
        else
        {
            if (SettingsManager.Instance.isSoundTurnedOn)
            {
                rikochetSound.Play();
            }

            // Removing the colliders stops further hits and drops this weapon from the overlap
            // test in Update.
            Destroy(_collider);
            Destroy(_bladeCollider);

            if (handleCollider != null)
            {
                handleCollider.enabled = false;
            }



            StartCoroutine(RikochetCoundown());
        }
    }

    IEnumerator RikochetCoundown()
    {
        if (!isInBoss)
        {
           
            if(_rigidBody != null)
            {
                // Only a free weapon is knocked away; one stuck in a boss keeps its place.
                _rigidBody.AddForce(new Vector2(500, -150));
            }
        }
        SettingsManager.Instance.PlayPopVibration();

        // Timeline: the next weapon and the mishit come after 0.5 s, and the shrink starts 1 s
        // later and takes 1 s.
        yield return new WaitForSeconds(.5f);
        Shooter.Instance.CreateNewWeapon();
        GamePlayManager.Instance.OnMishit(1);
        ScreenManager.Instance.gameScreen.UpdateUI();
        yield return new WaitForSeconds(1f);
        StartCoroutine(DecreaseInSize(Vector3.zero, 1f));
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        _listCollider.Remove(collision);
    }

    void Update()
    {
        
        try
        {
            // Iterates over a copy so entries can be removed inside the loop.
            foreach (Collider2D col in _listCollider.ToArray())
            {
                if (col == null || col.gameObject == null)
                {
                    _listCollider.Remove(col);
                    continue;
                }

                if (_polygonCollider2D != null && _collider != null)
                {
                    ConvexPolygon2D collisionRegion1 = new ConvexPolygon2D(_collider.points, _collider.transform);
                    ConvexPolygon2D collisionRegion2 = new ConvexPolygon2D(_polygonCollider2D.points, _polygonCollider2D.transform);

                    _intersecRegion = _geometryHelper.GetIntersectionOfPolygons(collisionRegion1, collisionRegion2);


                    // Overlap is a percentage of the weapon's own area: 0.2 inside a weapon of
                    // area 2 gives 10, which is above 7, so it sticks.
                    if (_intersecRegion.PolygonArea() * 100 / collisionRegion1.PolygonArea() > 7)
                    {
                        // Parenting to the boss makes the weapon move with it.
                        transform.SetParent(boss.gameObject.transform);


                        OnHitInTheBoss();
                        FloatingTextController.Instance.CreateFloatingText("+1", transform);
                        boss.OnTakeDamage();
                      _listCollider.Remove(col);

                        state = Shooter.WeaponState.inBoss;

                        _bladeCollider.enabled = true;
                    }
                }
                else
                {
                    _listCollider.Remove(col);
                }
            }
        }
        catch
        {
            // Any failure during the test drops all pending boss colliders.
            _listCollider.Clear();
        }
    }
    private void OnTriggerEnter2D(Collider2D colider2d)
    {
        // isInBoss makes an already stuck weapon ignore further boss triggers.
        if (colider2d.tag.Equals("BOSS") && !isInBoss)
        {
           state = Shooter.WeaponState.entering;
            _bladeCollider.enabled = false;

            boss = colider2d.gameObject.GetComponent<Boss>();
            // The cast requires the boss trigger to be a PolygonCollider2D.
            _polygonCollider2D = (PolygonCollider2D)colider2d;
            _listCollider.Add(colider2d);
        }
        else if(colider2d.gameObject.tag.Equals("Bomb"))
        {
            GamePlayManager.Instance.OnBombExplosion(colider2d.gameObject);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Lerps localScale from its current value to currentValue over time seconds, then destroys the
    /// object.
    /// </summary>
    private IEnumerator DecreaseInSize(Vector3 currentValue, float time)
    {
        float elapsedTime = 0;
        Vector3 startingPos = this.transform.localScale;


        while (elapsedTime < time)
        {
            this.transform.localScale = Vector3.Lerp(startingPos, currentValue, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
    }
    void OnHitInTheBoss()
    {
        // The rigidbody is removed so physics no longer moves the weapon once it is embedded.
        _rigidBody.Sleep();
        rotate = false;
        Destroy(_rigidBody);
        Shooter.Instance.CreateNewWeapon();
        isInBoss = true;
    }

    private int GetReceivedPoints(int countOfPiece)
    {
        int result = 0;

        // Returns the triangular number 0 + 1 + ... + countOfPiece; for example, 3 pieces give 6
        // points, and 0 or a negative count gives 0.
        for (int i = 0; i <= countOfPiece; i++)
        {
            result += i;
        }

        return result;
    }

    private void OnDrawGizmos()
    {
    }
}
