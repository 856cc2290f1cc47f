/*
 * Runs the main menu. On Awake it fills five high-score labels from the PlayerPrefs keys High1 to
 * High5, which the level HUD writes, and shows 0 where none is saved; it also toggles a pause
 * panel by freezing and restoring Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement; // Pour recharger la scène durant le retry
using TMPro;

public class MainMenuUIManager : MonoBehaviour
{
    [SerializeField] private GameObject _pauseMenu;
    public bool isPaused;

    public void Awake()
    {
        GameObject.Find("Hi-Score1").GetComponent<TextMeshPro>().text=(PlayerPrefs.GetInt("High1", 0)).ToString();
        GameObject.Find("Hi-Score2").GetComponent<TextMeshPro>().text=(PlayerPrefs.GetInt("High2", 0)).ToString();
        GameObject.Find("Hi-Score3").GetComponent<TextMeshPro>().text=(PlayerPrefs.GetInt("High3", 0)).ToString();
        GameObject.Find("Hi-Score4").GetComponent<TextMeshPro>().text=(PlayerPrefs.GetInt("High4", 0)).ToString();
        GameObject.Find("Hi-Score5").GetComponent<TextMeshPro>().text=(PlayerPrefs.GetInt("High5", 0)).ToString();
    }

    public void Pause()
    {
        isPaused = true;
        Time.timeScale = 0;
        _pauseMenu.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1;
        _pauseMenu.SetActive(false);
        isPaused = false;
    }
    public void Quit()
    {
        print("QUITT");
        Application.Quit();
    }

    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) || 
            Input.GetKeyDown("joystick button 7") ||
            Input.GetKeyDown("joystick button 6")
        )
        {
            // The toggle reads Time.timeScale rather than isPaused, so a scale of 0 set elsewhere
            // also makes the next press resume.
            if (Time.timeScale!= 0) Pause();
            else Resume();
        }
    }
}
