/*
 * Drives one tower part. It slides sideways at speed with gravity off until Space is pressed, then
 * drops straight down under gravity. Any collision reverses the slide. Hitting FinalDestiny costs
 * points and destroys the part, and the first hit on another TowerPart adds points.
 */
using UnityEngine;

public class Tower_part : MonoBehaviour
{
    private GameObject gm; //game manager del minijuego
    public Rigidbody2D rb; //fisica de la parte de la torre
    public bool horizontalMove; //booleano de movimiento horizontal
    public int maxCollision; //maximo de colisiones utilizado para cuando colisiona con el triangulo
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        // With gravity off, the part stays at its height while it slides.
        rb.gravityScale = 0; //no tiene fisica
        horizontalMove = true;
        maxCollision = 0;
        gm = GameObject.FindGameObjectWithTag("TowerMinigame");
    }

    // Update is called once per frame
    void Update()
    {
        if (horizontalMove){ //si puede moverse hace la fisica de movimiento
            moveSide();
        }
        // Freezing X makes the drop purely vertical, and clearing horizontalMove stops moveSide
        // from overriding the velocity.
        if (Input.GetKeyDown(KeyCode.Space)) { //si se piso el espacio entonces cambiar la fisica
            rb.constraints = RigidbodyConstraints2D.FreezePositionX;
            rb.gravityScale = 1; //es como cambio la variable
            horizontalMove = false;
        }
    }

    //fisica de movimiento de derecha a izquierda
    public void moveSide() {
        rb.freezeRotation = true;
        rb.velocity = new Vector2(speed, 0); 
    }

    //si colisiona hace lo que este aqui adentro
    void OnCollisionEnter2D(Collision2D collision)
    {
        // For example, speed 3 becomes -3 after any contact.
        speed *= -1; //invertir el movimiento horizontal
        if (collision.gameObject.CompareTag("FinalDestiny"))
        { //si colisiono con el triangulo
            gm.GetComponent<TowerMinigame>().substractPoints(); //restar puntos
            Destroy(this.gameObject); //destruir parte si no colisiono con nada
        }
        // maxCollision caps scoring at one landing per part; Tower later raises it to 2.
        if (collision.gameObject.CompareTag("TowerPart") && maxCollision < 1)
        { //si colisiono con torre y aun no llega al limite de aumentar puntos
            gm.GetComponent<TowerMinigame>().addPoints(); //sumar puntos
            maxCollision++;
        }
    }
}
