/*
 * Runs a level as a per-frame state machine: rounds of invaders, then a boss phase, then a win
 * screen and a return to the main menu. Awake creates the hidden boss and caches scene objects,
 * and Start hides the win visuals. While invaders remain, Update does nothing but the boss-death
 * check. Once none remain and no rounds are left, it scrolls the camera, player, borders, UI and
 * transition objects upward and shows the boss. When the boss dies, it stops the timer, shows the
 * win visuals and schedules the menu load.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MyLevel : MonoBehaviour
{
    public Boss bossPrefab;
    private float startingY = 0;
    /// <summary>
    /// Never set on the falling-boss path, so the descent check in Update keeps running each frame.
    /// </summary>
    private bool bossSpawned = false;
    public bool isRotationalLevel = true;

    public int invadersRounds = 3;

    /// <summary>
    /// Set once the camera reaches y 7.075; the upward scroll stops after that.
    /// </summary>
    public bool alreadyTranslated = false;
    public bool phase1completed = false;
    public bool bossFallLevel = false;
    private Player _player;
    private GameObject _borders;
    private UIManager _uiManager;
    private GameObject _fin;
    private Boss _boss;
    public GameObject _transi;

    void Awake()
    {
        // Raises DOTween's pool to 4000 tweeners and 50 sequences.
        DOTween.SetTweensCapacity(4000, 50);
        _boss = Instantiate(bossPrefab, transform);
        // Stores the spawn height, which is where the falling boss stops its descent.
        startingY = _boss.transform.position.y;
        // A falling boss starts 15 units higher; at 2.5 units per second it needs about 6 seconds
        // to come down.
        if (bossFallLevel)
            _boss.transform.position = new Vector3(_boss.transform.position.x, _boss.transform.position.y+15, _boss.transform.position.z);
        else
            _boss.transform.position = new Vector3(_boss.transform.position.x, _boss.transform.position.y, _boss.transform.position.z);
        _boss.gameObject.SetActive(false);
        _player = FindObjectOfType<Player>();
        _borders = GameObject.Find("Borders");
        _fin = GameObject.Find("Fin");
        _uiManager = FindObjectOfType<UIManager>();
        _uiManager.StartChrono();
        _transi = GameObject.Find("transi");
    }

    void Start()
    {
        // A zero-length fade and scale hide these objects at once, until winGame reveals them.
        GameObject.Find("Logo").GetComponent<SpriteRenderer>().DOFade(0, 0);
        GameObject.Find("Sucess").GetComponent<SpriteRenderer>().DOFade(0, 0);
        GameObject.Find("SucessText").transform.DOScale(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (_player.isDead == true)
        {
            return;
        }
        // An empty scene either starts the next round or, once the rounds are used up, starts the
        // boss phase.
        if (FindObjectOfType<Invader>() == null)
        {

            if (invadersRounds == 0)
            {
                // phase1completed is set right after this check, so the transition is scheduled
                // only once.
                if (phase1completed == false)
                {
                    Invoke("MakeTransition", 4f);
                }
                phase1completed = true;
                if (bossSpawned == false)
                {
                    _boss.gameObject.SetActive(true);
                    GameObject.Find("HealthBarBackground").GetComponent<Image>()?.DOFade(1, 5);
                    GameObject.Find("Health").GetComponent<Image>()?.DOFade(1, 5);
                    if (bossFallLevel)
                    {
                        if (_boss.transform.position.y > startingY)
                            _boss.transform.Translate(Time.deltaTime * Vector3.down * 2.5f);
                    }
                    else
                        bossSpawned = true;
                }
                if (alreadyTranslated == false)
                {
                    _player.canShoot = false;
                    // Each scrolled object moves at 2.5 units per second; starting from y 0, the
                    // camera would reach 7.075 after about 2.8 seconds.
                    Camera.main.transform.Translate(Time.deltaTime * Vector3.up * 2.5f);
                    _player.transform.Translate(Time.deltaTime * Vector3.up * 2.5f);
                    _borders.transform.Translate(Time.deltaTime * Vector3.up * 2.5f);
                    _uiManager.transform.Translate(Time.deltaTime * Vector3.up * 2.5f);
                    _fin.transform.Translate(Time.deltaTime * Vector3.up * 2.5f);
                    _transi.transform.Translate(Time.deltaTime * Vector3.up * 2.5f);
                }
                if (Camera.main.transform.position.y >= 7.075f)
                {
                    alreadyTranslated = true;
                    if (isRotationalLevel)
                    {
                        _player.isHorizontal = false;
                        _player.canMove = false;
                        // Euler(0,0,-1) has a z of 359, so multiplying by -1 or -2 turns the
                        // player by +1 or +2 degrees per frame while z is at most 270. The step
                        // slows to 1 degree from 260 onward.
                        if (_player.transform.rotation.eulerAngles.z <= 270f)
                        {
                            if (_player.transform.rotation.eulerAngles.z >= 260f)
                                _player.transform.Rotate(Quaternion.Euler(0.0f, 0.0f, -1.0f).eulerAngles * -1f, Space.Self);
                            else
                                _player.transform.Rotate(Quaternion.Euler(0.0f, 0.0f, -1.0f).eulerAngles * -2f, Space.Self);
                        }
                        // Steers the player into the band of x from -7.55 to -7.45, moving up-left
                        // quickly or up-right slowly. Control returns only inside that band.
                        if (_player.transform.position.x > -7.45f)
                        {
                            _player.transform.Translate(Time.deltaTime * new Vector3(-1, 1, 0) * 6, Space.World);
                        }
                        else if (_player.transform.position.x < -7.55f)
                        {
                            _player.transform.Translate(Time.deltaTime * new Vector3(1, 1, 0) * 1, Space.World);
                        }
                        else
                        {
                            _player.canShoot = true;
                            _player.canMove = true;
                        }
                    }
                    else
                    {
                        _player.canShoot = true;
                        _player.canMove = true;
                    }
                }
            }
            else
            {
                // For example, with 3 rounds, three more waves are spawned before the boss phase
                // starts.
                invadersRounds = invadersRounds - 1;
                GameObject.Find("Invaders").GetComponent<Invaders>().SpawnInvaders();
            }

        }
        // This block runs on every frame while the boss is dead, so its tweens and invokes are
        // started again each frame.
        if (_boss.isDead == true)
        {
            _player.isInvincible = true;
            _uiManager.StopChrono();
            _uiManager.UpdateHighScore();
            // The boss shrinks over 0.5 seconds, and HideBoss is timed to deactivate it just as
            // the shrink ends.
            _boss.transform.DOScale(0, 0.5f);
            Invoke("HideBoss", 0.5f);
            if (GameObject.Find("Invaders") != null)
                GameObject.Find("Invaders").SetActive(false);
            GameObject.Find("HealthBarBackground").GetComponent<Image>()?.DOFade(0, 0.5f);
            GameObject.Find("Health").GetComponent<Image>()?.DOFade(0, 0.5f);

            winGame();
        }
    }

    private void HideBoss()
    {
        _boss.gameObject.SetActive(false);
    }

    private void MakeTransition()
    {
        // The transition object grows fivefold while fading out over 2 seconds.
        _transi.transform.DOScale(5f, 2f);
        _transi.GetComponent<SpriteRenderer>().DOFade(0, 2f);
    }

    public void winGame()
    {
        GameObject.Find("Logo").GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
        GameObject.Find("Sucess").GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
        GameObject.Find("SucessText").transform.DOScale(1, 0.5f);
        // The win visuals fade in over 0.5 seconds, and the main menu loads 5 seconds after this
        // call.
        Invoke("DelayMenu", 5f);
    }

    public void DelayMenu()
    {
        SceneManager.LoadScene("0_MainMenu");
    }
}
