/*
 * Passes a slider value to the audio mixer's exposed "volume" parameter.
 */
using UnityEngine;
using UnityEngine.Audio;

public class OptionsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;

    public void setVolume(float volume){
        audioMixer.SetFloat("volume", volume);
    }
}
