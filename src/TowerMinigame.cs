/*
 * Keeps the tower minigame's score and ends the game. Parts add correct points when they land on
 * the tower and remove incorrect points when they fall off. Once completed is set, Update shows
 * the results and records the time and whether the score passed 1700.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TowerMinigame : MonoBehaviour
{
    public GameManager GM; //el gm de la escena
    public NivelData nivelData; //gm del siguiente nivel
    public Text scoreText;
    public int score;
    public int correct;
    public int incorrect;
    public float timePassed;
    public bool completed;
    public Text winnerLoserText;
    public Text timePassedText;

    public GameObject uiResults;

    // Start is called before the first frame update
    void Start()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        nivelData = GameObject.FindGameObjectWithTag("NivelData").GetComponent<NivelData>();

        nivelData.rama = 3;
        nivelData.completado = false;

        // While timeScale is 0, Time.deltaTime is zero, so timePassed stands still.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timePassed += Time.deltaTime;
        //si se completo imprimir eso
        if(completed) {
            results();
        }
    }

    //sumar puntos cuando haya colisionado
    public void addPoints()
    {
        score += correct;
        scoreText.text = "Puntuación" + score;
    }

    //restar al destruir de nuevo
    public void substractPoints() 
    {
        // The score is clamped at 0: a miss with score 100 and incorrect 150 leaves 0, not -50.
        score -= incorrect;
        if (score < 0)
        {
            score = 0;
        }
        scoreText.text = "Puntuación" + score;
    }

    // mostrar el fin de juego
    public void results()
    {
        TimeSpan ts = TimeSpan.FromSeconds(timePassed);
        winnerLoserText.text = "Puntuación: " + score;
        string t = string.Format("{0:D1}:{1:D2}",ts.Minutes,ts.Seconds);
        timePassedText.text = "Tiempo "+ t;

        uiResults.SetActive(true);

        // A score of exactly 1700 counts as a loss.
        if(score > 1700) //si obtiene mas de esta puntuacion
        {
            // Clearing completed stops Update from calling results again on every frame.
            completed = false;
            GM.levels[2] = true;
            nivelData.completado = true;
            nivelData.tiempo = timePassed;

            GM.sendLevelData();
        }
        else
        {
            completed = false;
            GM.levels[2] = false;
            nivelData.completado = false;
            nivelData.tiempo = timePassed;

            GM.sendLevelData();
        }
        GM.checkCompleteGame(); //ver si ya acabo
    }



}
