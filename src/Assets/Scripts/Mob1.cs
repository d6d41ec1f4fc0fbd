/*
 * An enemy that wanders on its NavMeshAgent and chases the player once within 10 units. It gives
 * up beyond 20, bites in melee range and dies after maxhp hits. When a chase starts, it adds its
 * transform to Player.targets so recruited bears attack it. It removes itself again when it gives
 * up or dies. A world-space health bar fades in on damage and fades out after 10 seconds without a
 * hit. Update makes every decision, and FixedUpdate only sets the walk animation and turns toward
 * the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.UI;

public class Mob1 : Mob
{
    private float actiontime;
    private Player player;
    public float dist;
    public float WalkSpeed = 2, RunSpeed = 4;
    private bool ChaseOn;
    private Quaternion targetRotation;
    public float Rspeed = 50;
    private float attackcd;
    public float AttackCD = 2f;
    private bool AttackOn;
    public int maxhp = 5;
    public MobHpBarScript mobhpbarscript;
    private Animator animator;
    public Image image, image2;
    private float canvastime;
    private bool canvason;
    private int hp;
    private RaycastHit navhit;
    private Vector3 MoveTarget, CastPoint;
    private NavMeshAgent agent;
    private AudioSource audiosource;

    // Use this for initialization
    void Start()
    {

        player = FindObjectOfType<Player>();
        animator = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        audiosource = GetComponent<AudioSource>();

        animator.SetBool("Walk", false);
        animator.SetBool("Chase", false);
        animator.SetBool("Bite", false);
        animator.SetBool("MeleeDistance", false);
        hp = maxhp;

        actiontime = -1;
        attackcd = -1;

        AttackOn = true;
        ChaseOn = false;
        // Overrides the field's initializer and any serialized value. Because t ≥ 1 in Slerp, the
        // mob faces the player instantly while chasing.
        Rspeed = 3;

        canvastime = 0;
        canvason = false;

        IsAlive = true;
        // Hides the health bar images at spawn.
        StartCoroutine(FadeOut());

        agent.speed = WalkSpeed;
    }

    void FixedUpdate()
    {
        //walk movement
        if (IsAlive)
        {
            if (agent.hasPath)
            {
                animator.SetBool("Walk", true);
            }
            else
            {
                animator.SetBool("Walk", false);
            }
            if (ChaseOn)
            {
                targetRotation = Quaternion.LookRotation((player.transform.position - transform.position).normalized);
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Rspeed);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IsAlive)
        {
            //walk init
            actiontime -= Time.deltaTime;
            // Wandering only happens outside a chase. The 10 s timer keeps running during a chase,
            // so wandering resumes on the next expiry after the chase ends.
            if (!ChaseOn && actiontime < 0)
            {
                ChangeDir();
                actiontime = 10;
            }

            //player detect
            dist = Vector3.Distance(transform.position, player.transform.position);
            // Hysteresis: the chase starts under 10 units and ends beyond 20. Between those
            // distances the current state is kept. A chasing mob in that band keeps its last
            // destination and speed.
            if (dist < 10)
            {
                if (!ChaseOn)
                {
                    ChaseOn = true;
                    player.targets.Add(gameObject.transform);
                }
                agent.SetDestination(player.transform.position);
                animator.SetBool("Chase", true);
                animator.SetBool("Walk", false);
                agent.speed = RunSpeed;

                //mob melee walk

                if (dist > 4)
                {
                    agent.speed = RunSpeed;
                    animator.SetBool("MeleeDistance", false);
                }
                else
                {
                    agent.speed = 0;
                    animator.SetBool("MeleeDistance", true);
                }

            }
            else if (dist > 20 && ChaseOn)
            {
                ChaseOn = false;
                animator.SetBool("Chase", false);
                ChangeDir();
                player.targets.Remove(gameObject.transform);
            }

            //attackcooldown
            if (!AttackOn)
            {
                attackcd -= Time.deltaTime;
            }
            if (attackcd < 0)
            {
                AttackOn = true;
            }

            //attack init
            if (dist < 4.2f && AttackOn)
            {
                Hit();
                Invoke("Hit", 0.5f);
            }

            //canvas
            if (canvastime > 0)
            {
                canvastime -= Time.deltaTime;
            }
            else if (canvason)
            {
                canvason = false;
                StartCoroutine(FadeOut());

            }
        }
    }

    void ChangeDir()
    {
        CastPoint = transform.position;
        CastPoint.y += 5;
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
            player.Receivedamage();
            animator.SetBool("Bite", true);
        }
        else
        {
            animator.SetBool("Bite", false);
        }
        audiosource.Play();
    }

    public override void ReceiveDamage()
    {
        if (IsAlive)
        {
            // With maxhp = 5, the fifth hit takes hp to 0 and kills the mob.
            hp--;
            Debug.Log(hp);
            mobhpbarscript.HpRefresh(hp, maxhp);
            canvastime = 10;
            if (canvason == false)
            {
                StartCoroutine(FadeIn());
                canvason = true;
            }
            if (hp < 1)
            {
                // On death, the animation plays and the object is destroyed 10 s later. The
                // collider is disabled so the player's sphere cast no longer finds it. The mob
                // leaves targets so bears stop chasing it, and movement stops.
                animator.SetTrigger("Death");
                Invoke("Die", 10f);
                IsAlive = false;
                StartCoroutine(FadeOut());
                gameObject.GetComponent<BoxCollider>().enabled = false;
                player.targets.Remove(gameObject.transform);
                agent.speed = 0;

            }
        }
    }

    void Die()
    {
        Destroy(gameObject);
    }

    IEnumerator FadeOut()
    {
        // Steps alpha down from 1 by 0.1 each frame, about eleven frames. During the loop, image2
        // takes image's color. The final colors are then set directly.
        for (float f = 1f; f >= 0; f -= 0.1f)
        {

            Color c = image.color;
            c.a = f;
            image.color = c;
            image2.color = c;
            yield return null;

        }
        image.color = new Color(0f, 0f, 0f, 0f);
        image2.color = new Color(255, 0, 0, 0f);
    }
    IEnumerator FadeIn()
    {
        // Steps alpha up from 0 by 0.1 each frame, then sets the final colors directly.
        for (float f = 0f; f <= 1; f += 0.1f)
        {
            Color c = image.color;
            c.a = f;
            image.color = c;
            image2.color = c;
            yield return null;

        }
        image.color = new Color(0f, 0f, 0f, 255);
        image2.color = new Color(255, 0, 0, 255);
    }
}
