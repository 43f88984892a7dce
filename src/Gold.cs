/*
 * Gold pickup: an ItemCollector-tagged collider adds amount to environment.GameGold, plays the
 * gold sound and destroys the parent object, so this sits on a child.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{
    public Environment environment;
    [SerializeField] private int amount;

    private void Awake()
    {
        environment = FindObjectOfType<Environment>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("ItemCollector"))
        {
            SoundManager.instance.PlayGetGold();
            environment.GameGold += amount;
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
