/*
 * Damages the player by raycasting forward from the enemy while EnemyController has switched
 * attacking on, at most once every attackRate seconds.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    public int damage = 10;
    public float rayCastRange = 3f;

    public float attackRate = 1f;

    private float counter = 0f;

    private bool isAttacking = false;

    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if(isAttacking) {
            Attack();
        } else if (!isAttacking) {
            StopAttack();
        }
    }

    public void StartAttack() {
        isAttacking = true;
    }

    public void StopAttack() {
        isAttacking = false;
    }

    private void Attack() {
        // The cooldown only grows while attacking and is reset only on a raycast hit, so after a
        // long run of misses the next hit lands at once.
        counter += Time.deltaTime;

        RaycastHit hit;

        int layerMask = 1 <<8;

        // Inverting the mask makes the ray hit every layer except layer 8.
        layerMask = ~layerMask;

        if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, rayCastRange, layerMask) && counter >= attackRate)
        {
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);
            Debug.Log("Attack to player");
            if(hit.collider.tag == "Player") {
                hit.collider.gameObject.GetComponent<HealthScript>().TakeDamage(damage);
            }
            counter = 0f;
        }
    }
}
