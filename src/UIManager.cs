/*
 * Runs the in-level HUD: heart icons for the player's HP, a running chrono, the score and a
 * per-level high score kept in PlayerPrefs, plus a pause panel. Awake finds the Player and draws
 * the HP and the saved high score. Update then advances and formats the chrono only while
 * StartChrono has set isRunning, and checks the pause keys. Score gains go through AddScore, which
 * reads the elapsed chrono time, then UpdateScore and UpdateHighScore, so the best score is saved
 * as soon as it is beaten.
 */
using UnityEngine;
using UnityEngine.SceneManagement; // Pour recharger la scène durant le retry
using TMPro;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    // Attributs
    private Player player;
    public TextMeshPro chrono;
    private float time;
    private bool isRunning;
    private int minute;
    private int second;
    private int decisecond;
    private int score;
    private int highScore;
    private int menuIndex;
    [SerializeField] private GameObject _pauseMenu;

    void Awake()
    {
        player = FindObjectOfType<Player>();
        UpdateHP(player.HP);
        UpdateHighScore();
    }
    public void UpdateHP(int playerHP)
    {
        // Icons are named HP1 up to HPmax. With HP 2 and HPmax 3, HP1 and HP2 are shown and grow
        // to scale 1.5, while HP3 shrinks to 0 over 0.5 s.
        for (int i=1;i<=player.HP;i++)
        {
            GameObject.Find("HP"+i.ToString()).GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("HP"+i.ToString()).transform.DOScale(1.5f,.5f);
        }
        for (int i=player.HP+1;i<=player.HPmax;i++)
        {
            GameObject.Find("HP"+i.ToString()).transform.DOScale(0,.5f);
        }
    }
    // Gestion du chrono
    public void UpdateChrono()
    {
        if (isRunning)
        {
            // Shakes the Chrono object on every frame in the first 0.1 s after each multiple of 10
            // s, and harder after each multiple of 60 s, where both shakes fire; the time > 0.1
            // check skips the shake at the very start.
            if (time % 10 <= 0.1f && time > .1f)
            {
                GameObject.Find("Chrono").transform.DOShakeScale(.2f, .1f, 1, 90, true);
            }
            if (time % 60 <= 0.1f && time > .1f)
            {
                GameObject.Find("Chrono").transform.DOShakeScale(.2f, .3f, 1, 90, true);
            }
            time += Time.deltaTime;
            // Example: time 75.34 gives minute 1, second 15, decisecond 3.
            minute = (int)time/ 60;
            second = (int)time % 60;
            decisecond = ((int)(time * 10) % 10);
            // PadLeft right-aligns the text to a width set by how many characters each format
            // produces: under a minute, 9,4 is padded to 13 characters, and from one minute on,
            // m:ss,d is padded to 11.
            if (minute > 0)
            {
                if(minute<10){
                    chrono.text = (minute.ToString("0")+":"+second.ToString("00")+","+decisecond.ToString("0")).PadLeft(11);
                }
                else if (minute>99){
                    chrono.text = (minute.ToString("00")+":"+second.ToString("00")+","+decisecond.ToString("0")).PadLeft(8);
                }
                else{
                    chrono.text = (minute.ToString("00")+":"+second.ToString("00")+","+decisecond.ToString("0")).PadLeft(9);
                }
            }
                
            
            else
            {
                if(second < 10){
                    chrono.text = (second.ToString("0") +","+ decisecond.ToString("0")).PadLeft(13);
                }
                else{
                    chrono.text = (second.ToString("00") +","+ decisecond.ToString("0")).PadLeft(12);
                }
            }
        }
    }
    public void StartChrono()
    {
        isRunning = true;
    }
    public void StopChrono()
    {
        isRunning = false;
    }
    /// <summary>
    /// Zeroes the time and shows it with two decimals, a different format from the one UpdateChrono
    /// writes while running.
    /// </summary>
    public void ResetChrono()
    {
        time=0;
        chrono.text=time.ToString("F2");
    }
    // Gestion du score
    public void UpdateScore()
    {
        
        GameObject.Find("Score").GetComponent<TextMeshPro>().text=score.ToString();
        GameObject.Find("Score").transform.DOShakeScale(.2f, .1f, 10, 90, true);
        UpdateHighScore();
    }
    public void UpdateHighScore()
    {
        // Each level scene name maps to one key, High1 to High5, the same keys the main menu
        // reads. A stored value is replaced only by a strictly higher score, and in any other
        // scene highScore keeps its previous value.
        if(SceneManager.GetActiveScene().name=="1_OldMan")
        {
            if (score>PlayerPrefs.GetInt("High1", 0))
            {
                PlayerPrefs.SetInt("High1", score);
            }
            highScore = PlayerPrefs.GetInt("High1", 0);
        }
        if(SceneManager.GetActiveScene().name=="2_OrangeBear")
        {
            if (score>PlayerPrefs.GetInt("High2", 0))
            {
                PlayerPrefs.SetInt("High2", score);
            }
            highScore = PlayerPrefs.GetInt("High2", 0);
        }
        if(SceneManager.GetActiveScene().name=="3_Squid")
        {
            if (score>PlayerPrefs.GetInt("High3", 0))
            {
                PlayerPrefs.SetInt("High3", score);
            }
            highScore = PlayerPrefs.GetInt("High3", 0);
        }
        if(SceneManager.GetActiveScene().name=="4_Robot")
        {
            if (score>PlayerPrefs.GetInt("High4", 0))
            {
                PlayerPrefs.SetInt("High4", score);
            }
            highScore = PlayerPrefs.GetInt("High4", 0);
        }
        if(SceneManager.GetActiveScene().name=="5_Freddy")
        {
            if (score>PlayerPrefs.GetInt("High5", 0))
            {
                PlayerPrefs.SetInt("High5", score);
            }
            highScore = PlayerPrefs.GetInt("High5", 0);
        }
        GameObject.Find("Hi-Score").GetComponent<TextMeshPro>().text=highScore.ToString();
        GameObject.Find("Hi-Score").transform.DOShakeScale(.2f, .1f, 10, 90, true);
    }
    public void AddScore(int scoreToAdd)
    {
        // Integer arithmetic: the bonus is 100000 × scoreToAdd divided by (1000 × whole seconds +
        // 50000). Adding 10 at 0 s gives 10 + 20 = 30, and at 50 s gives 10 + 10 = 20, so the
        // bonus has halved by 50 s.
        score=score+scoreToAdd + 1000*(100 * scoreToAdd)/((int)time*1000 + 50000);
        UpdateScore(); 
    }

    public void Pause()
    {
        Time.timeScale = 0;
        _pauseMenu.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1;
        _pauseMenu.SetActive(false);
    }
    public void Restart()
    {
        // Reloads the active scene by name, which restarts the current level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1;
        _pauseMenu.SetActive(false);

    }
    public void MainMenu()
    {
        // Time.timeScale carries over between scenes, so it is reset before leaving a paused
        // level.
        Time.timeScale=1;
        SceneManager.LoadScene("0_MainMenu");
    }
    public void Quit()
    {
        Application.Quit();
    }
    
    // Update is called once per frame
    public void Update()
    {
        UpdateChrono();
        
        // PAUSE
        if(Input.GetKeyDown(KeyCode.Escape) || 
            Input.GetKeyDown("joystick button 7") ||
            Input.GetKeyDown("joystick button 6")
        )
        {
            // This handler only pauses; leaving the pause goes through Resume, Restart or
            // MainMenu.
            if (Time.timeScale != 0)
            Pause();
        }
    }
}
