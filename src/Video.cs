/*
 * Adds each frame's scaled time and loads build index 1 once it exceeds the clip's length.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class Video : MonoBehaviour
{   
    public VideoClip video;
    public float time;

    void Update()
    {
        time += Time.deltaTime;
        if(time>video.length){
            changeMainMenu();
        }
    }

    private void changeMainMenu(){
        SceneManager.LoadScene(1);
    }
}
