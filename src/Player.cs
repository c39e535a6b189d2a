/*
 * Plain data for a player: ids, a first name and five boolean flags.
 */
using UnityEngine;

public class Player
{
    public int id;

    public string first_name;

    public int sesionID;

    public bool ciencia;

    public bool tec;

    public bool ing;

    public bool mat;

    public bool profesor;

    
}
