/*
 * Tracks the player's health and shows it as a 0–1 fraction on an optional slider each frame. When
 * health reaches zero, it marks the player dead once and reports the loss to the assigned
 * WinLoseManager. ResetPlayer restores full health.
 */
using UnityEngine;
using UnityEngine.UI; 

public class PlayerHealth : MonoBehaviour
{
    public float maxHealth = 100f;
    public float currentHealth;

    public Slider healthSlider;
    bool isDead;
    public WinLoseManager man;
    void Start()
    {

        currentHealth = maxHealth;

        UpdateHealthUI();
    }
    public void TakeDamage(float damage)
    {
        if (isDead) return;

        currentHealth -= damage;
        // Clamping keeps health in 0..maxHealth, so 20 health taking 30 damage ends at 0, not -10.
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
        UpdateHealthUI();

        Debug.Log("Player took damage! Current health: " + currentHealth);

        if (currentHealth <= 0)
        {
            Die();
        }
        
    }
    void Update()
    {
        UpdateHealthUI();

        if (currentHealth <= 0 && !isDead)
        {
            Die();
        }
    }
    void UpdateHealthUI()
    {
        if (healthSlider != null)
        {
            healthSlider.value = currentHealth / maxHealth;
        }
    }
    void Die()
    {
        isDead = true;
        Debug.Log("Player is dead!");
        man.PlayerLoses();
       
    }
    public void ResetPlayer()
    {
        currentHealth = maxHealth;
        isDead = false;
        UpdateHealthUI();
    }
}
