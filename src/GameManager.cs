/*
 * Keeps the game's state across scenes: the chosen character, which minigames were won, whether
 * the game is complete and the preferred branch. Level results and the survey's branch are posted
 * as JSON to the game server at url; an error is only logged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class GameManager : MonoBehaviour
{
    public string url; //direccion del servidor del juego
    public int character_id; //1 astronauta, 2 cientifico
    public bool[] levels = new bool[4]; //0 corales, 1 compuertas, 2 torre, 3 puente
    public bool completeGame;
    public int ramapreferida; //1 ciencia, 2 tecnologia, 3 ingenieria, 4 matematicas

    private void Awake()
    {
        DontDestroyOnLoad(gameObject); //vive en todas las escenas
    }

    //el juego se completa al ganar los cuatro niveles
    public void checkCompleteGame()
    {
        completeGame = System.Array.TrueForAll(levels, level => level);
    }

    //enviar el resultado del nivel de la escena
    public void sendLevelData()
    {
        NivelData nivelData = GameObject.FindGameObjectWithTag("NivelData").GetComponent<NivelData>();
        Nivel nivel = new Nivel(nivelData.rama, nivelData.completado, nivelData.tiempo, GetComponent<PlayerData>().username);
        StartCoroutine(post("/nivel", JsonUtility.ToJson(nivel)));
    }

    //enviar la rama preferida de la encuesta
    public void sendSTEM()
    {
        PlayerData playerData = GetComponent<PlayerData>();
        Player player = new Player();
        player.id = playerData.id;
        player.first_name = playerData.firstName;
        player.sesionID = playerData.sesionID;
        player.profesor = playerData.profesor;
        player.ciencia = ramapreferida == 1;
        player.tec = ramapreferida == 2;
        player.ing = ramapreferida == 3;
        player.mat = ramapreferida == 4;
        StartCoroutine(post("/player", JsonUtility.ToJson(player)));
    }

    private IEnumerator post(string path, string json)
    {
        UnityWebRequest request = UnityWebRequest.Post(url + path, json, "application/json");
        yield return request.SendWebRequest();
        if (request.result != UnityWebRequest.Result.Success){
            Debug.LogError(request.error);
        }
    }
}
