using UnityEngine;

public class GoldDrop : MonoBehaviour
{
    float lifeTime = 1f;
    float dropSpeed = 100f;
    // Start is called before the first frame update
    void Start()
    {
        // Overrides the field defaults; each coin falls at 200 to 600 units per second.
        lifeTime = 4f;
        dropSpeed = Random.Range(200f, 600f);
        Destroy(gameObject, lifeTime);
    }

    // Update is called once per frame
    void Update()
    {
        // The same dropSpeed also sets the spin in degrees per second, so faster coins spin
        // faster.
        transform.Translate(Vector2.down * Time.smoothDeltaTime * dropSpeed);
        transform.Rotate(Vector3.up * Time.smoothDeltaTime * dropSpeed);
    }
}
