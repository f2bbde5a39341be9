/*
 * Drives one of two tank-style players from the keyboard. Update reads keys into a direction and
 * counts down the boost, stop and sprint timers, while FixedUpdate turns that direction into
 * rotation and forward velocity and hands the body's position to the shared grid. Trigger pickups
 * either freeze the linked Enemy through its Stop method or add a timed speed boost.
 */
using UnityEngine;

public class player2 : MonoBehaviour
{
    public float movementSpeed = 1f;
    public float sprintSpeed = 2f;
    /// <summary>
    /// Base speed captured in Start and restored when a boost expires. With movementSpeed 1 and
    /// boost 2, two pickups give 5 until the timer, reset by the second pickup, runs out, then
    /// speed returns to 1.
    /// </summary>
    private float startSpeed;
    public bool isPlayerOne = true;
    public Sprite controlSquare;
    public float timeRemaining;
    public bool timerRunning;
    private bool isSprinting = false;
    private Vector2 moveDirection;
    private Rigidbody2D rb;
    private Grid grid;
    public player2 Enemy;
    public bool isStopped = false;
    public float timeStopped;
    private float stoppedTimer;
    private bool isBoosted = false;
    public float boost;
    public float boostLength;
    private float boostTimer;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Requires a scene object named exactly "Control Grid" carrying a GridTest component.
        grid = GameObject.Find("Control Grid").GetComponent<GridTest>().grid;
        startSpeed = movementSpeed;
    }

    void Update()
    {
        if (isBoosted)
        {
            boostTimer -= Time.deltaTime;
            if (boostTimer <= 0f)
            {
                isBoosted = false;
                movementSpeed = startSpeed;
            }
        }
        ProcessInput();
        // When this countdown reaches zero, timerRunning is cleared so the next sprint in Move
        // restarts it.
        if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
        }
        else
        {
            timeRemaining = 0f;
            timerRunning = false;
        }
    }

    void FixedUpdate()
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
            float moveX = 0f;
            float moveY = 0f;

            if (isPlayerOne)
            {
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    moveX = -1f;
                }
                // Checked after LeftArrow, so holding both keys gives moveX 1; the same applies to
                // Down over Up.
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    moveX = 1f;
                }
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    moveY = 1f;
                }
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    moveY = -1f;
                }

                isSprinting = Input.GetKey(KeyCode.RightShift);
            }
            else
            {
                if (Input.GetKey(KeyCode.A))
                {
                    moveX = -1f;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    moveX = 1f;
                }
                if (Input.GetKey(KeyCode.W))
                {
                    moveY = 1f;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    moveY = -1f;
                }

                isSprinting = Input.GetKey(KeyCode.LeftShift);
            }
            // Up plus Right gives about (0.71, 0.71), so turning and driving are each slower than
            // with a single key.
            moveDirection = new Vector2(moveX, moveY).normalized;
        }
        else
        {
            // Velocity is zeroed every frame while stopped; stoppedTimer counts down from the
            // value set in Stop.
            rb.velocity = Vector2.zero;
            stoppedTimer -= Time.deltaTime;
            if (stoppedTimer <= 0f)
            {
                isStopped = false;
            }
        }
    }

    void Move()
    {
        if (isSprinting)
        {
            if (!timerRunning)
            {
                // Starts the 4-second window only if one isn't already running.
                timeRemaining = 4;
                timerRunning = true;
            }
            sprint();
        }
        else
        {
            normal();
        }
        // Runs every physics step, even when idle, passing value 1 and controlSquare.
        grid.SetValue(rb.position, 1, controlSquare);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("HIT");
    }

    void sprint()
    {
        // Horizontal input steers. Angular velocity is in degrees per second and is negated so
        // Right turns clockwise; with sprintSpeed 2 it gives -160.
        rb.angularVelocity = moveDirection.x * sprintSpeed * 80f * -1f;

        // Vertical input drives along the body's local up, so Down reverses.
        rb.velocity = rb.transform.up * moveDirection.y * sprintSpeed;
    }
    
    void normal()
    {
        rb.angularVelocity = moveDirection.x * movementSpeed * 80f * -1f;

        rb.velocity = rb.transform.up * moveDirection.y * movementSpeed;
    }

    /// <summary>
    /// Called on this player by the other player when they touch an EMP.
    /// </summary>
    public void Stop()
    {
        Debug.Log("Player stop");
        rb.velocity = Vector2.zero;
        stoppedTimer = timeStopped;
        isStopped = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Pickups are matched by exact object name and deactivated so each one fires only once.
        if (other.name == "EMP")
        {
            Enemy.Stop();
            other.gameObject.SetActive(false);
        }
        else if (other.name == "SpeedBoost")
        {
            movementSpeed = movementSpeed + boost;
            boostTimer = boostLength;
            other.gameObject.SetActive(false);
            isBoosted = true;

        }
    }
}
