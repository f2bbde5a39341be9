/*
 * Drives the player's mover from keyboard input and paints each cell it passes with value 1.
 * Update handles boost expiry, input and the sprint countdown, while FixedUpdate applies motion.
 * Horizontal input turns the body and vertical input pushes it along its facing. Stop freezes it
 * for timeStopped seconds, and trigger pickups stop the enemy, grant a timed speed boost, or paint
 * three random cells.
 */
using UnityEngine;

public class MovementScript : MonoBehaviour
{
    //Movement Speeds
    public float movementSpeed = 1f;
    public float sprintSpeed = 2f;
    float startSpeed;

    public Sprite controlSquare;

    public float timeRemaining;
    public bool timerRunning;
    bool isSprinting;
    Vector2 moveDirection;
    Rigidbody2D rb;
    Grid grid;

    public EnemyAI Enemy; //reference enemy to stop
    public bool isStopped; //if stopped or not
    public float timeStopped; //how long to stop the player for at max
    private float stoppedTimer; //the real time the player was stopped


    //Timers
    private bool isBoosted;
    public float boost;
    public float boostLength;
    private float boostTimer;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Depends on GridTest having built its grid first; otherwise grid is null.
        grid = GameObject.Find("Control Grid").GetComponent<GridTest>().grid;
        startSpeed = movementSpeed;
    }


    // Update is called once per frame
    void Update()
    {
        if (isBoosted)
        {
            boostTimer -= Time.deltaTime;
            if (boostTimer <= 0)
            {
                isBoosted = false;
                movementSpeed = startSpeed;
            }
        }

        ProcessInput();
        if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
        }
        else
        {
            timeRemaining = 0;
            timerRunning = false;
        }
    }

    private void FixedUpdate()
    {
        if (!isStopped)
        {
            Move();
        }
    }

    void ProcessInput()
    {

        if (!isStopped)
        {
            float moveX = Input.GetAxisRaw("Horizontal");
            float moveY = Input.GetAxisRaw("Vertical");

            isSprinting = Input.GetKey(KeyCode.LeftShift);

            // Normalizing keeps diagonal input at length 1: (1, 1) becomes about (0.71, 0.71).
            moveDirection = new Vector2(moveX, moveY).normalized;
        }
        else
        {
            // While stopped, input is ignored and motion is zeroed every frame until the stop
            // timer runs out.
            rb.velocity = Vector3.zero;
            rb.angularVelocity = 0;
            stoppedTimer -= Time.deltaTime;
            if (stoppedTimer <= 0)
            {
                isStopped = false;
            }
        }
    }
    void Move()
    {
        if (isSprinting)
        {
            // A sprint arms a 4-second countdown only when none is running; Update runs it down
            // and clears timerRunning at zero.
            if (!timerRunning)
            {
                timeRemaining = 4;
                timerRunning = true;
            }
            Sprint();
        }
        else
        {
            Normal();
        }
       
        
        // Marks the cell under the body as the player's, counted against the enemy's 2 at game
        // end.
        grid.SetValue(rb.position, 1, controlSquare);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("HIT");
    }

    void Sprint()
    {
        rb.angularVelocity = moveDirection.x * sprintSpeed * 80 * -1;
        // Sprinting uses sprintSpeed, so a speed boost has no effect while Shift is held.
        rb.velocity = rb.transform.up * moveDirection.y * sprintSpeed;
    }

    void Normal()
    {
        // Right input (x = 1) at movementSpeed 1 gives -80 degrees per second, a clockwise turn.
        rb.angularVelocity = moveDirection.x * movementSpeed * 80 * -1;
        rb.velocity = rb.transform.up * moveDirection.y * movementSpeed;
    }

    public void Stop()
    {
        
        Debug.Log("Player stop");
        rb.velocity = Vector2.zero;
        stoppedTimer = timeStopped;
        isStopped = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "EMP")
        {
            Enemy.Stop();
            other.gameObject.SetActive(false);
        }

        else if (other.name == "SpeedBoost")
        {
            movementSpeed += boost;
            boostTimer = boostLength;
            other.gameObject.SetActive(false);
            isBoosted = true;
            
        }

        else if (other.name == "Splatter")
        {
            for (int i = 0; i < 3; i++)
            {
                // As in the enemy's splatter, x is an integer from -6 to 3 because the int
                // overload excludes the maximum.
                float xPos = Random.Range(-6, 4);
                float yPos = Random.Range(3.5f, -3.5f);

                Vector2 pos = new Vector2(xPos, yPos);
                grid.SetValue(pos, 1, controlSquare);

            }

            other.gameObject.SetActive(false);
        }
    }
}
