/*
 * Lets the player drag an antidote with the mouse and drop it on a bubble. While held, it follows
 * the cursor. On release over a bubble with the same id, MiniManager gains a coral and the bubble
 * is destroyed. The antidote always springs back to startPos.
 */
using UnityEngine;

public class Antidote : MonoBehaviour
{
    public int antidoteId;
    public bool isDragging;
    public bool isWithBubble;
    public Vector3 startPos;
    public MiniManager mm;

    private Bub bubble;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        isDragging = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(isDragging){
            // Translating by the gap between cursor and object puts the object on the cursor every
            // frame.
            Vector2 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition) - this.gameObject.transform.position;
            this.gameObject.transform.Translate(temp);
        }
    }

    void OnMouseUp(){
        if (isWithBubble){
            mm.addCoralCount();
            bubble.destroy();
            isWithBubble = false; //la burbuja ya se uso
        }

        transform.position = startPos;
        isDragging = false;
    }

    void OnMouseDown(){
        isDragging = true;
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Bubble")){
            bubble = collision.gameObject.GetComponent<Bub>();
            if (bubble.bubbleId == antidoteId){
                isWithBubble = true;
            }else{
                isWithBubble = false;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Bubble")){
            isWithBubble = false; //se alejo de la burbuja
        }
    }
}
