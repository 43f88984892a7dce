/*
 * Drink pickup: the parent of a Player-tagged collider gets GetItem with this object's name, then
 * the drink is destroyed.
 */
using UnityEngine;

public class Hpdrink : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            other.transform.parent.SendMessage("GetItem", gameObject.name);
            Destroy(gameObject);
        }
    }
}
