/*
 * Spins the pickup about its local up axis at 40 degrees per second.
 */
using UnityEngine;

public class ItemIdle : MonoBehaviour
{
    private void FixedUpdate()
    {
        transform.Rotate(Vector3.up * 40 * Time.deltaTime);
    }
}
