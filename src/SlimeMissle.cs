/*
 * Boss missile that spins 90 degrees per second while moving 12 units per second along its own
 * facing, and deactivates when its frame timer runs out.
 */
using UnityEngine;

public class SlimeMissle : MonoBehaviour
{
    int timer;
    public Environment environment;


    public int STR;

    void Awake()
    {
        // Counted per Update frame, so lifetime depends on frame rate: about 5 s at 60 fps.
        timer = 300;
        environment = FindObjectOfType<Environment>();
        STR = 20 * environment.StageLevel;
    }

    void Update()
    {
        if (timer-- < 0)
        {
            this.gameObject.SetActive(false);
        }
        transform.Rotate(Vector3.forward * 90.0f * Time.deltaTime);
        transform.Translate(Vector3.forward * 12.0f * Time.deltaTime);
    }

    public DamageInfo EnemyPower()
    {
        return new DamageInfo(false, (int)Random.Range(STR * 0.8f, STR * 1.2f));
    }
}
