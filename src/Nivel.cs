/*
 * Plain record of a level result, built from rama, completado, tiempo and username through its
 * constructor.
 */
using UnityEngine;

public class Nivel
{
    public int rama;

    public bool completado;

    public float tiempo;

    public string username;

    public Nivel(int rama, bool completado, float tiempo, string username)
    {
        this.rama = rama;
        this.completado = completado;
        this.tiempo = tiempo;
        this.username = username;
    }
}
