/*
 * Manages the coral-saving minigame. The count starts at startCorals: antidote hits raise it and
 * spawn a new coral, and destroyed corals lower it. Update checks the count every frame, where 20
 * wins and 0 loses. Either outcome stops spawning, clears the bubbles and records the result and
 * time with the GameManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MiniManager : MonoBehaviour
{
    public GameManager GM;
    public NivelData nivelData;
    public int startCorals;
    public int coralCount;
    public bool keepSpawning;
    public bool completed;
    public CoralSpawn coralSpawner;
    public Text coralCountText;
    public Text winnerLoserText;
    public Text timePassedText;
    public GameObject uiResults;

    private float timePassed;
    private GameObject[] activeBubbles;

    // Start is called before the first frame update
    void Start()
    {

        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        nivelData = GameObject.FindGameObjectWithTag("NivelData").GetComponent<NivelData>();
        nivelData.rama = 1;
        nivelData.completado = false;

        keepSpawning = true;
        coralCount = startCorals;
        coralCountText.text = "X" + coralCount;
        
        // While timeScale is 0, Time.deltaTime is zero, so timePassed doesn't grow.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timePassed += Time.deltaTime;
        if (coralCount == 20 || coralCount == 0){

            //Indicar si se gano o perdió
            if(coralCount == 20){
                completed = true;
            }
            keepSpawning = false;
            endGame();
        }
    }

    public void addCoralCount(){
        coralCount ++;
        coralCountText.text = "X " + coralCount;

        //volver a spawnear coral
        coralSpawner.Spawn();
    }

    public void substractCoralCount(){
        coralCount --;
        coralCountText.text = "X " + coralCount;
    }

    public void endGame(){
        // Setting the count to -1 keeps Update's 20-or-0 check from calling endGame again on the
        // next frame.
        coralCount = -1;
        activeBubbles = GameObject.FindGameObjectsWithTag("Bubble");

        for (int i = 0; i < activeBubbles.Length; i ++){
            Destroy(activeBubbles[i]);
        }

        results();
    }

    public void results()
    {
        TimeSpan ts = TimeSpan.FromSeconds(timePassed);
        if(completed)
        {
            winnerLoserText.text = "¡Ganaste!";
            nivelData.completado = true;
            nivelData.tiempo = timePassed;

            // Index 0 of GM.levels holds this minigame's result; LevelManager colours artifacts by
            // the same index.
            GM.levels[0] = true;
            GM.sendLevelData();
        }
        else
        {
            winnerLoserText.text = "Perdiste >:c";
            
            nivelData.completado = false;
            nivelData.tiempo = timePassed;

            GM.levels[0] = false;
            GM.sendLevelData();
        }

        // Example: 95 seconds gives 1:35; only Minutes and Seconds are shown, so whole hours are
        // dropped.
        string t = string.Format("{0:D1}:{1:D2}",ts.Minutes,ts.Seconds);

        timePassedText.text = "Tiempo " + t;
        uiResults.SetActive(true);

        GM.checkCompleteGame();
    }
}
