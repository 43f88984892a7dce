/*
 * Controls a regular slime enemy that rises from the ground, chases the player, sometimes stops to
 * idle, and can be blinded. On death it pays score and experience and drops gold one time in
 * three. State is kept in the eState enum: Update moves the slime, FixedUpdate rolls idle through
 * RandomState or wakes it within 13 units, and OnTriggerEnter applies the player's damage. Awake
 * scales its stats and tints its materials by environment.StageLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Environment environment;
    private Animator animator;

    public GameObject Gold;
    public GameObject Target;
    public GameObject DamageLog;
    private Character Player;
    public BoxCollider slimeCollider;

    public int STR;

    public int Hp = 2;
    public int Exp = 1;
    EnemyState eState = EnemyState.gen;
    /// <summary>
    /// The state to enter once the rise finishes; Blind replaces it when called during the rise.
    /// </summary>
    EnemyState eNextState = EnemyState.chase;

    public float speed;
    private bool stateLock;
    public ParticleSystem _particleSystem1;
    public ParticleSystem _particleSystem2;
    public Transform camTr;

    public Transform LogPoint;

    [SerializeField]
    private Material slimeMat;
    [SerializeField]
    private Material slimePartMat;
    [SerializeField]
    private Color[] slimeColor;

    void Awake()
    {
        environment = FindObjectOfType<Environment>();
        camTr = GameObject.FindGameObjectWithTag("MainCamera").transform;
        animator = GetComponentInParent<Animator>();
        Target = GameObject.FindGameObjectWithTag("Player");
        Player = Target.transform.GetComponentInParent<Character>();
        STR = 12 * environment.StageLevel;
        Hp = 25 * environment.StageLevel;
        // At stage 3 this gives STR 36, Hp 75 and a speed of 3.5.
        speed = 2.3f + (0.4f * environment.StageLevel);
        Exp = environment.StageLevel;
        // Picks one color per five stages while level / 5 is a valid index: with 4 colors, stage 7
        // uses index 1, and stages from 20 up leave the materials unchanged.
        if ((slimeColor.Length * 5) > environment.StageLevel)
        {
            slimeMat.SetColor("_Color",slimeColor[environment.StageLevel / 5]);
            slimePartMat.SetColor("_Color", slimeColor[environment.StageLevel / 5]);
        }
    }

    void Start()
    {
        // The collider stays off until SetActive, so a rising slime cannot be hit.
        eState = EnemyState.gen;
        slimeCollider.enabled = false;
    }

    void Update()
    {
        if (eState == EnemyState.chase)
        {
            float step = speed * Time.smoothDeltaTime;
            Vector3 targetPos = new Vector3(Target.transform.position.x, Target.transform.position.y + 0.2f, Target.transform.position.z);

            transform.position = Vector3.MoveTowards(transform.position, targetPos, step);
            transform.LookAt(targetPos);
        }
        else if (eState == EnemyState.gen)
        {
            if (transform.position.y <= 0.2f)
            {
                transform.Translate(Vector3.up * Time.smoothDeltaTime * 2.0f);
                transform.Rotate(Vector3.up * Time.smoothDeltaTime * 180.0f);
            }
            else
            {
                SetActive();
            }
        }
        else if (eState == EnemyState.gethit)
        {
            transform.Translate(Vector3.back * Time.smoothDeltaTime * 20.0f);
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }
    }

    void FixedUpdate()
    {
        if (eState == EnemyState.chase)
        {
            if(!stateLock) { StartCoroutine(RandomState()); }
        }
        else if (eState == EnemyState.idle)
        {
            float distFromTarget = Vector3.Distance(transform.position, Target.transform.position);
            // Wakes within 13 units; a blinded enemy skips this check until SetIdle runs.
            if (distFromTarget < 13)
            {
                eState = EnemyState.chase;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Atk") && eState != EnemyState.gethit)
        {
            Vector3 targetPos = new Vector3(Target.transform.position.x, Target.transform.position.y + 0.2f, Target.transform.position.z);
            transform.LookAt(targetPos);

            DamageInfo Dmg = Player.PlayerPower();
            Hp -= Dmg.amount;

            // The damage number appears at LogPoint rather than at the body's position.
            GameObject log = Instantiate(DamageLog, LogPoint.position, Quaternion.identity);
            log.SendMessage("SetLog", Dmg);
            environment.GarbegeInput(log.transform);

            if (Hp <= 0)
            {
                environment.GameScore++;
                SoundManager.instance.PlaySlimeDie();
                environment.GameExp += Exp;
                _particleSystem1.Play();
                _particleSystem2.Play();

                // Integer Random.Range excludes the maximum, so the result is 0, 1 or 2 and gold
                // drops one time in three.
                if (Random.Range(0, 3) == 1)
                {
                    GameObject gold = Instantiate(Gold, transform.position, Quaternion.identity);
                    environment.GarbegeInput(gold.transform);
                }

                Dead();
            }
            else
            {
                SoundManager.instance.PlaySlimeAttack();
                StartCoroutine(GetHitMotion());
            }
        }
    }

    public DamageInfo EnemyPower()
    {
        return new DamageInfo(false, (int)Random.Range(STR * 0.8f, STR * 1.2f));
    }

    void SetActive()
    {
        // Usually chase, or blind if Blind was called during the rise.
        eState = eNextState;
        slimeCollider.enabled = true;
    }

    void Slow()
    {
        Debug.Log("spiderWeb");
        // Compounds on repeated calls: two calls leave 9% of the speed.
        speed *= 0.3f;
    }

    void Blind(int time)
    {
        // The rising motion in Update runs only while eState is gen, so during the rise blindness
        // is deferred to SetActive.
        if (eState == EnemyState.gen)
        {
            eNextState = EnemyState.blind;
        }
        else
        {
            eState = EnemyState.blind;
        }
        // Blind has no movement branch, so the enemy stands still until SetIdle runs, after which
        // the 13-unit check can wake it.
        Invoke("SetIdle", time);
    }

    void Dead()
    {
        slimeCollider.enabled = false;
        // anystate matches no branch, so the body stops; the mesh hides after 0.4 s and the object
        // is destroyed after 1 s.
        eState = EnemyState.anystate;
        Invoke("MeshInactive", 0.4f);
        Destroy(gameObject, 1.0f);
    }

    void MeshInactive()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    void SetIdle()
    {
        eState = EnemyState.idle;
    }

    IEnumerator RandomState()
    {
        stateLock = true;
        bool check = Random.value >= 0.5;
        // Otherwise the slime keeps chasing; either way the next roll waits 3 s.
        if (check)
            eState = EnemyState.idle;
        yield return new WaitForSeconds(3.0f);
        stateLock = false;
    }

    IEnumerator GetHitMotion()
    {
        eState = EnemyState.gethit;
        animator.Play("SlimeDamaged", 0, 0);
        yield return new WaitForSeconds(0.2f);
        eState = EnemyState.chase;
    }
}
