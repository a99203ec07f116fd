/*
 * Makes a projectile that sits under a parent object until Shoot aims it along the main camera's
 * view, detaches it and hands it to physics. On its first collision after a short grace period it
 * damages an animal or bot, sticks to what it hit by reparenting, and freezes. Update then counts
 * down destroyTimer and removes it. Awake reads transform.parent, so the arrow must start with a
 * parent.
 */
using System.Linq;
using UnityEngine;

public class Arrow : MonoBehaviour {
    public Collider coll;
    public Rigidbody rbody;
    public ConstantForce force;
    public int damage = 20;
    public GameObject parentObject;
    public float destroyTimer = 10.0f;
    public bool hasHit = false;
    public Vector3 targetPosition;
    /// <summary>
    /// Reset to 0.3 seconds in Awake and Shoot and reduced every frame in Update. Collisions are
    /// ignored until it goes below zero.
    /// </summary>
    private float graceTimer;

    void Awake() {
        graceTimer = 0.3f;
        coll = GetComponent<Collider>();
        rbody = GetComponent<Rigidbody>();
        force = GetComponent<ConstantForce>();
        parentObject = transform.parent.gameObject;
    }
    void Update() {
        graceTimer -= Time.deltaTime;
        if (hasHit)
        {
            destroyTimer -= Time.deltaTime;
            if (destroyTimer <= 0.0f) {
                Destroy(gameObject);
            }
        }
    }
    public void Shoot() {
        graceTimer = 0.3f;
        Transform rayOrigin = Camera.main.transform;
        RaycastHit[] hits = Physics.RaycastAll(rayOrigin.position, rayOrigin.forward, 500.0f);
        // Hits are sorted nearest first. A hit with no rigidbody passes the filter, so only bodies
        // tagged Player are skipped. If nothing passes, FirstOrDefault returns a default hit whose
        // collider is null, and the check below catches that.
        RaycastHit hit = hits.OrderBy(h => h.distance).FirstOrDefault(h => h.rigidbody == null || !h.rigidbody.CompareTag("Player"));
        if(hit.collider != null)
        {
            transform.parent.LookAt(hit.point);
            Debug.DrawLine(rayOrigin.position, hit.point, Color.red, 2.0f);
        }
        // Detach before destroying the old parent, because destroying a GameObject also destroys
        // its children.
        transform.parent = null;
        Destroy(parentObject);
        coll.enabled = true;
        force.enabled = true;
        rbody.isKinematic = false;
        rbody.interpolation = RigidbodyInterpolation.Interpolate;
    }

    public void OnCollisionEnter(Collision other) {
        // Until graceTimer drops below zero, contacts are ignored and the arrow keeps flying.
        if (graceTimer < 0.0f) {
            if(other.gameObject.tag == "Animal")
            {
                AnimalBotController animal = other.gameObject.GetComponent<AnimalBotController>();
                if (animal != null)
                {
                    // The integer Random.Range excludes its maximum, so with damage 20 the value d
                    // is between 10 and 19.
                    int d = Random.Range(damage / 2, damage);
                    animal.GetHit(d);
                    Debug.Log("Animal " + other.gameObject.name + " suffers " + d + " damage");
                    if (animal.spine != null)
                    {
                        transform.parent = animal.spine;
                    }
                    else
                    {
                        transform.parent = other.transform;
                    }
                }
            }
            else if (other.gameObject.tag == "bot")
			{
				Player pl = other.gameObject.GetComponent<Player>();
				if (pl != null)
				{
					int d = Random.Range(damage / 2, damage);
					pl.health -= d;
					Debug.Log("Animal " + other.gameObject.name + " suffers " + d + " damage");
					transform.parent = other.transform;
				}
			}
            else
            {
                transform.parent = other.transform;
            }
            Debug.Log("Arrow has hit");
            hasHit = true;
            // Turning off the collider and making the body kinematic stops further collisions, so
            // damage is dealt only once. hasHit starts the destroy countdown.
            coll.enabled = false;
            force.enabled = false;
            rbody.velocity = Vector3.zero;
            rbody.isKinematic = true;
        }
    }
}
