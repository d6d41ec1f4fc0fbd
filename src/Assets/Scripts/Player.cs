/*
 * Player control. The vertical input axis moves along the player's facing and the horizontal axis
 * turns. A Hit press is queued in Update and carried out in FixedUpdate under a cooldown, with a
 * short sphere cast that damages any Mob in front. Every 20 frames a longer sphere cast looks for
 * an unrecruited Bear and asks PauseScript to show the recruit prompt. Mob1 bites call
 * Receivedamage, which updates the health bar, reveals the reward button and finally triggers
 * PauseScript.GameOver. The targets list is filled by Mob1 and read by Bear.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour
{
    public float Speed = 5, Rspeed = 50;
    private Rigidbody RB;
    private float speed, rspeed;
    private RaycastHit hit, hit1;
    public int MaxHp = 10;
    public int hp;
    private PauseScript pausescript;
    public HpBarScript hpbar;
    private Animator animator;
    public float AttackCd = 0.4f;
    private bool AttackOn;
    private bool hitpressed;
    private float attackcd;
    private bool GetHit;
    private int framecount;
    public bool IsAttack;
    public List<Transform> targets;
    private AudioSource audiosource;


    // Use this for initialization
    void Start()
    {
        pausescript = FindObjectOfType<PauseScript>();
        RB = GetComponent<Rigidbody>();
        animator = GetComponentInChildren<Animator>();
        audiosource = GetComponent<AudioSource>();

        // Time.timeScale is static and survives scene loads, so a restart after GameOver would
        // otherwise stay frozen.
        Time.timeScale = 1; //recover from death
        hp = MaxHp;
        hpbar = FindObjectOfType<HpBarScript>();
        AttackOn = true;
    }
    private void FixedUpdate()
    {
        if (CrossPlatformInputManager.GetAxis("Vertical") != 0)//move forward (speed = Time.fixedDeltaTime*Speed)
        {
            // With Speed 5 and a 0.02 s step, full forward input moves 0.1 units per step.
            speed = Speed * Time.fixedDeltaTime;
            RB.position += transform.forward * speed * CrossPlatformInputManager.GetAxis("Vertical");
        }
        if (CrossPlatformInputManager.GetAxis("Horizontal") != 0)
        {
            rspeed = Rspeed * Time.fixedDeltaTime;
            // Rspeed is in degrees per second, so 50 turns 1 degree per 0.02 s step at full input.
            RB.rotation *= Quaternion.Euler(Vector3.up * rspeed * CrossPlatformInputManager.GetAxis("Horizontal"));
        }
        if (!AttackOn)//atttack cooldown
        {
            attackcd -= Time.fixedDeltaTime;
            if (attackcd < 0)
            {
                AttackOn = true;
                animator.SetBool("Attack", false);
            }
        }
        // GetButtonDown is read per frame in Update and stored, so a press is not missed between
        // physics steps. A press made during cooldown is consumed and dropped.
        if (hitpressed)// attack
        {
            hitpressed = false;
            if (AttackOn)
            {
                Hit();
            }
            else
            {
                Debug.Log("CD" + attackcd);
            }

        }
        animator.SetFloat("Forward", CrossPlatformInputManager.GetAxis("Vertical"));
    }

    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("Hit"))
        {
            hitpressed = true;
        }
        // framecount is incremented after the check, so the first check happens on the
        // twenty-first Update and then every 20 frames.
        if (framecount == 20)
        {
            Ray ray = new Ray(transform.position, transform.forward);
            if (Physics.SphereCast(ray, 1f, out hit1, 14f))
            {

                if (hit1.collider.tag == "Bear")
                {
                    Bear bear = hit1.collider.gameObject.GetComponent<Bear>();
                    if (!bear.IsRecruit && pausescript.pause == false)
                    {
                        pausescript.addtoclan(bear);
                    }

                }
                else
                {
                    // If anything other than a bear is hit, the prompt closes. If nothing is hit,
                    // it closes only when it is showing.
                    pausescript.AddCanvas.enabled = false;
                }

            }
            else if (pausescript.AddCanvas.enabled)
            {
                pausescript.AddCanvas.enabled = false;
            }
            framecount = 0;
        }
        framecount++;

    }

    void Hit()
    {
        AttackOn = false;
        attackcd = AttackCd;
        animator.SetBool("Attack", true);
        Ray ray = new Ray(transform.position, transform.forward);
        // Melee reach is 3 units with radius 1. Only the first collider is checked, so anything
        // standing in front of a mob blocks the hit.
        if (Physics.SphereCast(ray, 1f, out hit, 3f))
        {
            Debug.Log(hit.collider.tag);
            if (hit.collider.tag == "Mob")
            {
                hit.collider.GetComponent<Mob>().ReceiveDamage();
            }
        }
        audiosource.Play();
    }

    public void Receivedamage()
    {
        hp--;
        hpbar.HpRefresh(hp);
        animator.SetBool("GetHit", true);
        Invoke("gethit", 0.5f);
        // With MaxHp 10, the reward button appears after the second hit.
        if (hp < 9)
        {
            pausescript.reward.enabled = true;
            pausescript.reward.image.enabled = true;
        }
        if (hp < 1)
        {
            animator.SetTrigger("Death");
            // GameOver runs 2 s after death, which leaves time for the animation. The player's
            // collider is disabled and the Rigidbody stops responding to physics.
            Invoke("Die", 2f);
            gameObject.GetComponent<BoxCollider>().enabled = false;
            RB.isKinematic = true;
            pausescript.GameCanvas.enabled = false;

        }
        IsAttack = true;
    }
    void gethit()
    {
        animator.SetBool("GetHit", false);
    }

    void Die()
    {
        pausescript.GameOver();
    }

}
