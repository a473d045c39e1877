/*
 * Spins its object about the Y axis at rotationSpeed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float rotationSpeed = 45f;
    void Update()
    {
        transform.Rotate(0f, rotationSpeed * Time.deltaTime, 0f);
    }
}
