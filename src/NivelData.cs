/*
 * Scene object that the minigames fill with their rama number, win flag and elapsed seconds.
 */
using UnityEngine;

public class NivelData : MonoBehaviour
{
    public int rama;

    public bool completado;

    public float tiempo;
}
