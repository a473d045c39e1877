/*
 * Tracks the boss's health and mirrors it to an optional TMP label. When health reaches zero it
 * runs a one-time death sequence: it disables BossAI and the NavMeshAgent, ragdolls and launches
 * the body, hides the label, and deactivates the whole object ten seconds later. BossAI calls
 * RegenerateFullHealth while idle, and projectiles call TakeDamage.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;

public class BossHealth : MonoBehaviour
{
    public float health = 500f;
    public float maxHealth = 500f;

    private Animator animator;
    private NavMeshAgent navMeshAgent;
    private BossAI bossAI;
    private ZombieRagdollActivator ragdollActivator;

    public GameObject stars;

    public TMP_Text healthText;

    private bool isDead;

    void Start()
    {
        animator = GetComponent<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        bossAI = GetComponent<BossAI>();
        ragdollActivator = GetComponent<ZombieRagdollActivator>();

        stars.SetActive(false);
        UpdateHealthText();
    }

    public void TakeDamage(float damage)
    {
        // After death, further hits and regeneration are ignored, so the death sequence runs only
        // once.
        if (isDead) return;

        health -= damage;
        Debug.Log("Boss took damage! Remaining health: " + health);
        UpdateHealthText();

        if (health <= 0f)
        {
            Die();
        }
    }

    // === Boss Regeneration ===
    public void RegenerateFullHealth()
    {
        if (isDead) return;

        health = maxHealth;
        Debug.Log("Boss fully regenerated health!");
        UpdateHealthText();
    }

    private void Die()
    {
        if (isDead) return;
        isDead = true;

        Debug.Log("Boss is dead!");
        stars.SetActive(true);

        if (bossAI != null)
            bossAI.enabled = false;

        if (navMeshAgent != null)
        {
            navMeshAgent.isStopped = true;
            navMeshAgent.enabled = false;
        }

        if (ragdollActivator != null)
        {
            ragdollActivator.ActivateRagdoll();
            Vector3 randomDirection = Random.onUnitSphere;
            // Making y non-negative points the launch into the upper hemisphere, and a force
            // between 10 and 20 scales it.
            randomDirection.y = Mathf.Abs(randomDirection.y);
            float randomForce = Random.Range(10f, 20f);
            ragdollActivator.LaunchRagdoll(randomDirection * randomForce);
        }

        if (healthText != null)
        {
            healthText.gameObject.SetActive(false);
        }

        // GameProgressionManager counts an inactive boss as defeated, so this death only counts
        // after the delay.
        Invoke(nameof(DisableBoss), 10f);
    }

    private void DisableBoss()
    {
        Debug.Log("Disabling Boss GameObject.");
        gameObject.SetActive(false);
    }

    private void UpdateHealthText()
    {
        // Ceil makes a boss with 0.4 health show 1 rather than 0.
        if (healthText != null)
            healthText.text = Mathf.Ceil(health).ToString();
    }
}
