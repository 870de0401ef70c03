/*
 * Tracks the car's remaining hits from trigger contacts and shows them on three UI icons every
 * frame. An obstacle hit costs one point and starts a blink coroutine that toggles the model's
 * mesh renderers and ignores further obstacles meanwhile. Heal pickups add a point up to three. At
 * zero the model is hidden and isDead is set, which GameManager polls each frame; Clear and Finish
 * triggers call back into GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarHealth : MonoBehaviour
{
    [SerializeField] private Transform CarModel;
    [SerializeField] private int MaxHealth = 3;
    [SerializeField] private GameObject[] HealthUI = new GameObject[3];
    [SerializeField] private GameManager gameManager;

    private int Health = 3;
    /// <summary>
    /// Filled once in Awake from direct children of CarModel only, so renderers on deeper
    /// descendants are neither blinked nor hidden.
    /// </summary>
    private List<MeshRenderer> renderers = new List<MeshRenderer>();
    /// <summary>
    /// Never reset here once set, so GameManager keeps seeing the car as dead until the scene
    /// reloads.
    /// </summary>
    public bool isDead = false;
    private bool isImmune = false;
    private AudioSource SFX;
    private void Awake()
    {
        foreach (Transform child in CarModel)
        {
            MeshRenderer childRenderer = child.GetComponent<MeshRenderer>();
            if (childRenderer != null)
            {
                renderers.Add(childRenderer);
            }
        }
        SFX = GetComponent<AudioSource>();
    }

    void Update()
    {
        // Example: Health 2 shows icons 0 and 1 and hides icon 2; zero or any negative value hides
        // all three.
        switch (Health)
        {
            case 3:
                HealthUI[0].SetActive(true);
                HealthUI[1].SetActive(true);
                HealthUI[2].SetActive(true);
                break;
            case 2:
                HealthUI[0].SetActive(true);
                HealthUI[1].SetActive(true);
                HealthUI[2].SetActive(false);
                break;
            case 1:
                HealthUI[0].SetActive(true);
                HealthUI[1].SetActive(false);
                HealthUI[2].SetActive(false);
                break;
            default:
                HealthUI[0].SetActive(false);
                HealthUI[1].SetActive(false);
                HealthUI[2].SetActive(false);
                break;
        }
        // Runs every frame, so it also re-hides the model after a running Immune coroutine
        // re-enables the renderers.
        if (Health <= 0)
        {
            isDead = true;
            ActivateRenderers(false);
        }
    }

    /// <summary>
    /// Blinks off, on, off, on in 0.3 second steps, about 0.9 seconds in all, with isImmune held
    /// true the whole time.
    /// </summary>
    IEnumerator Immune()
    {
        isImmune = true;
        ActivateRenderers(false);
        yield return new WaitForSeconds(.3f);
        ActivateRenderers(true);
        yield return new WaitForSeconds(.3f);
        ActivateRenderers(false);
        yield return new WaitForSeconds(.3f);
        ActivateRenderers(true);
        isImmune = false;
    }

    private void ActivateRenderers(bool enable)
    {
        foreach (MeshRenderer renderer in renderers)
        {
            renderer.enabled = enable;
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Obstacle" && !isImmune)
        {
            Health -= 1;
            StartCoroutine("Immune");
            SFX.Play();
            Destroy(coll.gameObject);
        }
        else if (coll.gameObject.tag == "Heal")
        {
            // The cap of three is fixed here, and the pickup is destroyed even when health is
            // already full.
            if (Health<3) {
                Health += 1;
            }
            Destroy(coll.gameObject);
        }
        else if (coll.gameObject.tag == "Clear")
        {
            // Clear and Finish objects are not destroyed, so entering them again repeats the call.
            gameManager.ShowClear();
        }
        else if (coll.gameObject.tag == "Finish")
        {
            gameManager.NextScene();
        }
    }
}
