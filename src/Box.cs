/*
 * Marks one answer slot in the logic-gate puzzle; a dropped gate sets its sprite and whether its
 * index matches.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public int index;
    public bool correctAnswer;

    // Start is called before the first frame update
    void Start()
    {
        correctAnswer = false;
    }

    public void changeSprite(Sprite spriteToChange)
    {
        this.gameObject.GetComponent<SpriteRenderer>().sprite = spriteToChange;
    }
}
