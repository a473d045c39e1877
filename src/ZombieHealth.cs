using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// At zero health the zombie dies once: it stops, goes limp, pays the player and is removed
/// destroyDelay seconds later.
/// </summary>
public class ZombieHealth : MonoBehaviour
{
    public float health = 30f;
    public int coinReward = 5;
    public float destroyDelay = 3f;

    private bool isDead;

    public void TakeDamage(float damage)
    {
        // Hits after death are ignored, so a zombie pays only once.
        if (isDead) return;

        health -= damage;
        Debug.Log("Zombie took damage! Remaining health: " + health);

        if (health <= 0f)
        {
            Die();
        }
    }

    private void Die()
    {
        isDead = true;
        Debug.Log("Zombie is dead!");

        ZombieAI zombieAI = GetComponent<ZombieAI>();
        if (zombieAI != null)
            zombieAI.enabled = false;

        NavMeshAgent navMeshAgent = GetComponent<NavMeshAgent>();
        if (navMeshAgent != null)
        {
            navMeshAgent.isStopped = true;
            navMeshAgent.enabled = false;
        }

        ZombieRagdollActivator ragdollActivator = GetComponent<ZombieRagdollActivator>();
        if (ragdollActivator != null)
            ragdollActivator.ActivateRagdoll();

        PlayerMoney playerMoney = FindObjectOfType<PlayerMoney>();
        if (playerMoney != null)
            playerMoney.AddMoney(coinReward);

        Destroy(gameObject, destroyDelay);
    }
}
