/*
 * Moves a bubble straight up at speed; it is destroyed on reaching FinalDestiny and destroys any
 * Coral it touches.
 */
using UnityEngine;

public class Bub : MonoBehaviour
{
    public int bubbleId;
    public float speed;
    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is set every frame, so the upward speed stays constant and sideways motion
        // stays zero.
        rb.velocity = new Vector2(0, speed);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("FinalDestiny")){
            Destroy(this.gameObject);
        }

        //si la burbuja detecta coral antes de cambiar la vairble
        if (collision.gameObject.CompareTag("Coral")){
            Destroy(collision.gameObject);
        }
    }

    public void destroy(){
        Destroy(this.gameObject);
    }
}
