/*
 * Scene component that holds the same player fields as Player, plus a username.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public string username;

    public int id;


    public string firstName;

    public int sesionID;

    public bool ciencia;

    public bool tec;

    public bool ing;

    public bool mat;

    public bool profesor;
}
