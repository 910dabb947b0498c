/*
 * Hold-to-activate shield. Holding Space or any touch for shieldActivationTime (0.5 s) turns it on
 * and releasing turns it off. While off it regenerates at shieldRegenRate per second up to
 * maxShieldDuration. It does not drain while held: only HandleShieldHit, called by
 * PlayerController on Shield triggers, subtracts shieldDecayOnHit. Reaching zero blocks activation
 * until regeneration is full again. The bar shows the current/max ratio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Shield : MonoBehaviour
{
    /// <summary>
    /// This is assigned in Start, so it stays null until this Start runs.
    /// </summary>
    public static Shield Instance;
    public float maxShieldDuration;
    private float currentShieldDuration;
    public bool isShieldActive;
    public float shieldRegenRate;
    public float shieldDecayOnHit;
    private float touchHoldTime;
    public Image shieldBar;
    public GameObject shieldVisual;
    public TextMeshProUGUI shieldexpired;
    private bool shieldDepleted = false;
    private float shieldActivationTime = 0.5f;
    private bool isRegenComplete = false;

    void Start()
    {
        Instance = this;
        currentShieldDuration = maxShieldDuration;
        UpdateShieldUI();
        // The shield starts full and switched off.
        DeactivateShield();
    }

    void Update()
    {
        HandleShieldActivation();
        RegenerateShield();
    }

    void HandleShieldActivation()
    {
        if (Input.touchCount > 0 || Input.GetKey(KeyCode.Space))
        {
            touchHoldTime += Time.deltaTime;

            // With an activation time of 0.5 s, ActivateShield is called every frame after half a
            // second of holding.
            if (touchHoldTime >= shieldActivationTime && !shieldDepleted)
            {
                ActivateShield();
            }
        }
        else
        {
            touchHoldTime = 0;
            // While depleted, deactivation is skipped here because HandleShieldHit already ran it.
            if (!shieldDepleted)
            {
                DeactivateShield();
            }
        }
    }

    void RegenerateShield()
    {
        // The shield regenerates only while off. isRegenComplete makes the unblock below run once
        // per depletion.
        if (!isShieldActive && currentShieldDuration < maxShieldDuration)
        {
            currentShieldDuration += shieldRegenRate * Time.deltaTime;
            currentShieldDuration = Mathf.Clamp(currentShieldDuration, 0, maxShieldDuration);
            UpdateShieldUI();

            if (currentShieldDuration >= maxShieldDuration && !isRegenComplete)
            {
                isRegenComplete = true;
                shieldDepleted = false;
                shieldexpired.text = "";
            }
        }
    }

    public void ActivateShield()
    {
        // At zero this call does nothing and the shield stays off.
        if (currentShieldDuration > 0)
        {
            isShieldActive = true;
            shieldVisual.SetActive(true);
        }
    }

    public void DeactivateShield()
    {
        isShieldActive = false;
        shieldVisual.SetActive(false);

        // Running out shows the message and schedules it to clear after 2 s of scaled time.
        if (currentShieldDuration <= 0)
        {
            shieldexpired.gameObject.SetActive(true);
            shieldexpired.text = "Shield ran out, Cannot activate shield.";

            StartCoroutine(ClearShieldExpiredMessage());
        }
    }


    private IEnumerator ClearShieldExpiredMessage()
    {
        yield return new WaitForSeconds(2f);
        shieldexpired.text = "";

        // This hides the text object itself until the next message turns it back on.
        shieldexpired.gameObject.SetActive(false);
    }

    public void HandleShieldHit()
    {

        if (isShieldActive)
        {
            // Each hit costs shieldDecayOnHit. Reaching 0 sets shieldDepleted, which blocks
            // activation until regen fills the shield again.
            currentShieldDuration -= shieldDecayOnHit;
            currentShieldDuration = Mathf.Clamp(currentShieldDuration, 0, maxShieldDuration);
            UpdateShieldUI();

            if (currentShieldDuration <= 0)
            {
                shieldDepleted = true;
                isRegenComplete = false;
                DeactivateShield();
            }
        }
    }


    public void UpdateShieldUI()
    {
        if (shieldBar != null)
        {
            // For example, 3 of 10 fills the bar to 30%.
            shieldBar.fillAmount = currentShieldDuration / maxShieldDuration;
        }
    }
}
