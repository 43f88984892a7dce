/*
 * Player hurtbox: on trigger entry, the collider's tag picks which component supplies the
 * DamageInfo. The parent Character takes the hit and the damage sound plays. A red damage-log
 * object is spawned here and handed to environment.GarbegeInput. Tags match exactly, so BossEnemy
 * falls into its own branch, not Enemy.
 */
using UnityEngine;

public class CharacterDmgRange : MonoBehaviour
{ 
    public GameObject DamageLog;
    [SerializeField] private Environment environment;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Enemy"))
        {
            DamageInfo damge = other.GetComponent<Enemy>().EnemyPower();

            // GetComponentInParent finds the Character on this object or above it.
            GetComponentInParent<Character>().GetHit(damge.amount);
            SoundManager.instance.PlayDamaged();

            GameObject tempDamLog = Instantiate(DamageLog, transform.position, Quaternion.identity);
            tempDamLog.SendMessage("SetLog", damge);
            tempDamLog.SendMessage("SetColor", Color.red);
            environment.GarbegeInput(tempDamLog.transform);
        }
        else if (other.tag.Equals("BossEnemy"))
        {
            DamageInfo damge = other.GetComponent<BossEnemy>().EnemyPower();

            GetComponentInParent<Character>().GetHit(damge.amount);
            SoundManager.instance.PlayDamaged();

            GameObject tempDamLog = Instantiate(DamageLog, transform.position, Quaternion.identity);
            tempDamLog.SendMessage("SetLog", damge);
            tempDamLog.SendMessage("SetColor", Color.red);
            environment.GarbegeInput(tempDamLog.transform);
        }
        else if (other.tag.Equals("Missle"))
        {
            DamageInfo damge = other.GetComponent<SlimeMissle>().EnemyPower();

            GetComponentInParent<Character>().GetHit(damge.amount);
            SoundManager.instance.PlayDamaged();

            GameObject tempDamLog = Instantiate(DamageLog, transform.position, Quaternion.identity);
            tempDamLog.SendMessage("SetLog", damge);
            tempDamLog.SendMessage("SetColor", Color.red);
            environment.GarbegeInput(tempDamLog.transform);
        }
        else if (other.name.Contains("Dead"))
        {
            // Name-based, checked only after every tag fails; it deals 10000 through GetHit and
            // spawns no damage log.
            SoundManager.instance.PlayDamaged();
            GetComponentInParent<Character>().GetHit(10000);


        }
    }
}
