/*
 * An enemy that moves by adding a direction to its Rigidbody position each physics step. It uses
 * the NavMeshAgent only for hasPath, which drives the walk animation. While wandering, it picks a
 * random direction or stands still every 5 seconds. Within 10 units of the player it chases,
 * re-aiming at the player every 0.5 s, and it stops beyond 15. It never attacks and never joins
 * Player.targets. Its damage handling and health-bar fading follow Mob1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.UI;

public class Mob2 : Mob
{
    private float actiontime, speed;
    public float Rspeed;
    private Vector3 dir;
    private Rigidbody RB;
    private Player player;
    private float dist;
    public float Speed = 2;
    private bool ChaseOn;
    private Quaternion targetRotation;
    /// <summary>
    /// Start replaces this with maxhp.
    /// </summary>
    private int hp = 5;
    public int maxhp = 5;
    public MobHpBarScript mobhpbarscript;
    private Animator animator;
    public Image image, image2;
    private float canvastime;
    private bool canvason;
    private RaycastHit hit;
    private NavMeshAgent agent;

    void Start()
    {
        player = FindObjectOfType<Player>();
        RB = GetComponent<Rigidbody>();
        animator = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();

        animator.SetBool("Walk", false);
        animator.SetBool("Chase", false);
        hp = maxhp;

        actiontime = -1;
        ChaseOn = false;
        // Forces Slerp's t to 3, which makes the turn toward the player instant.
        Rspeed = 3;

        canvastime = 0;
        canvason = false;

        IsAlive = true;
        StartCoroutine(FadeOut());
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
                RB.rotation = Quaternion.Slerp(RB.rotation, targetRotation, Rspeed);
            }
            // Wander directions are not normalized, so speed varies with their length. For
            // example, dir (1,0,1) at Speed 2 with a 0.02 s step moves 0.04 along both x and z.
            // Chase directions are normalized.
            RB.position += dir * Speed * Time.fixedDeltaTime;
        }
    }

    void Update()
    {
        if (IsAlive)
        {   //distance
            dist = Vector3.Distance(transform.position, player.transform.position);
            //walk init
            actiontime -= Time.deltaTime;
            // The retarget interval is 5 s while wandering and 0.5 s while chasing.
            if (actiontime < 0)
            {
                ChangeDir();

                if (ChaseOn == false)
                {
                    actiontime = 5;
                }
                else
                {
                    actiontime = 0.5f;
                }
            }

            //player chase
            if (ChaseOn == false && dist < 10)
            {
                ChaseOn = true;
                animator.SetBool("Chase", true);
                animator.SetBool("Walk", false);
                Speed = 3;
                ChangeDir();
            }
            // After the chase ends, dir keeps its last chase value until the timer's next
            // ChangeDir, at most 0.5 s later.
            if (ChaseOn == true && dist > 15)
            {
                ChaseOn = false;
                animator.SetBool("Chase", false);
                Speed = 2;
            }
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

    void ChangeDir()
    {
        if (ChaseOn == false)
        {
            float r = Random.Range(0f, 1f);
            // Half the time the mob walks in a random direction, and otherwise it stands still.
            if (r > 0.5f)
            {
                dir = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
                animator.SetBool("Walk", true);
            }
            else
            {
                dir = Vector3.zero;
                animator.SetBool("Walk", false);
            }
        }
        else
        {
            dir = (player.transform.position - transform.position).normalized;
        }
    }

    public override void ReceiveDamage()
    {
        if (IsAlive)
        {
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
                animator.SetTrigger("Death");
                Invoke("Die", 10f);
                IsAlive = false;
                StartCoroutine(FadeOut());
                // Nothing is removed from Player.targets, because this mob never adds itself.
                gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    void Die()
    {
        Destroy(gameObject);
    }

    IEnumerator FadeOut()
    {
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
