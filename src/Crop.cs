/*
 * Runs one planting plot through planting, watering, growing and harvesting while the player is
 * inside its trigger. A left click plants the crop when the inventory has seeds and slot 2 is
 * selected, and a later click waters it. A watered crop advances one growthStages object every
 * growthTimePerStage seconds, showing only the current stage. At the last stage, pressing F adds
 * cropYield fruit named after cropType to storage and resets the plot.
 */
using UnityEngine;

public class Crop : MonoBehaviour
{
    public enum CropType { Tomato, Pumpkin, Carrot, Grape, Apple, Banana }
    public CropType cropType;

    [Header("Growth Settings")]
    public GameObject[] growthStages;
    public float growthTimePerStage = 5f;
    /// <summary>
    /// -1 means no stage is shown; planting advances it to 0.
    /// </summary>
    private int currentStage = -1;
    public float growthTimer = 0f;

    [Header("References")]
    public Storage storage;
    public PlayerInventory playerInventory;
    public int cropYield = 1; // How much fruit you get per crop

    private bool playerInRange;
    private bool isPlanted = false;
    private bool isFullyGrown = false;
    private bool isWatered = false;

    private void Start()
    {
        ResetCrop();
    }

    private void Update()
    {
        bool wasPlanted = isPlanted; // The click that plants does not also water.

        if (playerInRange && !isPlanted && Input.GetMouseButtonDown(0))
        {
            if (playerInventory.HasSeeds() && playerInventory.inventoryIndex == 2)
            {
                playerInventory.ConsumeSeed();
                PlantCrop();
            }
            else
            {
                Debug.Log("No seeds to plant!");
            }
        }

        if (playerInRange && isFullyGrown && Input.GetKeyDown(KeyCode.F))
        {
            CollectCrop();
        }

        if (playerInRange && wasPlanted && !isFullyGrown && Input.GetMouseButtonDown(0))
        {
            Watered();
        }

        // isWatered is only cleared by harvesting or replanting, so one watering carries the crop
        // through every stage. With five stages at 5 s each, full growth takes 20 s after
        // watering, because stage 0 already appears at planting.
        if (isPlanted && !isFullyGrown && isWatered)
        {
            growthTimer += Time.deltaTime;

            if (growthTimer >= growthTimePerStage)
            {
                AdvanceGrowthStage();
                growthTimer = 0f;
            }
        }
    }

    private void PlantCrop()
    {
        isPlanted = true;
        isWatered = false;
        currentStage = -1;
        AdvanceGrowthStage();
        Debug.Log("Planted: " + cropType);
    }

    private void AdvanceGrowthStage()
    {
        currentStage++;

        for (int i = 0; i < growthStages.Length; i++)
        {
            growthStages[i].SetActive(i == currentStage);
        }

        // A crop with a single stage is fully grown the moment it is planted.
        if (currentStage == growthStages.Length - 1)
        {
            isFullyGrown = true;
            Debug.Log("Crop fully grown!");
        }
    }

    public void Watered()
    {
        if (isPlanted && !isFullyGrown)
        {
            isWatered = true;
            Debug.Log("Crop watered!");
        }
    }

    public void CollectCrop()
    {
        if (isFullyGrown)
        {
            Debug.Log("Collected: " + cropType);

            // Add multiple fruits based on cropYield
            for (int i = 0; i < cropYield; i++)
            {
                // Each fruit is added separately, using the enum name such as Tomato.
                storage.AddFruit(cropType.ToString());
            }

            ResetCrop();
        }
    }

    private void ResetCrop()
    {
        isPlanted = false;
        isWatered = false;
        isFullyGrown = false;
        currentStage = -1;
        growthTimer = 0f;

        foreach (GameObject stage in growthStages)
        {
            stage.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
        }
    }
}
