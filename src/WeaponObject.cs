/*
 * Attaches a Weapon to a scene object and casts its skill on a timer. Init finds the Environment
 * and Character, builds the Weapon from ID and zeroes its timer. It must run before Update, which
 * reads both objects. During play, Update counts frames and spawns or heals once the delay passes.
 */
using UnityEngine;

public class WeaponObject : MonoBehaviour
{
    private Environment environment;
    private Character player; //for healing sword
    public int ID;
    public Weapon weapon;
    public GameObject thisSkill;
    public Transform SpawnPoint;
    public bool enable_skill = true;
    // Use this for initialization
    public void Init()
    {
        environment = FindObjectOfType<Environment>();
        player = FindObjectOfType<Character>();
        weapon = new Weapon(ID);
        weapon.skillTimer = 0;
    }

    void Update()
    {
        // The timer advances only while skills are enabled and the game is in Play. In any other
        // state the else branch zeroes it, so a pause restarts the cooldown.
        if (enable_skill && environment.State == GameState.Play)
        {
            if (weapon.skillTimer++ > weapon.delayConst)
            {
                if (thisSkill != null)
                {
                    if (weapon.GetSkill() == Skill.Fried_Egg)
                    {
                        // The fried egg spawns 0.98 units below the spawn point, while other
                        // skills spawn at it; each instance is passed to environment.GarbegeInput.
                        var par = Instantiate(thisSkill, SpawnPoint.position - new Vector3(0, 0.98f, 0), SpawnPoint.transform.rotation);
                        environment.GarbegeInput(par.transform);
                    }
                    else
                    {
                        var par = Instantiate(thisSkill, SpawnPoint.position, SpawnPoint.transform.rotation);
                        environment.GarbegeInput(par.transform);
                    }
                }
                // Heals the player by 80 whether or not thisSkill is set.
                if (weapon.GetSkill() == Skill.Healing)
                {
                    player.GetHeal(80);
                }
                weapon.skillTimer = 0;
            }
        }
        else
        {
            weapon.skillTimer = 0;
        }

    }


}
