/*
 * Random pickup: Awake picks one of four items evenly, since the int max of Random.Range is
 * excluded, and removes the parent after 20 s. An ItemCollector sends the item's enum name to its
 * parent, matching the GetItem cases, and only this object is destroyed.
 */
using UnityEngine;

public class RandomItem : MonoBehaviour
{
    enum Item { Hpdrink, Hide, Spiderweb, Reverse }
    private Item thisItem;

    private void Awake()
    {
        thisItem = (Item)Random.Range(0, 4);
        Destroy(transform.parent.gameObject, 20f);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("ItemCollector"))
        {
            other.transform.parent.SendMessage("GetItem", thisItem.ToString());
            Destroy(gameObject);
        }
    }
}
