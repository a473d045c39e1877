/*
 * Sells seeds at a trigger zone. While a collider tagged Player is inside, the shop menu is shown
 * and each F press trades seedCost coins for one seed.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public int seedCost = 1;
    public PlayerMoney playerMoney;
    public PlayerInventory playerInventory;
    public GameObject shopMenuUI; // Reference to the ShopMenu Canvas
    /// <summary>
    /// Set and cleared only by the trigger callbacks, and gates purchases in Update.
    /// </summary>
    private bool playerInRange = false;

    void Start()
    {
        if (shopMenuUI != null)
        {
            shopMenuUI.SetActive(false); // Hide the shop at start
        }
    }

    void Update()
    {
        if (playerInRange && Input.GetKeyDown(KeyCode.F))
        {
            BuySeed();
        }
    }

    void BuySeed()
    {
        // The balance is checked first so a player without enough money gets a log message;
        // otherwise SpendMoney would do nothing while AddSeeds still added the seed.
        if (playerMoney.HasMoney(seedCost))
        {
            playerMoney.SpendMoney(seedCost);
            playerInventory.AddSeeds(1);
            Debug.Log("Bought 1 seed!");
        }
        else
        {
            Debug.Log("Not enough money to buy seed!");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;

            if (shopMenuUI != null)
            {
                shopMenuUI.SetActive(true); // Show the shop when player is near
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;

            if (shopMenuUI != null)
            {
                shopMenuUI.SetActive(false); // Hide the shop when player leaves
            }
        }
    }
}
