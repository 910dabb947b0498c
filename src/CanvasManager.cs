/*
 * Handlers for UI buttons, dropdowns and sliders. Scene loads go through NewSceneAdviser; resume,
 * pause-menu swaps and restarts act on NewGameManager's state. The volume sliders write their
 * values straight into named parameters on SettingsMenuManager's audio mixer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour
{
    public TMP_Dropdown graphics;
    public Slider masterVol, musicVol, sfxVol;
    [SerializeField]
    private GameObject[] menus;

    public void LoadScene(int bIndex)
    {
        NewSceneAdviser.Instance.LoadScene(bIndex);
    }

    public void OnApplicationQuit()
    {
        Application.Quit();
    }

    public void ResumeGame()
    {
        // Setting the state is enough, because NewGameManager's Update sees the change, restores
        // the time scale and hides the menus.
        NewGameManager.Instance.gameState = NewGameManager.GameState.Playing;
    }

    public void SwitchPauseMenu(GameObject menu)
    {
        menu.SetActive(true);
        // Replacing pauseMenu makes NewGameManager's MenusUpdate treat this menu as the shown
        // pause menu until Paused is entered again, which restores the default.
        NewGameManager.Instance.pauseMenu = menu != null ? menu : NewGameManager.Instance.pauseMenu;
    }

    public void RestartGame()
    {
        // Score, gravity and state are reset before the scene index recorded by the last
        // NewSceneAdviser.LoadScene call is reloaded.
        NewGameManager.Instance.ResetGameState();
        NewSceneAdviser.Instance.LoadScene(NewSceneAdviser.Instance.currSceneIndex);
    }

    public void SwitchMenu(GameObject menu)
    {
        menu.SetActive(true);
    }

    /// <summary>
    /// Hides every menu in the array and then shows only the menu at index, which must be in
    /// range.
    /// </summary>
    public void ActivateMenu(int index)
    {
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].SetActive(false);
        }
        menus[index].SetActive(true);
    }

    public void ChangeGraphicsQuality()
    {
        // The dropdown's position is used as the quality level index, so its options have to
        // follow the project's quality level order.
        QualitySettings.SetQualityLevel(graphics.value);
    }

    public void ChangeMasterVolume()
    {
        // The slider value goes to the mixer unchanged, so the slider range has to be in the
        // parameter's own units.
        SettingsMenuManager.Instance.mainAudioMixer.SetFloat("MasterVolume", masterVol.value);
    }

    public void ChangeMusicVolume()
    {
        SettingsMenuManager.Instance.mainAudioMixer.SetFloat("MusicVolume", musicVol.value);
    }

    public void ChangeSFXVolume()
    {
        SettingsMenuManager.Instance.mainAudioMixer.SetFloat("SFXVolume", sfxVol.value);
    }

}
