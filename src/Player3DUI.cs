/*
 * Keeps this object at the target's position plus offset each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player3DUI : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    void Update()
    {
        transform.position = target.position + offset;
    }
}
