/*
 * Runs a level: an Enter prompt, then a 3-2-1-Go countdown that enables CarMovement, Escape
 * pausing, dust effects while the car drives on ground, and a death screen once CarHealth reports
 * isDead. Both car components are fetched from the Car object in Awake so Start, Update and the
 * buttons can toggle movement. Retry reloads the Level scene, finishing loads NextLevel, and the
 * menu button loads "Menu". Pausing sets Time.timeScale to 0, and Resume and Start set it back to
 * 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField] private GameObject Car;
    [SerializeField] private GameObject PausePanel;
    [SerializeField] private GameObject DeathPanel;
    [SerializeField] private GameObject EnterPanel;
    [SerializeField] private GameObject OnePanel;
    [SerializeField] private GameObject TwoPanel;
    [SerializeField] private GameObject ThreePanel;
    [SerializeField] private GameObject GoPanel;
    [SerializeField] private GameObject Clear;
    [SerializeField] private ParticleSystem Dust1;
    [SerializeField] private ParticleSystem Dust2;
    [SerializeField] private ParticleSystem Death;
    [SerializeField] private AudioSource bgmSource;
    [SerializeField] private AudioSource sfxSource;
    /// <summary>
    /// Index 0 is played by Countdown, 1 by Resume and 2 on death, so at least three clips are
    /// needed.
    /// </summary>
    [SerializeField] private AudioClip[] SFX = new AudioClip[3];
    [SerializeField] private string Level;
    [SerializeField] private string NextLevel;
    /// <summary>
    /// Cleared on the first Enter press, so the countdown can start only once per scene load.
    /// </summary>
    private bool isStart = true;
    /// <summary>
    /// Blocks Escape during the countdown, because the countdown enables movement at Go and would
    /// undo a pause.
    /// </summary>
    private bool isCountingDown = false;
    /// <summary>
    /// isDead stays true, so this flag keeps the death sound and particles to a single play.
    /// </summary>
    private bool Died;
    private CarMovement Carmove;
    private CarHealth CarHP;

    private void Awake()
    {
        Carmove = Car.GetComponent<CarMovement>();
        CarHP = Car.GetComponent<CarHealth>();
    }
    void Start()
    {
        PausePanel.SetActive(false);
        DeathPanel.SetActive(false);
        EnterPanel.SetActive(true);
        OnePanel.SetActive(false);
        TwoPanel.SetActive(false);
        ThreePanel.SetActive(false);
        GoPanel.SetActive(false);
        Carmove.enabled = false;
        Clear.SetActive(false);
        // Time.timeScale is global and survives scene loads, so a scene loaded from the pause menu
        // would otherwise start frozen.
        Time.timeScale = 1;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return)&&isStart==true) //enter key
        {
            isStart = false;
            StartCoroutine("Countdown"); //starts the countdown when you press enter key
        }

        if (Input.GetKeyDown(KeyCode.Escape)&&isCountingDown==false) //Esc key
        {
            PausePanel.SetActive(true);
            Carmove.enabled = false;
            bgmSource.Pause();
            Time.timeScale = 0;
        }

        // Movement is disabled while paused, before Go and after death, so the dust stops in all
        // of those states.
        if (Carmove.enabled == true && Carmove.isGrounded)
        {
            Dust1.Play();
            Dust2.Play();
        }
        else
        {
            Dust1.Pause();
            Dust2.Pause();
        }

        // Checked every frame, so movement is disabled again even if Resume re-enabled it after
        // death.
        if (CarHP.isDead == true)
        {
            Carmove.enabled = false;
            DeathPanel.SetActive(true);
            if (!Died)
            {
                sfxSource.clip = SFX[2];
                sfxSource.Play();
                Death.Play();
                Died = true;
            }
            if (Input.GetKeyDown(KeyCode.R)) //r key
            {
                SceneManager.LoadScene(Level);
            }
        }
    }
    public void Resume() //resume button
    {
        sfxSource.clip = SFX[1];
        sfxSource.Play();
        PausePanel.SetActive(false);
        Carmove.enabled = true;
        bgmSource.UnPause();
        Time.timeScale = 1;
    }
    public void MainMenu() //Menu button
    {
        SceneManager.LoadScene("Menu");
    }
    public void ShowClear()
    {
        Clear.SetActive(true);
    }

    public void NextScene()
    {
        SceneManager.LoadScene(NextLevel);
    }
    /// <summary>
    /// Panels stack at one-second intervals, and movement starts at Go one second before the panels
    /// clear and the music begins.
    /// </summary>
    IEnumerator Countdown()
    {
        isCountingDown = true;
        sfxSource.clip = SFX[0];
        sfxSource.Play();
        EnterPanel.SetActive(false);
        ThreePanel.SetActive(true);
        yield return new WaitForSeconds(1);
        TwoPanel.SetActive(true);
        yield return new WaitForSeconds(1);
        OnePanel.SetActive(true);
        yield return new WaitForSeconds(1);
        GoPanel.SetActive(true);
        Carmove.enabled = true;
        yield return new WaitForSeconds(1);
        ThreePanel.SetActive(false);
        TwoPanel.SetActive(false);
        OnePanel.SetActive(false);
        GoPanel.SetActive(false);
        bgmSource.Play();
        isCountingDown = false;
    }
}
