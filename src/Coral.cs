/*
 * Lowers the ocean minigame's coral count whenever this coral object is destroyed.
 */
using UnityEngine;

public class Coral : MonoBehaviour
{
    private GameObject mm;

    // Start is called before the first frame update
    void Start()
    {
        mm = GameObject.FindGameObjectWithTag("BubbleMinigame");
    }

    void OnDestroy(){
        mm.GetComponent<MiniManager>().substractCoralCount();
    }
}
