/*
 * Serializable data for one conversation: a speaker name and the sentences to show.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{

    public string name;

    [TextArea(3, 10)]
    public string[] sentences;

}
