/*
 * Companion that follows a target on the NavMesh. Every physics step it re-aims the agent at the
 * target, shows idle within 3.2 units, and walking animation otherwise.
 */
using UnityEngine;
using UnityEngine.AI;

public class Pet : MonoBehaviour
{
    NavMeshAgent navMeshAgent;

    public Transform Target;
    Animator animator;
    float distance;

    private void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }
    /// <summary>
    /// Until Init runs, distance is 0, so the idle state is shown only when the pet is exactly on
    /// its target.
    /// </summary>
    public void Init(Transform t)
    {
        Target = t;
        navMeshAgent.destination = Target.position;
        distance = 3.2f;
    }

    void FixedUpdate()
    {
        if (Target != null)
        {
            float nowDis = Vector3.Distance(transform.position, Target.position);
            if (nowDis <= distance)
            {
                animator.SetBool("isIdle", true);
            }
            else
            {
                animator.SetBool("isIdle", false);
            }
            navMeshAgent.destination = Target.position;
        }
    }
}
