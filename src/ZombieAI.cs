using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Stands still while idle. Once its wave starts it chases the object tagged Player and, within
/// attackRange, hits its PlayerHealth once per attackCooldown.
/// </summary>
public class ZombieAI : MonoBehaviour
{
    public float attackRange = 2f;
    public float attackCooldown = 1f;
    public float attackDamage = 10f;

    private NavMeshAgent agent;
    private Animator animator;
    private Transform playerTransform;

    private bool isIdle;
    private float attackTimer;

    void Awake()
    {
        // SetIdle comes right after Instantiate, before Start, so the references are fetched here.
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }

    public void SetIdle(bool idle)
    {
        isIdle = idle;

        if (idle)
        {
            agent.ResetPath();
            animator.SetBool("IsWalking", false);
        }
    }

    public void StartWave()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            playerTransform = player.transform;
        }

        attackTimer = 0f;
        Debug.Log("Zombie is chasing the player!");
    }

    void Update()
    {
        // A zombie that was never sent into a wave has no target and stands still.
        if (isIdle || playerTransform == null) return;

        if (Vector3.Distance(transform.position, playerTransform.position) <= attackRange)
        {
            agent.ResetPath();
            animator.SetBool("IsWalking", false);
            attackTimer += Time.deltaTime;

            // As with the boss, the first hit lands attackCooldown seconds after reaching the player.
            if (attackTimer >= attackCooldown)
            {
                Debug.Log("Zombie attacks the player!");

                PlayerHealth player = playerTransform.GetComponent<PlayerHealth>();
                if (player != null)
                {
                    player.TakeDamage(attackDamage);
                }

                attackTimer = 0f;
            }
        }
        else
        {
            agent.SetDestination(playerTransform.position);
            animator.SetBool("IsWalking", true);
        }
    }
}
