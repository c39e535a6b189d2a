/*
 * Moves the top-down player. Update reads the axes into movement and drives the animator, and
 * FixedUpdate moves the rigidbody by that amount. Trigger contacts start NPC dialogue, close it on
 * exit, or open the minigame.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float playerSpeed;
    public Rigidbody2D rb;
    public SpriteRenderer sp;
    public Animator animator;

    private Vector2 movement;

    // Start is called before the first frame update
    void Start(){
        
    }

    // Update is called once per frame
    void Update(){
        caminar();
    }

    void FixedUpdate(){
        FixedCaminar();
    }

    void caminar()
    {
        // Input is read only at a time scale of 1, so keys are ignored while time is stopped.
        if (Time.timeScale == 1) {
            
        
        movement.x = Input.GetAxisRaw("Horizontal");
            if (movement.x > 0){
                // Rightward input turns flipX on and anything else turns it off, so standing still
                // shows the sprite's default facing.
                sp.flipX = true;
            }else{
                sp.flipX = false;
            }
        movement.y = Input.GetAxisRaw("Vertical");

        animator.SetFloat("Horizontal",movement.x);
        animator.SetFloat("Vertical", movement.y);
        // sqrMagnitude is 0 when idle, 1 along one axis and 2 diagonally.
        animator.SetFloat("Speed", movement.sqrMagnitude);
        }
    }

    void FixedCaminar(){
        rb.MovePosition(rb.position + movement * playerSpeed * Time.fixedDeltaTime);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("NPC")){
            collision.GetComponent<NPC>().TriggerDialogue();
        }

        if(collision.gameObject.CompareTag("StartMinigame")){
            FindObjectOfType<PauseMenu>().goMinigame();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("NPC")){
            FindObjectOfType<DialogueManager>().EndDialogue();
        }
    }
}
