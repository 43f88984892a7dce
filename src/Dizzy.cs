/*
 * Spins the object about the world up axis once per second.
 */
using UnityEngine;
public class dizzy : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(Vector3.up * 360 * Time.deltaTime, Space.World);
    }
}
