/*
 * Holds the player's coin total and shows it as "Coins: N" text. Spending is refused silently when
 * the total is too low, and income is scaled by moneyMultiplier.
 */
using UnityEngine;
using TMPro;

public class PlayerMoney : MonoBehaviour
{
    public int currentMoney = 10;
    public TMP_Text moneyText;
    public int moneyMultiplier = 1; 
    void Start()
    {
        UpdateMoneyUI();
    }

    public bool HasMoney(int amount)
    {
        return currentMoney >= amount;
    }

    public void SpendMoney(int amount)
    {
        if (HasMoney(amount))
        {
            currentMoney -= amount;
            UpdateMoneyUI();
        }
    }

    public void AddMoney(int amount)
    {
        // Only income is scaled: with a multiplier of 2, AddMoney(5) adds 10.
        currentMoney += amount * moneyMultiplier;
        UpdateMoneyUI();
    }

    void UpdateMoneyUI()
    {
        if (moneyText != null)
        {
            moneyText.text = "Coins: " + currentMoney;
        }
    }
}
