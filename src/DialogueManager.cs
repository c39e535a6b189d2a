/*
 * Shows a dialogue in the box. StartDialogue opens the panel and queues every sentence.
 * DisplayNextSentence types the next sentence letter by letter, and an empty queue closes the
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{

    public Text nameText;
    public Text dialogueText;
    public Animator animator;
    private Queue<string> sentences;

    // Start is called before the first frame update
    void Start()
    {
        sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue)
    {
        animator.SetBool("IsOpen", true);
        nameText.text = dialogue.name;
        sentences.Clear();

        foreach (string sentence in dialogue.sentences){
            sentences.Enqueue(sentence);
        }


        DisplayNextSentence();
    }

    //escribir el siguiente dialogo
    public void DisplayNextSentence()
    {
        if (sentences.Count == 0) {
            EndDialogue();
            return;
        }
        string sentence = sentences.Dequeue();
        // Stopping the running typing first keeps two sentences from being written into the text
        // at once.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    //palabra a palabra
    IEnumerator TypeSentence(string sentence){
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            // At 0.03 seconds per letter, a 100-letter sentence takes about three seconds.
            yield return new WaitForSeconds(0.03f);
        }
    }

    //cerrar dialogo
    public void EndDialogue(){
        animator.SetBool("IsOpen", false);
    }

}
