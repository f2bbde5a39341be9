/*
 * Spawns three pickups on a timer by reactivating existing objects rather than creating new ones.
 * Update counts down a wait drawn between minWaitTime and maxWaitTime. When the wait runs out, one
 * random roll decides which pickups appear, each at a random point inside the X and Y ranges. Each
 * active pickup also has its own lifetime counter, and it is hidden once that counter reaches
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CollectableSpawner : MonoBehaviour
{
    public GameObject EMP;
    public GameObject SpeedBoost;
    public GameObject Splatter;

    public float EMPFrequency;
    public float SpeedBoostFrequency;
    public float SplatterFrequency;

    float timer;
    float EMPTimer;
    float SpeedBoostTimer;
    float SplatterTimer;

    public float EMPTimeAvailable;
    public float SpeedBoostTimeAvailable;
    public float SplatterTimeAvailable;

    public float maxWaitTime;
    public float minWaitTime;

    public float maxXRange;
    public float minXRange;
    public float maxYRange;
    public float minYRange;

    // Start is called before the first frame update
    void Start()
    {
        // The first wait always uses the full maxWaitTime; later waits are random.
        timer = maxWaitTime;
        EMPTimer = EMPTimeAvailable;
        SpeedBoostTimer = SpeedBoostTimeAvailable;
        SplatterTimer = SplatterTimeAvailable;
    }

    // Update is called once per frame
    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            SetNewTimer();
            SpawnCollectables();
        }


        //EMP timer
        if (EMP.activeSelf)
        {
            // A pickup's lifetime only counts down while it is active, and spawning it resets the
            // counter.
            EMPTimer -= Time.deltaTime;

            if(EMPTimer <= 0)
            {
                EMP.SetActive(false);
            }
        }


        //Speed Boost Timer
        if (SpeedBoost.activeSelf)
        {
            SpeedBoostTimer -= Time.deltaTime;

            if (SpeedBoostTimer <= 0)
            {
                SpeedBoost.SetActive(false);
            }
        }


        //Splatter timer
        if (Splatter.activeSelf)
        {
            SplatterTimer -= Time.deltaTime;

            if (SplatterTimer <= 0)
            {
                Splatter.SetActive(false);
            }
        }
    }

    void SetNewTimer()
    {
        timer = Random.Range(minWaitTime, maxWaitTime);
    }

    void SpawnCollectables()
    {

        //Spawning EMP
        float eRandom = Random.Range(0, 10);

        // Random.Range with int arguments returns 0 to 9, so a frequency of 3 spawns on rolls 0 to
        // 3, four times in ten. The same roll is tested against all three frequencies, so several
        // pickups can appear together.
        if(eRandom <= EMPFrequency)
        {
            EMP.SetActive(true);
            // Respawning a pickup that is already active moves it and restarts its lifetime.
            EMP.transform.position = SetSpawnPoint();
            EMPTimer = EMPTimeAvailable;
        }

        //Spawning Speed Boost
        if(eRandom <= SpeedBoostFrequency)
        {
            SpeedBoost.SetActive(true);
            SpeedBoost.transform.position = SetSpawnPoint();
            SpeedBoostTimer = SpeedBoostTimeAvailable;
        }

        //Spawning Splatter
        if(eRandom <= SplatterFrequency)
        {
            Splatter.SetActive(true);
            Splatter.transform.position = SetSpawnPoint();
            SplatterTimer = SplatterTimeAvailable;
        }
    }

    Vector3 SetSpawnPoint()
    {
        float xPos = Random.Range(minXRange, maxXRange);
        float yPos = Random.Range(minYRange, maxYRange);
        // Every spawn uses z = -1, whatever the ranges.
        return new Vector3(xPos, yPos, -1);
    }
}
