/*
 * Drives a boss that rises from the ground, then cycles between chasing the player, idling and
 * firing missile volleys, and pays score, experience and gold when its Hp runs out. Update moves
 * it according to the string State, FixedUpdate rolls new states through RandomState, and
 * OnTriggerEnter applies the player's damage. RandomState and OnSkill both start only while
 * stateLock is clear, and each sets it at once, so at most one of them runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossEnemy : MonoBehaviour
{
    public Environment environment;
    private Animator animator;

    private int Hp = 5;
    private int Exp = 1;

    public string State = "chase";
    public GameObject Target;
    public GameObject Gold;
    public GameObject Missle;
    public GameObject DamageLog;
    private Character Player;
    public BoxCollider slimeCollider;

    public Transform SpawnPoints;
    public Transform[] MissleSpawnPoint;

    public int STR;

    private float speed;
    private bool stateLock;
    public ParticleSystem _particleSystem1;
    public ParticleSystem _particleSystem2;
    public ParticleSystem _particleSystem3;

    void Start()
    {
        // Starts in the rising phase with the collider off, so the boss cannot be hit until
        // SetActive turns the collider on once it is above y 0.2.
        State = "gen";
        slimeCollider.enabled = false;
        environment = FindObjectOfType<Environment>();
        animator = GetComponent<Animator>();
        Target = GameObject.FindGameObjectWithTag("Player");
        Player = Target.transform.GetComponentInParent<Character>();
        // At stage 3 this gives STR 60, Hp 180, a speed of 5.6 units per second and 3 experience
        // on death.
        STR = 20 * environment.StageLevel;
        Hp = 60 * environment.StageLevel;
        speed = 5.0f + (0.2f * environment.StageLevel);
        Exp = environment.StageLevel;
    }

    void Update()
    {
        if (State.Equals("chase"))
        {
            float step = speed * Time.smoothDeltaTime;
            Vector3 targetPos = new Vector3(Target.transform.position.x, Target.transform.position.y + 0.2f, Target.transform.position.z);

            transform.position = Vector3.MoveTowards(transform.position, targetPos, step);
            transform.LookAt(targetPos);
        }
        else if (State.Equals("gen"))
        {
            // Rises 2 units per second while spinning half a turn per second; the first frame
            // above 0.2 hands over to SetActive.
            if(transform.position.y <= 0.2f)
            {
                transform.Translate(Vector3.up * Time.smoothDeltaTime * 2.0f);
                transform.Rotate(Vector3.up * Time.smoothDeltaTime * 180.0f);
            } else
            {
                SetActive();
            }
        }
        else if (State.Equals("gethit"))
        {
            // Pushes back 20 units per second for the 0.2 s that GetHitMotion holds this state,
            // about 4 units, with y pinned to 0 so the push cannot lift or sink it.
            transform.Translate(Vector3.back * Time.smoothDeltaTime * 20.0f);
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }
        else if (State.Equals("skill"))
        {
            Vector3 targetPos = new Vector3(Target.transform.position.x, Target.transform.position.y + 0.2f, Target.transform.position.z);

            transform.LookAt(targetPos);
            // The volley waits for stateLock, so it begins only once RandomState's 3 s hold has
            // expired.
            if (!stateLock) { StartCoroutine(OnSkill()); }

        }

        // Runs in every state, including the second before destruction, turning SpawnPoints 30
        // degrees per second.
        SpawnPoints.Rotate(Vector3.up * 30.0f * Time.smoothDeltaTime);

    }

    void FixedUpdate()
    {
        if (State.Equals("chase"))
        {
            // Chase lasts only until the lock is free; each roll then picks idle or skill with
            // equal odds.
            if(!stateLock) { StartCoroutine(RandomState()); }
        }
        else if (State.Equals("idle"))
        {
            float distFromTarget = Vector3.Distance(transform.position, Target.transform.position);
            // Idle ends only when the player comes within 15 units; no roll happens outside chase,
            // so a distant player leaves the boss idle.
            if (distFromTarget < 15)
            {
                State = "chase";
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Atk") && !State.Contains("gethit"))
        {
            Vector3 targetPos = new Vector3(Target.transform.position.x, Target.transform.position.y + 0.2f, Target.transform.position.z);
            transform.LookAt(targetPos);

            DamageInfo Dmg = Player.PlayerPower();
            Hp -= Dmg.amount;

            GameObject log = Instantiate(DamageLog, transform.position, Quaternion.identity);
            log.SendMessage("SetLog", Dmg);
            environment.GarbegeInput(log.transform);

            if (Hp <= 0)
            {
                environment.GameScore++;
                SoundManager.instance.PlaySlimeDie();
                environment.GameExp += Exp;
                GameObject gold = Instantiate(Gold, transform.position, Quaternion.identity);
                environment.GarbegeInput(gold.transform);
                _particleSystem1.Play();
                _particleSystem2.Play();
                _particleSystem3.Play();
                Dead();

            }
            else
            {
                SoundManager.instance.PlaySlimeAttack();
                // Only attack tags that also contain "n" trigger the knockback; other tags just
                // play the sound.
                if (other.tag.Contains("n")) 
                {
                    StartCoroutine(GetHitMotion());
                }
            }
        }
    }

    public DamageInfo EnemyPower()
    {
        // Random.Range on floats includes both ends and the cast truncates, so STR 60 yields
        // values from 48 to 72.
        return new DamageInfo(false, (int)Random.Range(STR * 0.8f, STR * 1.2f));
    }

    void SetActive()
    {
        State = "chase";
        slimeCollider.enabled = true;
    }

    void Slow()
    {
        speed *= 0.5f;
    }

    IEnumerator RandomState()
    {
        stateLock = true;
        bool check = Random.value >= 0.5;
        if(check)
        {
            State = "idle";
        } else
        {
            State = "skill";
        }
        yield return new WaitForSeconds(3.0f);
        stateLock = false;
    }

    IEnumerator GetHitMotion()
    {
        State = "gethit";
        animator.Play("BossEnemyDamaged", 0, 0);
        yield return new WaitForSeconds(0.2f);
        State = "chase";
    }

    IEnumerator OnSkill()
    {
        stateLock = true;
        // Ten rounds 0.2 s apart, with one missile per spawn point each round: with 4 points, that
        // is 40 missiles over 2 s.
        for(int i = 0; i < 10; i++)
        {
            for(int j = 0; j < MissleSpawnPoint.Length; j++)
            {
                GameObject missle = Instantiate(Missle, MissleSpawnPoint[j].position, MissleSpawnPoint[j].transform.rotation);
                environment.GarbegeInput(missle.transform);
            }
            yield return new WaitForSeconds(0.2f);
        }
        State = "chase";
        stateLock = false;
    }

    void Dead()
    {
        // Ends a missile volley in progress, which would fire on and set State back to chase.
        StopAllCoroutines();
        slimeCollider.enabled = false;
        transform.GetChild(0).gameObject.SetActive(false);
        // An empty State matches no branch in Update or FixedUpdate, so the body stops moving
        // during the 1 s before Destroy.
        State = string.Empty;
        Destroy(gameObject, 1.0f);
    }
}
