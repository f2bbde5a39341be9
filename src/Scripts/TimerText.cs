using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a 4 s countdown, then a 60 s round, switching music by time left and ending the game.
/// </summary>
public class TimerText : MonoBehaviour
{
    //UI text variable
    Text timerText;

    //Time in seconds
    float timer;

    //tells if timer is done
    bool timerRunning = true;

    public AudioSource audioSource1;
    public AudioSource audioSource2;
    public AudioSource audioSource3;
    public AudioSource audioSource4;
    public AudioSource audioSource5;
    bool[] final = new bool[6];

    public MovementScript Player; //Player Reference to Stop Script
    public EnemyAI Enimee;  //Enemy Reference to Stop Script

    //so the game doesn't end on race start
    bool start = false;

    //EndGame Access
    GridTest gridTest;

    // Start is called before the first frame update
    void Start()
    {
        gridTest = GameObject.Find("Control Grid").GetComponent<GridTest>();
        // The freeze lasts each racer's own timeStopped, not this countdown.
        Player.Stop();
        Enimee.Stop();
        timerText = GetComponent<Text>();

        //Sets the start countdown to 4 seconds
        timer = 4;
        audioSource1.Play();
    }




    // Update is called once per frame
    void Update()
    {
        if (start == false)
        {
            //Decrement timer every second until 0
            timer -= Time.deltaTime;
            // The "0" format rounds, so 3.6 shows "4".
            timerText.text = "Starting in " + timer.ToString("0");
            if (timer <= 0)
            {
                start = true;
                // Any overshoot below zero is dropped, and the round starts at exactly 60.
                timer = 60;
            }
        }
        else
        {
            // Set every frame, though only the first time changes anything.
            audioSource1.loop = true;
            audioSource2.loop = true;
            audioSource3.loop = true;
            //Decrement timer every second until 0
            timer -= Time.deltaTime;

            if (timerRunning)
            {
                timerText.text = "Time: " + timer.ToString("0");
            }

            // Each final flag makes its step fire once. Music changes at 20 and 9 s left, ticks
            // sound at 3.5, 2.5 and 1.5, and the end comes at 0.5.
            if (timer < 20 && !final[0])
            {
                audioSource1.Stop();
                audioSource2.Play();
                final[0] = true;

            }

            if (timer < 9 && !final[1])
            {
                audioSource2.Stop();
                audioSource3.Play();
                final[1] = true;
            }

            if (timer < 3.5 && !final[2])
            {
                audioSource3.Stop();
                audioSource4.Play();
                final[2] = true;
            }

            if (timer < 2.5 && !final[3])
            {
                audioSource4.Stop();
                // Stop then Play restarts the clip for each tick.
                audioSource4.Play();
                final[3] = true;
            }

            if (timer < 1.5 && !final[4])
            {
                audioSource4.Stop();
                audioSource4.Play();
                final[4] = true;
            }

            if (timer < 0.5 && !final[5])
            {

                timerRunning = false;
                audioSource4.Stop();
                audioSource5.Play();
                final[5] = true;
                //stop the player and the enemy
                Player.Stop();
                Enimee.Stop();
                // EndGame sets GridTest.winner before "end" loads.
                gridTest.EndGame();

            }

            // Leaves 3 seconds, from 0.5 down to -2.5, for the final sound before the scene
            // changes.
            if (timer < -2.5)
            {
                SceneManager.LoadScene("end");
            }

        }
    }
}
