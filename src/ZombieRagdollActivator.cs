using UnityEngine;

/// <summary>
/// Keeps the body's Rigidbodies kinematic while it is animated; ActivateRagdoll lets them go limp
/// and LaunchRagdoll pushes them.
/// </summary>
public class ZombieRagdollActivator : MonoBehaviour
{
    private Rigidbody[] bodies;
    private Animator animator;

    void Awake()
    {
        bodies = GetComponentsInChildren<Rigidbody>();
        animator = GetComponent<Animator>();

        foreach (Rigidbody body in bodies)
        {
            body.isKinematic = true;
        }
    }

    public void ActivateRagdoll()
    {
        if (animator != null)
            animator.enabled = false;

        foreach (Rigidbody body in bodies)
        {
            body.isKinematic = false;
        }

        Debug.Log("Ragdoll activated on " + gameObject.name);
    }

    public void LaunchRagdoll(Vector3 force)
    {
        foreach (Rigidbody body in bodies)
        {
            body.AddForce(force, ForceMode.Impulse);
        }

        Debug.Log("Ragdoll launched!");
    }
}
