/*
 * Keeps one object tagged pause_menu alive across scene loads; when Awake finds more than one such
 * object, this copy destroys itself.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    private void Awake() 
    {
        //si hay mas de un pause menu en el juego, destruyeles
        if(GameObject.FindGameObjectsWithTag("pause_menu").Length > 1) //al inicio solo esta el primer level y los components de pause menu estan desactivados
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject); //no se destruira el primer pause menu y sus componentes al momento de cambiar entre escenas

    }
}
