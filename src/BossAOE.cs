/*
 * Hazard spawned by the boss's magic attack. It destroys itself after duration seconds and, while
 * a Player-tagged collider stays inside its trigger, deals damagePerSecond scaled by the frame
 * time.
 */
using UnityEngine;

public class BossAOE : MonoBehaviour
{
    public float duration = 4f;
    public float damagePerSecond = 10f;

    void Start()
    {
        Destroy(gameObject, duration);
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerHealth player = other.GetComponent<PlayerHealth>();
            if (player != null)
            {
                player.TakeDamage(damagePerSecond * Time.deltaTime);
            }
        }
    }
}
