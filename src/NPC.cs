/*
 * Starts this character's dialogue in the first DialogueManager found.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    public Dialogue dialogue;

public void TriggerDialogue(){
    FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
}
}
