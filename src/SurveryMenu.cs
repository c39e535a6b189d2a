/*
 * Stores the player's preferred branch in the GameManager and shows the survey when the player
 * touches this object after completing the game. Each frame Update writes ramapreferida from the
 * first ticked toggle, checked in order: science 1, tech 2, eng 3, math 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurveryMenu : MonoBehaviour
{
    public Toggle science;
    public Toggle tech;
    public Toggle eng;
    public Toggle math;
    public Text confirmation;

    public GameObject surveyUI;

    // Update is called once per frame
    void Update()
    {
        GameObject GM = GameObject.FindGameObjectWithTag("GameManager");
        // With no toggle on, the previous value stays.
        if(science.isOn){       
            GM.GetComponent<GameManager>().ramapreferida = 1;
        }
        else if(tech.isOn){
            GM.GetComponent<GameManager>().ramapreferida = 2;
        }
        else if(eng.isOn){
            GM.GetComponent<GameManager>().ramapreferida = 3;
        }
        else if(math.isOn){
            GM.GetComponent<GameManager>().ramapreferida = 4;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.gameObject.CompareTag("Player")){
            GameManager gameManager = FindObjectOfType<GameManager>();
            if(gameManager.completeGame){
                surveyUI.SetActive(true);
            }
        }
    }
}
