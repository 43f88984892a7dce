using UnityEngine;

public class WindAttack : MonoBehaviour
{
    public float LifeTime;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        // Flies along local forward at speed units per second until LifeTime ends it.
        Destroy(gameObject, LifeTime);
    }
    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
}
