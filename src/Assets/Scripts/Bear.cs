/*
 * Drives a bear that wanders between random ground points on its NavMeshAgent until it is
 * recruited. After that it follows the player, or chases and bites enemies. Update makes all the
 * state decisions, and FixedUpdate sets the run animation and steers toward the chase target.
 * Chasing depends on Player.targets, which Mob1 fills when it starts chasing the player and
 * empties when it gives up or dies. The first entry in that list is always the target. Recruitment
 * comes from outside: PauseScript sets IsRecruit.
 */
using UnityEngine;
using UnityEngine.AI;

public class Bear : MonoBehaviour
{
    private float actiontime, rspeed;
    private Vector3 dir;
    private Player player;
    private float distplayer, disttarget;
    public bool ChaseOn;
    public float Speed = 5, Rspeed = 3;
    private Quaternion targetRotation;
    private float attackcd;
    public float AttackCD = 2f;
    private bool AttackOn;
    private Animator animator;
    private RaycastHit hit;
    public bool IsRecruit;
    private Transform ChaseTarget;
    private bool canattack;
    private NavMeshAgent agent;
    private Vector3 CastPoint;
    private RaycastHit navhit;
    private AudioSource audiosource;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<Player>();
        animator = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        audiosource = GetComponent<AudioSource>();

        animator.SetBool("Run", false);
        animator.SetBool("Bite", false);

        // Both timers start negative. The first Update then picks a wander destination at once,
        // and the first bite is not delayed.
        actiontime = -1;
        attackcd = -1;

        AttackOn = true;
        ChaseOn = false;
        IsRecruit = false;

        agent.speed = Speed;
    }

    void FixedUpdate()
    {
        //walk movement

        if (agent.hasPath)
        {
            animator.SetBool("Run", true);
        }
        else
        {
            animator.SetBool("Run", false);
        }
        if (ChaseOn)
        {
            targetRotation = Quaternion.LookRotation((ChaseTarget.position - transform.position).normalized);
            // Rspeed is Slerp's t, which is clamped to [0,1]. With the default of 3, the bear
            // snaps to face its target on every physics step.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Rspeed);

            agent.SetDestination(ChaseTarget.position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //walk init

        if (!IsRecruit)
        {
            actiontime -= Time.deltaTime;
            if (actiontime < 0)
            {
                ChangeDir();
                actiontime = 10;
            }
        }

        //move to player after recruit
        if (IsRecruit)
        {
            distplayer = Vector3.Distance(transform.position, player.transform.position);
        }

        if (IsRecruit && ChaseOn == false)
        {


            // Past 7 units the bear runs to the player. Within 7 it stops by zeroing agent speed,
            // so the old path stays set.
            if (distplayer > 7)
            {
                agent.SetDestination(player.transform.position);
                animator.SetBool("Run", true);
                agent.speed = Speed;
            }
            else
            {
                animator.SetBool("Run", false);
                agent.speed = 0;
            }

        }

        //start chase
        if (player.targets.Count != 0 && IsRecruit)
        {
            // Always the first entry. When that mob removes itself from the list, the next entry
            // becomes the target on the following frame.
            ChaseTarget = player.targets[0];
            ChaseOn = true;
        }

        //stop chase
        if (ChaseOn && player.targets.Count == 0)
        {
            ChaseOn = false;
        }

        //chase function
        if (ChaseOn)
        {
            disttarget = Vector3.Distance(ChaseTarget.transform.position, transform.position);
            // Beyond 4 units the bear runs and cannot bite. Within 4 units it halts and may bite.
            if (disttarget > 4)
            {
                animator.SetBool("Run", true);
                agent.speed = Speed;
                canattack = false;
            }
            else
            {
                animator.SetBool("Run", false);
                agent.speed = 0;
                canattack = true;
            }

            //attackcooldown
            if (!AttackOn)
            {
                // The countdown only runs while an attack is locked out. With AttackCD = 2, the
                // next bite opens about 2 seconds after the last one.
                attackcd -= Time.deltaTime;
            }
            if (attackcd < 0)
            {
                AttackOn = true;
            }

            //attack init
            if (canattack && AttackOn)
            {
                // Hit is a two-call pair. The first call (Bite false) deals damage, starts the
                // cooldown and sets Bite. The call 0.5 s later clears Bite. The sound plays on
                // both calls.
                Hit();
                Invoke("Hit", 0.5f);
            }
        }
    }

    void ChangeDir()
    {
        CastPoint = transform.position;
        CastPoint.y += 5;
        // Picks a point up to 20 units away on x and z and 5 units above the bear, then casts 7
        // units down. Only ground between 5 units above and 2 units below the bear's own height is
        // accepted. On a miss, no destination is set and the bear waits the full 10 s before
        // trying again.
        CastPoint.x = Random.Range(CastPoint.x - 20, CastPoint.x + 20);
        CastPoint.z = Random.Range(CastPoint.z - 20, CastPoint.z + 20);
        if (Physics.Raycast(CastPoint, Vector3.down, out navhit, 7))
        {
            agent.SetDestination(navhit.point);
        }
    }

    void Hit()
    {
        if (!animator.GetBool("Bite"))
        {
            AttackOn = false;
            attackcd = AttackCD;
            // The chase target must carry a Mob component, which it does for the transforms Mob1
            // adds to Player.targets.
            ChaseTarget.GetComponent<Mob>().ReceiveDamage();
            animator.SetBool("Bite", true);
        }
        else
        {
            animator.SetBool("Bite", false);
        }
        audiosource.Play();
    }
}
