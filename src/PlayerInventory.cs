using UnityEngine;
using TMPro;

/// <summary>
/// Holds the selected hotbar tool and the seed count; fruit ammo lives in Storage.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    public Storage storage;
    public GameObject[] hotbarSlots;
    public GameObject[] hotbarItems; // New array for items in hotbar
    public TMP_Text seedCountText;
    public enum ToolType { Gun, WateringCan, Seeds }

    public int inventoryIndex;

    [Header("Seed Settings")]
    public int seedCount = 10;

    public ToolType currentTool = ToolType.Gun; // Start holding the Gun

    void Start()
    {
        UpdateSeedUI();
    }

    void Update()
    {
        HandleInput();
    }
    
    /// <summary>
    /// Exactly three slots and three items are expected; shorter arrays throw here.
    /// </summary>
    void switchSlot(int slotIndex)
    {
        hotbarSlots[0].SetActive(slotIndex == 0); // Slot 0 ON if selected, else OFF
        hotbarSlots[1].SetActive(slotIndex == 1); // Slot 1 ON if selected, else OFF
        hotbarSlots[2].SetActive(slotIndex == 2); // Slot 2 ON if selected, else OFF

        // Now for the item
        hotbarItems[0].SetActive(slotIndex == 0); // Item 0 ON if selected, else OFF
        hotbarItems[1].SetActive(slotIndex == 1); // Item 1 ON if selected, else OFF
        hotbarItems[2].SetActive(slotIndex == 2); // Item 2 ON if selected, else OFF

        // inventoryIndex mirrors the slot chosen, 0 Gun, 1 WateringCan, 2 Seeds.
        inventoryIndex = slotIndex;
    }

    void HandleInput()
    {
        // else-if means only one tool switch is handled per frame even if several keys go down
        // together.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            currentTool = ToolType.Gun;
            switchSlot(0);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentTool = ToolType.WateringCan;
            switchSlot(1);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            currentTool = ToolType.Seeds;
            switchSlot(2);
        }
    }

    // --- Ammo / Fruit system ---
    public bool HasAmmo(string fruitType)
    {
        // Fruit names are passed as strings and matched case-insensitively by Storage.
        return storage.HasFruit(fruitType);
    }

    public void ConsumeAmmo(string fruitType)
    {
        if (HasAmmo(fruitType))
        {
            storage.ConsumeFruit(fruitType);
        }
    }

    // --- Seed logic ---
    public bool HasSeeds()
    {
        return seedCount > 0;
    }

    /// <summary>
    /// Does nothing at zero seeds, so the count never goes negative.
    /// </summary>
    public void ConsumeSeed()
    {
        if (HasSeeds())
        {
            seedCount--;
            UpdateSeedUI();
        }
    }

    /// <summary>
    /// No check on amount; a negative value lowers the count.
    /// </summary>
    public void AddSeeds(int amount)
    {
        seedCount += amount;
        UpdateSeedUI();
    }

    void UpdateSeedUI()
    {
        if (seedCountText != null)
        {
            seedCountText.text = "Seeds: " + seedCount;
        }
    }
}
