/*
 * Sends the player to another scene: when an object tagged Player enters this trigger, the pause
 * menu's loadSceneFromIndex is called with indexScene.
 */
using UnityEngine;

public class Door : MonoBehaviour
{

    public int indexScene;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision){
        if (collision.CompareTag("Player")){
            GameObject.FindGameObjectWithTag("pause_menu").GetComponent<PauseMenu>().loadSceneFromIndex(indexScene);
        }
    }
}
