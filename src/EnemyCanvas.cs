/*
 * Holds a lookPos transform; Start, Update and SetCamera do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyCanvas : MonoBehaviour
{
    public Transform lookPos;
    void Start()
    {
    }

    void Update()
    {

    }

    public void SetCamera(Transform Camera)
    {
    }
}
