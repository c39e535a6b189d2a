/*
 * Spawns bubbles at a random x between ll and rl every eachSeconds while MiniManager's
 * keepSpawning holds, cycling through the bubble prefabs in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleSpawn : MonoBehaviour
{
    public GameObject[] bubbles;
    private int nextBubble;
    public float eachSeconds;
    public float rl;
    public float ll;
    private static System.Random rand;
    public MiniManager manager;

    // Start is called before the first frame update
    void Start()
    {
        nextBubble = 0;
        rand = new System.Random();
        StartCoroutine(keepSpawning());
    }

    void Update(){
        
    }

    public void Spawn()
    {
        Vector2 Pos = gameObject.transform.position;
        // Example: ll = -4, rl = 4 and NextDouble 0.25 give x = -4 + 0.25 × 8 = -2.
        Pos.x = (float)(ll + rand.NextDouble() * (rl - ll));
        gameObject.transform.position = Pos;

        GameObject b = Instantiate(bubbles[nextBubble], gameObject.transform.position, Quaternion.identity);
        b.GetComponent<SpriteRenderer>().sortingOrder = 1000;
        // Modulo 3 cycles through indexes 0, 1 and 2, so only the first three entries of bubbles
        // are used.
        nextBubble = (nextBubble + 1) % 3;
    }

    private IEnumerator keepSpawning()
    {
        while (manager.keepSpawning){
            Spawn();
            yield return new WaitForSeconds(eachSeconds);
        }
    }
}
