/*
 * Drives a boss through three states each frame: it waits at an outpost, chases and attacks the
 * player, then walks back when it strays too far. Update measures the distances to the player and
 * to the outpost, and the switch acts on currentState. Every transition sets a new NavMeshAgent
 * destination and the IsWalking animator flag, and zeroes all three timers so no timing carries
 * over. Attacks either call PlayerHealth.TakeDamage directly or spawn aoePrefab under the player,
 * and the Idle state refills BossHealth.
 */
using UnityEngine;
using UnityEngine.AI;

public class BossAI : MonoBehaviour
{
    public enum BossState { Idle, ChasePlayer, ReturnToOutpost }
    public BossState currentState = BossState.Idle;

    public float playerDetectionRange = 15f;
    public float attackRange = 2f;
    /// <summary>
    /// Leash radius around the outpost. The boss only starts a chase inside it and abandons a chase
    /// once it moves beyond it.
    /// </summary>
    public float outpostReturnThreshold = 20f;

    public float attackCooldown = 1f;
    public float magicAttackCooldown = 10f;
    /// <summary>
    /// Seconds spent chasing without reaching attack range before the boss stops to charge a magic
    /// attack. The charge itself then takes another magicAttackCooldown seconds.
    /// </summary>
    public float timeBeforeMagicAttack = 5f;

    public float normalAttackDamage = 20f;

    public Transform outpostPosition;
    public Transform playerTransform;

    // Private States
    private float attackTimer;
    private float magicTimer;
    private float timeSpentTryingToAttack;

    public GameObject aoePrefab;

    private NavMeshAgent agent;
    private Animator animator;
    private BossHealth bossHealth;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        bossHealth = GetComponent<BossHealth>();

        agent.SetDestination(outpostPosition.position);
        animator.SetBool("IsWalking", false);
    }

    void Update()
    {
        float distanceToPlayer = Vector3.Distance(transform.position, playerTransform.position);
        float distanceToOutpost = Vector3.Distance(transform.position, outpostPosition.position);

        switch (currentState)
        {
            case BossState.Idle:
                animator.SetBool("IsWalking", false);

                // 🛠️ === Regenerate health if not full ===
                if (bossHealth != null && bossHealth.health < bossHealth.maxHealth)
                {
                    // This runs on every idle frame, so any damage taken while idle is undone on
                    // the next frame.
                    bossHealth.RegenerateFullHealth();
                }

                // The boss itself must also be inside the leash, as well as the player being
                // within detection range.
                if (distanceToPlayer < playerDetectionRange && distanceToOutpost <= outpostReturnThreshold)
                {
                    currentState = BossState.ChasePlayer;
                    agent.SetDestination(playerTransform.position);
                    animator.SetBool("IsWalking", true);
                    attackTimer = 0f;
                    magicTimer = 0f;
                    timeSpentTryingToAttack = 0f;
                }
                break;

            case BossState.ChasePlayer:
                agent.SetDestination(playerTransform.position);
                animator.SetBool("IsWalking", true);
                timeSpentTryingToAttack += Time.deltaTime;

                // Checked before any attack logic, so a boss that gives up the chase never attacks
                // in that same frame.
                if (distanceToPlayer > playerDetectionRange || distanceToOutpost > outpostReturnThreshold)
                {
                    currentState = BossState.ReturnToOutpost;
                    agent.SetDestination(outpostPosition.position);
                    animator.SetBool("IsWalking", true);
                    attackTimer = 0f;
                    magicTimer = 0f;
                    timeSpentTryingToAttack = 0f;
                    break;
                }

                if (distanceToPlayer <= attackRange)
                {
                    // Reaching attack range restarts the magic countdown. The first hit lands only
                    // after attackCooldown seconds in range, because attackTimer starts at zero;
                    // with the defaults that is one 20-damage hit per second.
                    timeSpentTryingToAttack = 0f;
                    agent.ResetPath();
                    animator.SetBool("IsWalking", false);
                    attackTimer += Time.deltaTime;

                    if (attackTimer >= attackCooldown)
                    {
                        animator.SetTrigger("normalAttack");
                        Debug.Log("Boss performs NORMAL attack!");

                        PlayerHealth player = playerTransform.GetComponent<PlayerHealth>();
                        if (player != null)
                        {
                            player.TakeDamage(normalAttackDamage);
                        }

                        attackTimer = 0f;
                    }
                }
                else if (timeSpentTryingToAttack >= timeBeforeMagicAttack)
                {
                    // This clears the destination set above, so the boss stands still while
                    // charging. With the defaults, the first magic attack fires 15 s after a chase
                    // began out of reach (5 s chasing plus 10 s charging). magicTimer is not
                    // cleared when the player enters attack range, so an interrupted charge
                    // resumes where it left off.
                    agent.ResetPath();
                    animator.SetBool("IsWalking", false);
                    magicTimer += Time.deltaTime;

                    if (magicTimer >= magicAttackCooldown)
                    {
                        animator.SetTrigger("magicAttack");
                        Debug.Log("Boss performs MAGIC ATTACK!");

                        if (aoePrefab != null && playerTransform != null)
                        {
                            // Spawned one unit below the player's position with no rotation.
                            // BossAOE then damages the player while they stay inside it.
                            Vector3 spawnPosition = new Vector3(
                                playerTransform.position.x,
                                playerTransform.position.y - 1f,
                                playerTransform.position.z
                            );
                            Instantiate(aoePrefab, spawnPosition, Quaternion.identity);
                        }

                        magicTimer = 0f;
                        timeSpentTryingToAttack = 0f;
                    }
                }
                break;

            case BossState.ReturnToOutpost:
                agent.SetDestination(outpostPosition.position);
                animator.SetBool("IsWalking", true);

                // Arrival tolerance of one unit. From Idle the boss regenerates and watches for
                // the player again.
                if (distanceToOutpost <= 1f)
                {
                    currentState = BossState.Idle;
                    agent.ResetPath();
                    animator.SetBool("IsWalking", false);
                    attackTimer = 0f;
                    magicTimer = 0f;
                    timeSpentTryingToAttack = 0f;
                }
                break;
        }
    }
}
