/*
 * Sword hitbox trigger: entering any collider whose tag contains Enemy, BossEnemy included, plays
 * the slash sound and particles.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    public ParticleSystem Slash;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Enemy"))
        {
            SoundManager.instance.PlaySlash();
            Slash.Play();
        }
    }
}
