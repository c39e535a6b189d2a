/*
 * Pause and navigation handlers that keep the static GameIsPaused flag and Time.timeScale in step:
 * pausing freezes time at 0 and each exit restores 1. All scene changes except reloadScene go
 * through the loadScene coroutine, which fires the transition animation's Start trigger, waits
 * transitionTime seconds, then loads by build index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    
    public GameObject PauseMenuUI;
    public GameObject InfoMenuUI;
    public Animator transition;
    public float transitionTime = 3f;
    
    /// <summary>
    /// Static, so other scripts can read the pause state without a reference to this component.
    /// </summary>
    public static bool GameIsPaused = false;

    public void Resume(){
        PauseMenuUI.SetActive(false);
        GameIsPaused = false;
        Time.timeScale = 1f;
    }

    public void Pause(){
        PauseMenuUI.SetActive(true);
        GameIsPaused = true;
        Time.timeScale = 0f;
    }

    public void InfoIn(){
        InfoMenuUI.SetActive(true);
        GameIsPaused = true;
        Time.timeScale = 0f;
    }

    public void InfoOut(){
        InfoMenuUI.SetActive(false);
        GameIsPaused = false;
        Time.timeScale = 1f;
    }

    public void MenuPrincipal(){
        // Time must be restored before the coroutine starts, since WaitForSeconds counts scaled
        // time and would never finish at a timescale of 0.
        Time.timeScale = 1f;
        GameIsPaused = false;
        PauseMenuUI.SetActive(false);
        StartCoroutine(loadScene(1));
    }

    public void reloadScene(){
        GameIsPaused = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void goMiniworld(){
        GameIsPaused = false;
        Time.timeScale = 1f;
        // Neighbouring build indices: from scene 4 this loads 3, while goMinigame loads 5.
        StartCoroutine(loadScene(SceneManager.GetActiveScene().buildIndex-1));
    }

    public void goLevelSelect(){
        GameIsPaused = false;
        Time.timeScale = 1f;
        StartCoroutine(loadScene(2));
    }

    public void loadSceneFromIndex(int index){
        GameIsPaused = false;
        Time.timeScale = 1f;
        StartCoroutine(loadScene(index));
    }

    public void goMinigame(){
        GameIsPaused = false;
        Time.timeScale = 1f;
        StartCoroutine(loadScene(SceneManager.GetActiveScene().buildIndex+1));
    }

    IEnumerator loadScene(int index){
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(transitionTime);
        SceneManager.LoadScene(index);
    }
}
