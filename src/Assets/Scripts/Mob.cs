/*
 * Base for enemies the player can hit: an alive flag stored in a field, and a ReceiveDamage
 * override point that does nothing by default.
 */
using UnityEngine;
using UnityEngine.AI;

public class Mob : MonoBehaviour
{
    public bool IsAlive
    {
        get
        {
            return isalive;
        }
        set
        {
            isalive = value;
        }
    }

    private bool isalive;

    public virtual void ReceiveDamage()
    {

    }
}
