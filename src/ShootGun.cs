/*
 * Fires fruit projectiles from firePoint and spends one matching fruit from the player's storage
 * per shot. The selected index reads into the parallel fruitTypes, fruitFireRates and fruitPrefabs
 * arrays and the six selection icons, so all of them must share the order Tomato, Apple, Grape,
 * Banana, Carrot, Pumpkin. Each fruit has its own trigger style: held for Grape and Carrot,
 * clicked for the rest, and charged with the right button for Banana. nextFireTime is set after
 * each shot and gates the next one, and Q and E cycle the selection.
 */
using UnityEngine;

public class ShootGun : MonoBehaviour
{
    public Transform firePoint;
    public PlayerInventory playerInventory;
    public GameObject[] fruitPrefabs;

    public GameObject tomatoUI;
    public GameObject appleUI;
    public GameObject grapeUI;
    public GameObject bananaUI;
    public GameObject carrotUI;
    public GameObject pumpkinUI;

    /// <summary>
    /// Banana charge state: the charge grows while the right button is held and stays between 0 and
    /// maxBananaCharge seconds.
    /// </summary>
    private bool isChargingBanana = false;
    private float bananaCharge = 0f;
    private float maxBananaCharge = 3f;

    private int currentFruitIndex = 0;
    private float nextFireTime = 0f;
    public enum FruitType { Tomato, Apple, Grape, Banana, Carrot, Pumpkin }

    FruitType[] fruitTypes = new FruitType[] {
        FruitType.Tomato,
        FruitType.Apple,
        FruitType.Grape,
        FruitType.Banana,
        FruitType.Carrot,
        FruitType.Pumpkin
    };

    /// <summary>
    /// Seconds added to Time.time after a shot to get nextFireTime, indexed like fruitTypes.
    /// </summary>
    float[] fruitFireRates = new float[] {
        0.5f, // Tomato
        0.5f, // Apple
        0.1f, // Grape
        0.5f, // Banana 
        0.3f, // Carrot
        0.8f  // Pumpkin 
    };

    void Start()
    {
        UpdateSelectionUI();
    }

    void Update()
    {
        FruitType currentFruit = fruitTypes[currentFruitIndex];

        if (currentFruit == FruitType.Banana)
        {
            // Pressing the right button restarts charging from zero, and releasing it cancels the
            // charge without firing.
            if (Input.GetMouseButtonDown(1)) 
            {
                isChargingBanana = true;
                bananaCharge = 0f;
                Debug.Log("Start charging banana...");
            }
            else if (Input.GetMouseButtonUp(1))
            {
                isChargingBanana = false;
                Debug.Log("Stopped charging banana.");
            }

            if (isChargingBanana)
            {
                bananaCharge += Time.deltaTime;
                bananaCharge = Mathf.Clamp(bananaCharge, 0f, maxBananaCharge);

                // Fire banana when LMB clicked during charging
                if (Input.GetMouseButtonDown(0) && Time.time >= nextFireTime)
                {
                    ShootBanana();
                }
            }
        }
        else
        {
            switch (currentFruit)
            {
                case FruitType.Grape:
                    if (Input.GetMouseButton(0) && Time.time >= nextFireTime)
                        Shoot();
                    break;

                case FruitType.Carrot:
                    // Carrot waits an extra 0.1 s on top of its 0.3 s rate, so held fire repeats
                    // about every 0.4 s.
                    if (Input.GetMouseButton(0) && Time.time >= nextFireTime + 0.1f)
                        Shoot();
                    break;

                case FruitType.Tomato:
                case FruitType.Apple:
                case FruitType.Pumpkin:
                    // GetMouseButtonDown fires once per click, so these fruits need a fresh click
                    // for each shot even after the cooldown ends.
                    if (Input.GetMouseButtonDown(0) && Time.time >= nextFireTime)
                        Shoot();
                    break;
            }
        }

        // Fruit switching
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Adding the length before the modulo keeps the index non-negative: from 0, (0 - 1 +
            // 6) % 6 = 5 wraps to Pumpkin.
            currentFruitIndex = (currentFruitIndex - 1 + fruitTypes.Length) % fruitTypes.Length;
            Debug.Log("Selected fruit: " + fruitTypes[currentFruitIndex]);
            UpdateSelectionUI();
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            currentFruitIndex = (currentFruitIndex + 1) % fruitTypes.Length;
            Debug.Log("Selected fruit: " + fruitTypes[currentFruitIndex]);
            UpdateSelectionUI();
        }
    }

    void Shoot()
    {
        FruitType currentFruit = fruitTypes[currentFruitIndex];

        // Storage lowercases the name, so the enum's ToString output such as "Tomato" works as the
        // ammo key.
        if (playerInventory.HasAmmo(currentFruit.ToString()))
        {
            GameObject fruitPrefab = fruitPrefabs[currentFruitIndex];
            if (fruitPrefab == null)
            {
                Debug.LogWarning("No prefab assigned for " + currentFruit);
                return;
            }

            Instantiate(fruitPrefab, firePoint.position, firePoint.rotation);
            playerInventory.ConsumeAmmo(currentFruit.ToString());
            // The cooldown starts only after a shot that actually spawned; an empty store or a
            // missing prefab leaves nextFireTime unchanged.
            nextFireTime = Time.time + fruitFireRates[currentFruitIndex];
        }
        else
        {
            Debug.Log("No more " + currentFruit + " to shoot!");
        }
    }
    void ShootBanana()
    {
        if (playerInventory.HasAmmo(FruitType.Banana.ToString()))
        {
            // This only runs while Banana is selected, so currentFruitIndex is 3 here and picks
            // the banana prefab and fire rate.
            GameObject bananaPrefab = fruitPrefabs[currentFruitIndex];
            if (bananaPrefab == null)
            {
                Debug.LogWarning("No prefab assigned for Banana");
                return;
            }

            GameObject bananaObj = Instantiate(bananaPrefab, firePoint.position, firePoint.rotation);
            FruitProjectile bananaScript = bananaObj.GetComponent<FruitProjectile>();

            if (bananaScript != null)
            {
                // The charge is passed as a 0–1 fraction, so holding for 1.5 s of the 3 s maximum
                // gives 0.5.
                bananaScript.SetBananaCharge(bananaCharge / maxBananaCharge);
            }

            playerInventory.ConsumeAmmo(FruitType.Banana.ToString());
            nextFireTime = Time.time + fruitFireRates[currentFruitIndex];

            Debug.Log("Shot charged banana! Charge amount: " + (bananaCharge / maxBananaCharge));

            // Charging must be restarted with a new right-button press before the next banana.
            isChargingBanana = false; // Reset after shooting
            bananaCharge = 0f;
        }
        else
        {
            Debug.Log("No more Bananas to shoot!");
        }
    }
    void UpdateSelectionUI()
    {
        tomatoUI.SetActive(currentFruitIndex == 0);
        appleUI.SetActive(currentFruitIndex == 1);
        grapeUI.SetActive(currentFruitIndex == 2);
        bananaUI.SetActive(currentFruitIndex == 3);
        carrotUI.SetActive(currentFruitIndex == 4);
        pumpkinUI.SetActive(currentFruitIndex == 5);
    }
}
