/*
 * Drives the computer-controlled mover that paints grid cells with value 2. It wanders along a
 * random heading that changes after a random duration or when a collision ends. Once a nearby
 * active pickup has been chosen, it steers straight at it instead. Touching a pickup applies its
 * effect and returns it to the fallback target, and Stop freezes it for timeStopped seconds with
 * the heading timer paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    //movement variables
    float startSpeed;
    float moveDirection;
    public float movementSpeed = 1f;
    public float rotationSpeed = 1f;
    public float maxTimeInADirection = 10f; //maximum time in a random direction
    public float minTimeInADirection = 3f;  //minimum time in a random direction

    public Sprite controlSquare; //the droplet that is spawned
    public Rigidbody2D rb;  //enemy body
    Quaternion rotation;    //directional
    public Transform roombaImage;   //the image
    Grid grid;    //the grid of tiles with color data

    //Timer Values
    float directionalTimer;
    //controller
    public MovementScript player;   //reference point to stop the player
    public bool isStopped;   //active or not
    public float timeStopped;   //how long to stop the enemy for at max
    float stoppedTimer;  //the real time the enemy was stopped

    //effect timers
    private bool isBoosted;
    public float boost;         //speed of boost
    public float boostLength;   //how long the boost lasts
    float boostTimer;           //the real time the boost lasts

    //important references
    public GameObject EMP;
    public GameObject SpeedBoost;
    public GameObject Splatter;
    /// <summary>
    /// Fallback target restored after each pickup; while it is inactive, the enemy wanders instead
    /// of chasing.
    /// </summary>
    public Transform targetPlaceholder;
    Transform target;
   

    // Start is called before the first frame update
    void Start()
    {
        SetNewDirection();
        SetNewTimer();
        target = targetPlaceholder;
        // Needs an object named "Control Grid" whose GridTest has already built its grid in Start,
        // or grid stays null.
        grid = GameObject.Find("Control Grid").GetComponent<GridTest>().grid;
        startSpeed = movementSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        //Check if boosting
        if (isBoosted)
        {
            boostTimer -= Time.deltaTime;

            if(boostTimer <= 0)
            {
                isBoosted = false;
                movementSpeed = startSpeed;
            }
        }
        //Directional choices... prevents it from getting stuck
        if (!isStopped)
        {
            // The heading timer pauses while stopped, so a stop does not use up time in the
            // current direction.
            if (directionalTimer > 0)
            {
                directionalTimer -= Time.deltaTime;
            }
            else
            {
                SetNewDirection();
                SetNewTimer();
            }
        }
        else
        {
            rb.velocity = Vector2.zero;
            stoppedTimer -= Time.deltaTime;
            if (stoppedTimer <= 0)
            {
                isStopped = false;
            }
        }
        
    }

    private void FixedUpdate()
    {
        if (!isStopped)
        {
            Move();
        }
    }

    void Move()
    {
        //Check Nearby Collectables
        CheckNearbyCollectables();

        // Chasing takes over only while the current target is active; a collected or expired
        // pickup sends the enemy back to wandering.
        if (target.gameObject.activeSelf)
        {
            rb.velocity = Vector2.zero;

            if (isBoosted)
            {
                // MoveTowards moves at most 2 units per second when boosted and 1 otherwise,
                // ignoring movementSpeed; with fixedDeltaTime 0.02, that is 0.04 or 0.02 units per
                // step.
                transform.position = Vector2.MoveTowards(transform.position, target.position, 2 * Time.fixedDeltaTime);
            }
            else
            {
                transform.position = Vector2.MoveTowards(transform.position, target.position, 1 * Time.fixedDeltaTime);
            }

            Vector3 dir = target.position - transform.position;
            dir.Normalize();
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            // Subtracting 90 degrees turns the object's up axis toward the target: a target
            // straight above gives atan2 of 90 and a rotation of 0.
            transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            moveDirection = angle - 90;
        }
        else
        {
            // Speed is multiplied by fixedDeltaTime, so movementSpeed 50 at a 0.02 step gives 1
            // unit per second along the facing.
            rb.velocity = rb.transform.up * movementSpeed * Time.fixedDeltaTime;
        }
      
        // moveDirection is not accumulated, so the body settles at moveDirection plus one step's
        // rotationSpeed offset instead of turning continuously.
        rb.MoveRotation(moveDirection + rotationSpeed * Time.fixedDeltaTime);
        roombaImage.position = transform.position;
        roombaImage.rotation = transform.rotation;

        // Marks the cell under the body as the enemy's; GameManager and GridTest count value 2
        // against the player's 1.
        grid.SetValue(rb.position, 2, controlSquare);
    }

    private void CheckNearbyCollectables()
    {
        // Inactive pickups keep 100, so they lose to any active one within that range.
        float EMPDistance = 100f;
        float boostDistance = 100f;
        float splatterDistance = 100f;
        
        if (EMP.activeSelf)
        {
            EMPDistance = Vector2.Distance(EMP.transform.position, transform.position);
        }
        if (SpeedBoost.activeSelf)
        {
            boostDistance = Vector2.Distance(SpeedBoost.transform.position, transform.position);
        }
        if (Splatter.activeSelf)
        {
            splatterDistance = Vector2.Distance(Splatter.transform.position, transform.position);
        }

        // Comparisons are strict, so a tie, or no active pickup at all, starts no coroutine. This
        // runs every physics step, so each step with a clear nearest pickup starts another
        // AssignTarget.
        if(EMPDistance < boostDistance && EMPDistance < splatterDistance)
        {
            StartCoroutine(AssignTarget(EMP.transform));
        }
        else if(boostDistance < EMPDistance && boostDistance < splatterDistance)
        {
            StartCoroutine(AssignTarget(SpeedBoost.transform));
         
        }
        else if(splatterDistance < EMPDistance && splatterDistance < boostDistance)
        {
      
            StartCoroutine(AssignTarget(Splatter.transform));
        }
    }

    IEnumerator AssignTarget(Transform selection)
    {
        Debug.Log("waiting");
        // The target switches only two seconds after the choice, even if the pickup has since been
        // taken.
        yield return new WaitForSeconds(2);
        target = selection;
    }

    void SetNewDirection()
    {
        Debug.Log("Set new direction");
        moveDirection = Random.Range(0, 360); //Rotational effects
    }

    void SetNewTimer()
    {
        Debug.Log("Set new timer");
        directionalTimer = Random.Range(minTimeInADirection, maxTimeInADirection);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("HIT");
        // Pushes the enemy away from anything not named Player, along the normalized offset
        // between the two centres.
        if (collision.gameObject.name != "Player")
        {
            int knockBackPower = 1500;
            Vector3 direction = transform.position - collision.transform.position;
            direction.Normalize();
            rb.AddForce(direction * knockBackPower);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        SetNewDirection();
        SetNewTimer();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "EMP")
        {
            Debug.Log("Enemy got EMP");
            // An EMP taken by the enemy freezes the player, not the enemy.
            player.Stop();
            other.gameObject.SetActive(false);
            target = targetPlaceholder;
        }

        else if (other.name == "SpeedBoost")
        {
            Debug.Log("Enemy got speed boost");
            // Boosts add up if another arrives before expiry, while the timer simply restarts at
            // boostLength.
            movementSpeed += boost;
            boostTimer = boostLength;
            other.gameObject.SetActive(false);
            target = targetPlaceholder;
            isBoosted = true;
            
        }

        else if (other.name == "Splatter")
        {
            Debug.Log("Enemy got splatter");

            for(int i = 0; i < 3; i++)
            {
                // x is an integer from -6 to 3 because the int overload excludes the maximum.
                float xPos = Random.Range(-6, 4);
                float yPos = Random.Range(3.5f, -3.5f);

                Vector2 pos = new Vector2(xPos, yPos);
                grid.SetValue(pos, 2, controlSquare);
             
            }
          
            other.gameObject.SetActive(false);
            target = targetPlaceholder;
        }
    }

    public void Stop()
    {

        // Update zeroes velocity and counts this down; FixedUpdate skips Move until it reaches
        // zero.
        stoppedTimer = timeStopped;
        isStopped = true;
        
    }
}
