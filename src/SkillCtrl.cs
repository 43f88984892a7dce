/*
 * Skill projectile: Awake turns ID into a Skill, Start schedules destruction after LifeTime, and
 * Update moves it forward along its local z axis at speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillCtrl : MonoBehaviour
{
    public int ID;
    public float LifeTime;
    public float speed;
    Skill thisSkill;

    private void Awake()
    {
        thisSkill = (Skill)ID;
    }

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, LifeTime);

        if (thisSkill == Skill.Baseball)
        {
            SoundManager.instance.PlayBaseballHit();
            StartCoroutine(Spin());
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    /// <summary>
    /// Spins about its own forward axis at 300 degrees per second until destroyed, which leaves the
    /// flight direction unchanged.
    /// </summary>
    IEnumerator Spin()
    {
        while(true)
        {
            transform.Rotate(Vector3.forward * 300f * Time.deltaTime);
            yield return null;
        }
    }
}
