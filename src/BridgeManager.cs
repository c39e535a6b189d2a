/*
 * Runs the sum minigame that builds a bridge. A coroutine shows one random addition per bridge
 * sprite and waits timeGap seconds on each. Meanwhile Update parses the input field every frame
 * and, on a correct sum, places that round's bridge piece. Both share number1, number2, currI and
 * xPos. After the last sum, a perfect count wins, and the outcome and time go to NivelData and the
 * GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BridgeManager : MonoBehaviour
{
    public GameManager GM;
    public NivelData nivelData;
    public Sprite[] bridgeSprites;
    public GameObject spriteGO;
    public GameObject uiResults;
    public Text operationText;
    public Text winnerLoserText;
    public InputField input;
    public int timeGap;
    public int correctAnswers;
    public int number1;
    public int number2;
    public int answer;
    public int currI;

    public bool completed;
    public float xPos;
    public float yPos;

    public float timePassed;
    public bool started;

    // Start is called before the first frame update
    void Start()
    {

        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        nivelData = GameObject.FindGameObjectWithTag("NivelData").GetComponent<NivelData>();
        // rama 4 identifies this minigame in the recorded level data.
        nivelData.rama = 4;
        nivelData.completado = false;

        started = false;
        completed = false;
        Time.timeScale = 0;

        StartCoroutine(spawnOperations());
    }

    // Update is called once per frame
    void Update()
    {
        timePassed += Time.deltaTime;
        //mientras no responda
        try{
            answer = int.Parse(input.text);
        }catch{
            answer = 0; //respuesta vacia
        }
        
        if (number1 + number2 != 0 && answer == number1 + number2){
            addPoints();
        }
    }

    private IEnumerator spawnOperations()
    {
   
        for (int i = 0; i < bridgeSprites.Length; i ++){
            input.text = "";
            // Integer Random.Range excludes its upper bound, so each operand is 1 to 14 and sums
            // run from 2 to 28.
            number1 = Random.Range(1,15);
            number2 = Random.Range(1,15);
            operationText.text = number1 + " + " + number2;
            currI = i;
            // xPos grows before each wait, so round i's piece is placed at the starting xPos plus
            // 1.665 × (i + 1).
            xPos += 1.665f;
            yield return new WaitForSeconds(timeGap);
        }

        if (correctAnswers == bridgeSprites.Length){
            completed = true;
        }
        results();
    }

    private void addPoints(){
        correctAnswers ++;
        spriteGO.GetComponent<SpriteRenderer>().sprite = bridgeSprites[currI];
        Instantiate(spriteGO, new Vector2(xPos, yPos), Quaternion.identity);

        // Zeroing both operands leaves a sum of 0, which Update never counts, so the same sum isn't
        // counted again on the following frames.
        number1 = 0;
        number2 = 0;
    }

    private void results()
    {
        if(completed)
        {
            winnerLoserText.text = "¡Ganaste!";
            nivelData.completado = true;
            nivelData.tiempo = timePassed;

            GM.levels[3] = true;
            GM.sendLevelData();
        }
        else
        {
            winnerLoserText.text = "Perdiste >:c";
            
            nivelData.completado = false;
            nivelData.tiempo = timePassed;

            GM.levels[3] = false;
            GM.sendLevelData();
        }

        uiResults.SetActive(true);
        GM.checkCompleteGame();
    }
}
