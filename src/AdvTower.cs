using System.Collections;
using UnityEngine;

/// <summary>
/// Touching the tower in play turns its trigger off and opens the ad panel.
/// </summary>
public class AdvTower : MonoBehaviour
{
    public Environment environment;
    BoxCollider trigger;

    void Awake()
    {
        trigger = GetComponent<BoxCollider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && environment.State == GameState.Play)
        {
            trigger.enabled = false;
            environment.InGameAdvUI();
        }
    }

    public void EnableTriggerAfter(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(EnableTrigger(seconds));
    }

    /// <summary>
    /// Also cancels a pending EnableTriggerAfter, so the tower stays off until GameReset.
    /// </summary>
    public void DisableTrigger()
    {
        StopAllCoroutines();
        trigger.enabled = false;
    }

    IEnumerator EnableTrigger(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        trigger.enabled = true;
    }
}
