/*
 * Keeps a count for each of six fruit kinds used as ammo, addressed by name in any letter case,
 * and copies every count to its optional text label each frame. AddFruit adds one and HasFruit
 * tests for at least one. ConsumeFruit removes one only when HasFruit agrees, so counts changed
 * through it never drop below zero.
 */
using UnityEngine;
using TMPro;

public class Storage : MonoBehaviour
{
    [Header("Fruit Inventory")]
    public int tomatoCount = 0;
    public int pumpkinCount = 0;
    public int carrotCount = 0;
    public int bananaCount = 0;
    public int appleCount = 0;
    public int grapeCount = 0;
    
    public TMP_Text TomatoAmmo;
    public TMP_Text pumpkinAmmo;
    public TMP_Text carrotAmmo;
    public TMP_Text bananaAmmo;
    public TMP_Text appleAmmo;
    public TMP_Text grapeAmmo;
    void Update()
    {
        // Labels are refreshed every frame rather than on change, so direct edits to the public
        // counts also show up.
        if (TomatoAmmo != null) TomatoAmmo.text = tomatoCount.ToString();
        if (pumpkinAmmo != null) pumpkinAmmo.text = pumpkinCount.ToString();
        if (carrotAmmo != null) carrotAmmo.text = carrotCount.ToString();
        if (bananaAmmo != null) bananaAmmo.text = bananaCount.ToString();
        if (appleAmmo != null) appleAmmo.text = appleCount.ToString();
        if (grapeAmmo != null) grapeAmmo.text = grapeCount.ToString();
    }

    public void AddFruit(string fruitType)
    {
        // ToLower makes "Banana", "banana" and "BANANA" reach the same case; an unrecognised name
        // only logs a warning.
        switch (fruitType.ToLower())
        {
            case "tomato":
                tomatoCount++;
                break;
            case "pumpkin":
                pumpkinCount++;
                break;
            case "carrot":
                carrotCount++;
                break;
            case "banana":
                bananaCount++;
                break;
            case "apple":
                appleCount++;
                break;
            case "grape":
                grapeCount++;
                break;
            default:
                Debug.LogWarning("Unknown fruit type: " + fruitType);
                break;
        }
    }

    public bool HasFruit(string fruitType)
    {
        switch (fruitType.ToLower())
        {
            case "tomato": return tomatoCount > 0;
            case "pumpkin": return pumpkinCount > 0;
            case "carrot": return carrotCount > 0;
            case "banana": return bananaCount > 0;
            case "apple": return appleCount > 0;
            case "grape": return grapeCount > 0;
            // Unknown names report no fruit, which also makes ConsumeFruit do nothing for them.
            default: return false;
        }
    }

    public void ConsumeFruit(string fruitType)
    {
        if (HasFruit(fruitType))
        {
            // HasFruit has already matched one of these six names, so no default case is needed.
            switch (fruitType.ToLower())
            {
                case "tomato": tomatoCount--; break;
                case "pumpkin": pumpkinCount--; break;
                case "carrot": carrotCount--; break;
                case "banana": bananaCount--; break;
                case "apple": appleCount--; break;
                case "grape": grapeCount--; break;
            }
            Debug.Log("Storage: Used 1 " + fruitType);
        }
    }
}
