/*
 * Checks the logic-gate puzzle when evaluate is called, and every box must hold the right gate. A
 * wrong attempt shows Incorrecto for three seconds and records a failure with the time so far. A
 * right one shows the win screen and records success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LogicGateManager : MonoBehaviour
{
    public GameManager GM;
    public NivelData nivelData;
    public Box[] boxes;
    public bool completed;
    public int score;
    public GameObject evalText;
    public GameObject uiResults;
    public Text winnerLoserText;
    public Text timePassedText;
    public float timePassed;

    // Start is called before the first frame update
    void Start()
    {

        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        nivelData = GameObject.FindGameObjectWithTag("NivelData").GetComponent<NivelData>();
        nivelData.rama = 2;
        nivelData.completado = false;

        completed = false;
    }

    // Update is called once per frame
    void Update()
    {
        timePassed += Time.deltaTime;
    }

    public void evaluate(){
        // The loop stops at the first wrong box, so completed is true only when every box is
        // correct; with no boxes it keeps its previous value.
        for (int i = 0; i < boxes.Length; i ++){
            if (boxes[i].correctAnswer){
                completed = true;
            }else{
                completed = false;
                break;
            }
        }

    if (!completed){

            StartCoroutine(wrongAnswer());
            nivelData.completado = false;
            nivelData.tiempo = timePassed;

            // Index 1 of GM.levels holds this puzzle's result.
            GM.levels[1] = false;
            GM.sendLevelData();
        }else
        {
            results();
        }
    }

    private IEnumerator wrongAnswer()
    {
        float time = 0;
        Text eval = evalText.GetComponent<Text>();
        evalText.SetActive(true);
        // Adds up scaled frame time until 3 seconds pass, then hides the message.
        while(time < 3)
        {
            eval.text = "Incorrecto";
            time += Time.deltaTime;
            yield return null;
        }
        evalText.SetActive(false);
    }

    public void results()
    {
        TimeSpan ts = TimeSpan.FromSeconds(timePassed);
        winnerLoserText.text = "¡Ganaste!";
        // Example: 65.4 seconds formats as 1:05.
        string t = string.Format("{0:D1}:{1:D2}",ts.Minutes,ts.Seconds);
        timePassedText.text = "Tiempo " + t;
        uiResults.SetActive(true);
        nivelData.completado = true;
        nivelData.tiempo = timePassed;

        GM.levels[1] = true;
        GM.sendLevelData();
    }
}
