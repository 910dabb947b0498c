/*
 * Keeps one settings object reachable through the static Instance, and holds an audio mixer
 * reference.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SettingsMenuManager : MonoBehaviour
{
    public AudioMixer mainAudioMixer;

    public static SettingsMenuManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Destroy is deferred, so the next check still runs, but Instance is already set and
            // keeps the first copy.
            Destroy(gameObject);
        }

        if (Instance == null)
        {
            Instance = this;
        }
    }

}
