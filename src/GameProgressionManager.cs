/*
 * Singleton that polls boss groups every frame and unlocks farms. Each farm starts disabled and is
 * switched on once every boss in its array is inactive or missing. When the finalBosses group is
 * cleared in the same way, it tells WinLoseManager once that the player has won.
 */
using UnityEngine;

public class GameProgressionManager : MonoBehaviour
{
    public static GameProgressionManager Instance;

    public GameObject[] appleBosses;
    public GameObject[] grapeBosses;
    public GameObject[] bananaBosses;
    public GameObject[] carrotBosses;
    public GameObject[] pumpkinBosses;

    public GameObject appleFarm;
    public GameObject grapeFarm;
    public GameObject bananaFarm;
    public GameObject carrotFarm;
    public GameObject pumpkinFarm;

    public GameObject[] finalBosses;
    public WinLoseManager man;

    private bool playerHasWon;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second instance destroys its own object and returns before touching the farms.
            Destroy(gameObject);
            return;
        }

        // Make sure all farms are disabled at start
        if (appleFarm != null) appleFarm.SetActive(false);
        if (grapeFarm != null) grapeFarm.SetActive(false);
        if (bananaFarm != null) bananaFarm.SetActive(false);
        if (carrotFarm != null) carrotFarm.SetActive(false);
        if (pumpkinFarm != null) pumpkinFarm.SetActive(false);
    }

    private void Update()
    {
        // The activeSelf guard makes each unlock happen once, and an unlocked farm is not locked
        // again here.
        if (!appleFarm.activeSelf && AreAllBossesDefeated(appleBosses))
        {
            Debug.Log("Unlocked Apple farm!");
            appleFarm.SetActive(true);
        }

        if (!grapeFarm.activeSelf && AreAllBossesDefeated(grapeBosses))
        {
            Debug.Log("Unlocked Grape farm!");
            grapeFarm.SetActive(true);
        }

        if (!bananaFarm.activeSelf && AreAllBossesDefeated(bananaBosses))
        {
            Debug.Log("Unlocked Banana farm!");
            bananaFarm.SetActive(true);
        }

        if (!carrotFarm.activeSelf && AreAllBossesDefeated(carrotBosses))
        {
            Debug.Log("Unlocked Carrot farm!");
            carrotFarm.SetActive(true);
        }

        if (!pumpkinFarm.activeSelf && AreAllBossesDefeated(pumpkinBosses))
        {
            Debug.Log("Unlocked Pumpkin farm!");
            pumpkinFarm.SetActive(true);
        }

        // Check if all final bosses are dead
        if (!playerHasWon && AreAllBossesDefeated(finalBosses))
        {
            PlayerWins();
            // This flag stops PlayerWins from firing on every frame after the win.
            playerHasWon = true;
        }
    }

    /// <summary>
    /// A boss counts as defeated when its entry is null or inactive in the hierarchy, which
    /// BossHealth arranges ten seconds after death. An empty array therefore counts as defeated
    /// immediately.
    /// </summary>
    private bool AreAllBossesDefeated(GameObject[] bosses)
    {
        foreach (GameObject boss in bosses)
        {
            if (boss != null && boss.activeInHierarchy)
            {
                return false; // At least one boss is still alive
            }
        }
        return true; // All dead
    }

    private void PlayerWins()
    {
        Debug.Log("PLAYER WINS THE GAME!");
        man.PlayerWins();
    }
}
