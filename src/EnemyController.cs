/*
 * Moves the enemy with a NavMeshAgent, wandering to random points while the player is farther than
 * minDistance and chasing once the player comes within it. Every in-range frame resets
 * stopChasingCounter to zero, and once the player leaves, chasing continues until the counter
 * reaches StopChaseOnOutOfRangeTime. Chase also switches EnemyAttack on or off by distance, and
 * other scripts can restart a chase from any range with StartChasing and ResetTimer.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{
    public float minDistance = 2f;
    public float StopChaseOnOutOfRangeTime  = 2f;
    public float attackRange  = 2f;

    private bool isChasing = true;
    private float randomWalkInterval = 3f;
    private float randomWalkTimer = 3f;

    private Transform player;
    private NavMeshAgent agent;
    private float stopChasingCounter;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        agent = GetComponent<NavMeshAgent>();
        // Starting the counter at the limit means an enemy that begins out of range stops chasing
        // on its first frame, since the counter at once exceeds the limit.
        stopChasingCounter = StopChaseOnOutOfRangeTime;
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(transform.position, player.transform.position);
        
        if (minDistance >= distance)
        {
            StartChasing();
            stopChasingCounter = 0;
        }
        else
        {
            // A fresh random destination is picked every randomWalkInterval seconds while the player
            // is out of range.
            RandomWalk();
        }

        if(isChasing)
        {
            stopChasingCounter += Time.deltaTime;

            if(stopChasingCounter >= StopChaseOnOutOfRangeTime && minDistance <= distance)
            {
                StopChasing();
            }
            else if(minDistance >= distance)
            {
                Chase();
            }

            // Out of range, the enemy keeps chasing while the counter is within the limit, so with
            // the default 2 it follows for about two seconds after the player leaves. This Chase
            // runs after RandomWalk in the same frame, so its SetDestination call is the later
            // one.
            if(stopChasingCounter <= StopChaseOnOutOfRangeTime && minDistance <= distance)
            {
                Chase();
            }
        }
        else if(stopChasingCounter <= StopChaseOnOutOfRangeTime)
        {
            Chase();
        }
    }

    public void StartChasing()
    {
        isChasing = true;
    }

    public void StopChasing()
    {
        isChasing = false;
    }

    public void ResetTimer()
    {
        stopChasingCounter = 0;
    }

    private void Chase()
    {
        agent.SetDestination(player.position);

        EnemyAttack enemyAttackScript = GetComponent<EnemyAttack>();

        if(Vector3.Distance(transform.position, player.transform.position) <= attackRange)
        {
            enemyAttackScript.StartAttack();
        }
        else
        {
            enemyAttackScript.StopAttack();
        }
    }

    private void RandomWalk()
    {
        Vector3 newPosition = new Vector3();
        randomWalkTimer += Time.deltaTime;
        if (randomWalkTimer < randomWalkInterval)
        {
            return;
        }
        randomWalkTimer = 0;

        // The result is a point up to 30 units from the enemy in any direction, vertical included.
        newPosition = UnityEngine.Random.insideUnitSphere * 30;

        newPosition += transform.position;

        NavMeshHit hit;
        NavMesh.SamplePosition(newPosition, out hit, 10f, NavMesh.AllAreas);
        
        agent.SetDestination(newPosition);

    }
}
