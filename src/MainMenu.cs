/*
 * Button handlers: jugar loads the SelectLevel scene, salir quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void jugar()
    {
        SceneManager.LoadScene("SelectLevel");
    }

    public void salir(){
        Application.Quit();
    }
}
