/*
 * Ends the game once, with a win or a loss, and stages the ending. It shows the matching panel and
 * elapsed time, stops the first-person controller, and plays a sound and looping music. It also
 * hides the player UI, held items, the spawner and the zombies found by their ZombieHealth.
 * Cameras switch by Cinemachine priority, where the highest wins: a transition camera first takes
 * the gameplay camera's pose, then after 1.5 s hands over to the win or lose camera. A static
 * Instance keeps a single manager, and gameTimer counts play time until the game ends.
 */
using UnityEngine;
using TMPro; 
using System.Collections;
using Unity.Cinemachine;

public class WinLoseManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static WinLoseManager Instance;

    public GameObject winUI;
    public GameObject loseUI;
    public TMP_Text timeText;
    public TMP_Text timeText2;
    public AudioSource audioSource; // Sound effect audio source
    public AudioClip winSound;
    public AudioSource musicAudioSource; // Music audio source
    public AudioClip winMusic;

    public AudioClip loseSound;
    public AudioClip loseMusic;

    public CinemachineCamera winCamera;
    public CinemachineCamera loseCamera;
    public CinemachineCamera transitionCamera;

    public GameObject gameplayCameraObject;
    private Camera gameplayCamera;

    public MonoBehaviour firstPersonControllerScript;

    private Camera cinemachineCamera;

    public GameObject playerUI;
    public GameObject playerUI2;

    public GameObject playerItem1;
    public GameObject playerItem2;
    public GameObject playerItem3;

    public GameObject zombieSpawner;

    /// <summary>
    /// Set by PlayerWins or PlayerLoses. It stops the timer and the debug keys and makes later end
    /// calls skip the ending sequence.
    /// </summary>
    private bool gameEnded = false;
    private float gameTimer = 0f;
    private CinemachineCamera targetCameraToSwitchTo;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // The return stops a duplicate from hiding the shared UI or resetting camera
            // priorities after it has been scheduled for destruction.
            Destroy(gameObject);
            return;
        }

        if (winUI != null) winUI.SetActive(false);
        if (loseUI != null) loseUI.SetActive(false);

        cinemachineCamera = GetComponent<Camera>();
        if (cinemachineCamera != null)
        {
            cinemachineCamera.enabled = false;
        }

        if (gameplayCameraObject != null)
        {
            gameplayCameraObject.SetActive(true);
            gameplayCamera = gameplayCameraObject.GetComponent<Camera>();
        }

        // Both sources stay disabled until an ending enables one before playing it.
        if (audioSource != null) audioSource.enabled = false;
        if (musicAudioSource != null) musicAudioSource.enabled = false;

        // Passing null sets all three ending cameras to priority 0.
        SetCameraPriority(null);
    }

    void Update()
    {
        if (gameEnded == true) return;

        // L and H force a loss or a win from the keyboard while the game runs.
        if (Input.GetKeyDown(KeyCode.L))
        {
            PlayerLoses();
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerWins();
        }

         // Elapsed time stops once gameEnded is set, because the early return skips this line.
         gameTimer += Time.deltaTime;
    }

    public void PlayerWins()
    {

        // The time text is written before the gameEnded check, so a repeated call rewrites it with
        // the same frozen time.
        if (timeText != null && timeText2 != null)
        {
            timeText.text = "Time: " + FormatTime(gameTimer);
            timeText.enabled = true;

            timeText2.text = "Time: " + FormatTime(gameTimer);
            timeText2.enabled = true;
        }
        if (gameEnded == true) return;

        gameEnded = true;

        Debug.Log("PLAYER WINS!");

        if (winUI != null)
        {
            winUI.SetActive(true);
        }

        SwitchToTransitionCameraAndThen(winCamera);

        if (audioSource != null && winSound != null)
        {
            audioSource.enabled = true;
            audioSource.PlayOneShot(winSound);
        }

        if (musicAudioSource != null && winMusic != null)
        {
            musicAudioSource.enabled = true;
            musicAudioSource.clip = winMusic;
            musicAudioSource.volume = 0.5f;
            musicAudioSource.loop = true;
            musicAudioSource.Play();
        }

        DisableGameplayObjects();
    }

    public void PlayerLoses()
    {
        if (timeText != null && timeText2 != null)
        {
            timeText.text = "Time: " + FormatTime(gameTimer);
            timeText.enabled = true;

            timeText2.text = "Time: " + FormatTime(gameTimer);
            timeText2.enabled = true;
        }
        if (gameEnded == true) return;

        gameEnded = true;

        Debug.Log("PLAYER LOSES!");

        if (loseUI != null)
        {
            loseUI.SetActive(true);
        }

        SwitchToTransitionCameraAndThen(loseCamera);

        if (audioSource != null && loseSound != null)
        {
            audioSource.enabled = true;
            audioSource.PlayOneShot(loseSound);
        }

        if (musicAudioSource != null && loseMusic != null)
        {
            musicAudioSource.enabled = true;
            musicAudioSource.clip = loseMusic;
            musicAudioSource.volume = 0.5f;
            musicAudioSource.loop = true;
            musicAudioSource.Play();
        }

        DisableGameplayObjects();
    }

    private void SwitchToTransitionCameraAndThen(CinemachineCamera targetCamera)
    {
        if (firstPersonControllerScript != null)
        {
            firstPersonControllerScript.enabled = false;
        }

        if (transitionCamera != null && gameplayCameraObject != null)
        {
            transitionCamera.transform.position = gameplayCameraObject.transform.position;
            transitionCamera.transform.rotation = gameplayCameraObject.transform.rotation;

            // Priority 20 puts the transition camera on top at once. The target is parked at 9 so
            // it stays below until the coroutine raises it to 10.
            transitionCamera.Priority = 20;
            if (targetCamera != null)
                targetCamera.Priority = 9;

            targetCameraToSwitchTo = targetCamera;

            StartCoroutine(SwitchToTargetCameraAfterDelay(1.5f));
        }
        else
        {
            // Without a transition camera or gameplay camera object, the target camera is raised
            // straight to 10 and the other ending cameras are zeroed.
            SetCameraPriority(targetCamera);
        }
    }

    private IEnumerator SwitchToTargetCameraAfterDelay(float delay)
    {
        // WaitForSecondsRealtime counts unscaled time, so the 1.5 s handover happens even if
        // Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);
        
        if (transitionCamera != null)
            transitionCamera.Priority = 0;

        
        if (targetCameraToSwitchTo != null)
            targetCameraToSwitchTo.Priority = 10;

        if (audioSource != null && Camera.main != null)
        {
            // Moves the sound source 2 units ahead of the main camera so its audio is heard from
            // in front of the ending view.
            Vector3 inFrontOfCameraPosition = Camera.main.transform.position + Camera.main.transform.forward * 2f;
            audioSource.transform.position = inFrontOfCameraPosition;
        }
    }

    private void SetCameraPriority(CinemachineCamera activeCamera)
    {
        if (transitionCamera != null) transitionCamera.Priority = 0;
        if (winCamera != null) winCamera.Priority = 0;
        if (loseCamera != null) loseCamera.Priority = 0;

        if (activeCamera != null) activeCamera.Priority = 10;
    }

    private void DisableGameplayObjects()
    {
        if (playerUI != null) playerUI.SetActive(false);
        if (playerUI2 != null) playerUI2.SetActive(false);

        if (playerItem1 != null) playerItem1.SetActive(false);
        if (playerItem2 != null) playerItem2.SetActive(false);
        if (playerItem3 != null) playerItem3.SetActive(false);

        if (zombieSpawner != null) zombieSpawner.SetActive(false);

        // Zombies are found by their ZombieHealth component and deactivated, not destroyed.
        ZombieHealth[] allZombies = FindObjectsOfType<ZombieHealth>();
        foreach (ZombieHealth zombie in allZombies)
        {
            zombie.gameObject.SetActive(false);
        }

        Debug.Log("Gameplay objects and zombies disabled.");
    }
    private string FormatTime(float timeInSeconds)
    {
        // For 125.7 s, minutes = 2 and seconds = floor(5.7) = 5, formatted as "02:05"; fractions
        // are dropped, not rounded.
        int minutes = Mathf.FloorToInt(timeInSeconds / 60f);
        int seconds = Mathf.FloorToInt(timeInSeconds % 60f);
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
