/*
 * Sets up an adventure level. Awake reads the chosen character_id from the GameManager and spawns
 * that character. Start then copies the completed-level flags and colours one artifact per frame
 * for each finished level. Awake must run first because it stores GM, which sendSTEMInfo later
 * uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//script que maneja lo relaionado con cada nivel de la aventura
public class LevelManager : MonoBehaviour
{
    public GameObject[] prefabs; //contiene los personajes para este nivel
    public GameObject[] artifacts; //arreglo de artefactos
    public Vector3 position; //posicion incial del personaje
    public int character_id; //id del personaje escojido
    public bool[] levels; //que niveles estan completos
    private GameObject GM; //el game manager del juego


    private void Awake() //se ejecutara antes de que el sistema cargue todo
    {
        GM = GameObject.FindGameObjectWithTag("GameManager"); //sobre el primer nivel
        character_id = GM.GetComponent<GameManager>().character_id; //obtener el character id
        spawnCharacter(); //generar el personaje
    }

    // Start is called before the first frame update
    void Start()
    {
        // levels is read by the same index as artifacts, so it needs at least artifacts.Length
        // entries.
        levels = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().levels; //obtener los niveles que ya se completaron
        StartCoroutine(setArtifacts()); //setear los artefactos del lugar
    }

    //generar el personaje de acuerdo con su id
    private void spawnCharacter()
    {
        // Only ids 1 and 2 spawn anything: id 1 uses prefabs[0] and id 2 uses prefabs[1]; any
        // other id logs a warning and no character appears.
        if (character_id == 1) {
            Instantiate(prefabs[0], position, Quaternion.identity); //spawn de un personaje
        }
        else if (character_id == 2) {
            Instantiate(prefabs[1], position, Quaternion.identity); //spawn de un personaje
        }
        else
        {
            Debug.LogWarning("Character_id incorrecto"); //en caso de que el character id no este correctamente escrito
        }
    }

    //colorear los artefactos de los niveles que ya se completaron
    private IEnumerator setArtifacts()
    {
        for (int i = 0; i < artifacts.Length; i ++)
        {
            //si el nivel fue completado con exito, agregar la foto de dicho artefcato
            if (levels[i]){
                // Opaque white tints nothing, so a completed artifact shows its picture in its own
                // colours.
                artifacts[i].GetComponent<Image>().color = Color.white;
            }
            yield return null;
        }
    }

    public void sendSTEMInfo()
    {
        GM.GetComponent<GameManager>().sendSTEM();
    }
}
