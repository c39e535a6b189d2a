/*
 * Makes a logic gate draggable. It follows the mouse while held and remembers the LogicBox it
 * touches. On release it paints that box with its sprite, sets the box's correctAnswer by whether
 * their indexes match, and snaps back to startPos.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    public int index;
    public bool placeInBox;
    public bool isDragging;
    public bool correctPlace;
    public Vector3 startPos;
    public Box box;

    // Start is called before the first frame update
    void Start()
    {
        placeInBox = false;
        correctPlace = false;
        isDragging = false;
        startPos = this.gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
        if(isDragging){
            Vector2 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition) - this.gameObject.transform.position;
            this.gameObject.transform.Translate(temp);
        }
    }

    void OnMouseDown(){
        isDragging = true;
    }

    void OnMouseUp(){
        if (placeInBox){
            box.changeSprite(this.gameObject.GetComponent<SpriteRenderer>().sprite);
            // Example: gate index 2 dropped on box index 2 marks the box correct; dropped on box
            // 3, it clears it.
            if (box.index == index){
                box.correctAnswer = true;
            }
            else{
                box.correctAnswer = false;

            }
            
        }
        isDragging = false;
        transform.position = startPos;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // Contact with anything other than a box clears placeInBox, so the last colliding object
        // decides whether a drop counts.
        if(collision.gameObject.CompareTag("LogicBox")){
            placeInBox = true;
            box = collision.gameObject.GetComponent<Box>();
        }
        else{
            placeInBox = false;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("LogicBox")){
            placeInBox = false; //se alejo de la caja
        }
    }

}
