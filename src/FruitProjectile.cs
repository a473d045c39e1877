/*
 * A fruit projectile fired along its forward axis. It damages Zombie- or Boss-tagged targets it
 * hits and removes itself on such a hit, or after lifetime seconds. A Pumpkin also explodes on any
 * collision, dealing half damage to each Zombie or Boss within explosionRadius. A banana's speed
 * and damage can be scaled by charge before launch.
 */
using UnityEngine;

public class FruitProjectile : MonoBehaviour
{
    public float speed = 10f;
    public float damage = 10f;
    public float lifetime = 5f;
    public float explosionRadius = 5f;
    public GameObject explosionFXPrefab;

    public enum FruitType { Tomato, Apple,Grape, Banana,Carrot, Pumpkin }
    public FruitType fruitType;

    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.linearVelocity = transform.forward * speed;
        Destroy(gameObject, lifetime);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Zombie"))
        {
            ZombieHealth health = collision.gameObject.GetComponent<ZombieHealth>();
            if (health != null)
            {
                health.TakeDamage(damage);
                // Destroy is deferred to the end of the frame, so the pumpkin check below still
                // runs after a direct hit.
                Destroy(gameObject);
            }
        }
//boss
        else if (collision.gameObject.CompareTag("Boss"))
        {
            BossHealth health = collision.gameObject.GetComponent<BossHealth>();
            if (health != null)
            {
                health.TakeDamage(damage);
                Destroy(gameObject);
            }
        }
        // This runs for any collision, including scenery. A target struck directly by a pumpkin
        // takes full damage plus half again from the blast if it lies within the radius.
        if (fruitType == FruitType.Pumpkin)
        {
            Explode();
        }
    }

   

    void Explode()
    {
        Debug.Log("Pumpkin explodes!");
        if (explosionFXPrefab != null)
        {
            GameObject fx = Instantiate(explosionFXPrefab, transform.position, Quaternion.identity);
            Destroy(fx, 2f);
        }
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, explosionRadius);

        foreach (Collider hit in hitColliders)
        {
            if (hit.CompareTag("Zombie"))
            {
                ZombieHealth health = hit.GetComponent<ZombieHealth>();
                if (health != null)
                {
                    health.TakeDamage(damage / 2);
                }
            }
            //boss
            else if (hit.CompareTag("Boss"))
            {
                BossHealth health = hit.GetComponent<BossHealth>();
                if (health != null)
                {
                    health.TakeDamage(damage / 2);
                }
            }
        }

        Destroy(gameObject);
    }

    public void SetBananaCharge(float normalizedCharge)
    {
        // Lerp clamps the charge to 0..1, so a charge of 0.5 gives 1.5× speed and 2× damage. Start
        // reads speed to set the launch velocity, so this must be called before Start runs;
        // repeated calls compound.
        speed *= Mathf.Lerp(1f, 2f, normalizedCharge);
        damage *= Mathf.Lerp(1f, 3f, normalizedCharge);

        Debug.Log("Banana projectile charged → Speed: " + speed + " Damage: " + damage);
    }
}
