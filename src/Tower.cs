/*
 * Builds the tower one part at a time. A coroutine spawns each part above the last and waits until
 * the player drops it. Update watches the latest part and marks TowerMinigame completed once that
 * part lands on the tower, or falls off and is destroyed.
 */
using System.Collections;
using UnityEngine;

public class Tower : MonoBehaviour
{
    public GameObject[] tower_parts;
    private GameObject last_part;
    public float start_x; //ancho
    public float start_y; //alto
    public float separation; //espacio entre un cuadro y otro el siguiente
    public Vector3 curr_position; //posicion actual de la torre
    private GameObject gm; // el game manager del minijuego

    // Start is called before the first frame update
    void Start() {       
        curr_position.x = start_x;
        curr_position.y = start_y;
        curr_position.z = 0;
        gm = GameObject.FindGameObjectWithTag("TowerMinigame");
        StartCoroutine(towerPartsSpawn()); //generar las partes
    }

    // Update is called once per frame
    void Update() {
        // maxCollision 1 means the part scored a landing; raising it to 2 makes this fire only
        // once per part.
        if(last_part == null) {//la ultima parte se cayo y se destruyo
            gm.GetComponent<TowerMinigame>().completed = true; //nivel completo
            enabled = false;
        }
        else if(last_part.GetComponent<Tower_part>().maxCollision == 1) {//si ha colisionado con la parte de la torre
            gm.GetComponent<TowerMinigame>().completed = true; //nivel completo
            last_part.GetComponent<Tower_part>().maxCollision++; //evitar puntos infinitos
        }
    }

    //generar torre
    IEnumerator towerPartsSpawn() {
        // Starts at 1, so tower_parts[0] is never spawned here.
        for (int i = 1; i < tower_parts.Length; i ++) {
            last_part = Instantiate(tower_parts[i], curr_position, Quaternion.identity); //generar parte
            curr_position.y += separation; //incrementar la separacion en altura
            // nextTowerPart stays true while the part slides sideways, so the next part spawns
            // only after Space drops this one.
            yield return new WaitWhile(nextTowerPart); //esperar a obtener mas puntos
        }
    }

    public bool nextTowerPart() {
        return last_part.GetComponent<Tower_part>().horizontalMove;
    }
}
