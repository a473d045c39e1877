/*
 * Menu button handlers: one loads the scene named Game, and the other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour
{
    public void StartGame(){
        Debug.Log("Starting game...");
        SceneManager.LoadScene("Game");
    }
    public void ExitGame()
    {
        Debug.Log("Exiting game...");
        Application.Quit();
    }
}
