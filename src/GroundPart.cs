/*
 * Bobs up and down: it moves for 40 frames, then spends one frame flipping direction, so the
 * period depends on frame rate.
 */
using UnityEngine;

public class GroundPart : MonoBehaviour
{
    int timer = 0;
    float dir = 0.08f;
    // Update is called once per frame
    void Update()
    {
        if (timer++ < 40)
            transform.Translate(Vector3.up * dir * Time.deltaTime);
        else
        {
            timer = 0;
            dir *= -1;
        }
    }
}
