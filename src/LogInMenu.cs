/*
 * Each frame, writes the ticked character toggle into the GameManager's character_id: 1 for
 * astornautToggle, else 2 for scientistToggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogInMenu : MonoBehaviour
{
    public Toggle astornautToggle;
    public Toggle scientistToggle;

    // Update is called once per frame
    void Update()
    {
        GameObject GM = GameObject.FindGameObjectWithTag("GameManager");
        // If neither toggle is on, character_id keeps its previous value.
        if(astornautToggle.isOn){       
            GM.GetComponent<GameManager>().character_id = 1;
        }
        else if(scientistToggle.isOn){
            GM.GetComponent<GameManager>().character_id = 2;
        }
    }
}
