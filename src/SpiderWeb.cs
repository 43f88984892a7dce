/*
 * Temporary web: a collider whose tag contains Enemy gets a Slow message on entry, and the parent
 * is later deactivated.
 */
using UnityEngine;

public class SpiderWeb : MonoBehaviour
{
    int timer;
    // Start is called before the first frame update
    void Start()
    {  }

    void FixedUpdate()
    {
        // Post-increment fires on the 502nd FixedUpdate, about 10 s at the default 0.02 s step.
        if (timer++ > 500)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Enemy"))
        {
            other.SendMessage("Slow");
        }
    }
}
