/*
 * Places startCorals corals at random x positions between ll and rl at scene start, and one more
 * each time MiniManager calls Spawn after a rescue.
 */
using UnityEngine;

public class CoralSpawn : MonoBehaviour
{
    public GameObject[] corals;
    private int nextCoral;
    private static System.Random rand;
    public float rl;
    public float ll;
    public MiniManager manager;

    // Start is called before the first frame update
    void Start()
    {
        nextCoral = 0;
        rand = new System.Random();
        for(int i = 0; i < manager.startCorals; i ++)
        {
            Spawn();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Spawn()
    {
        Vector2 Pos = gameObject.transform.position;
        Pos.x = (float)(ll + rand.NextDouble() * (rl - ll));
        gameObject.transform.position = Pos;

        GameObject c = Instantiate(corals[nextCoral], gameObject.transform.position, Quaternion.identity);
        c.GetComponent<SpriteRenderer>().sortingOrder = 1000;
        // The Coral tag is what lets bubbles destroy this instance.
        c.tag = "Coral"; //si las corales estan por indstanciadora debe tener un elemento 
        // Modulo 4 cycles through the first four coral prefabs.
        nextCoral = (nextCoral + 1) % 4;
    }
}
