/*
 * Builds the Grid that the player and enemy scripts fetch through the "Control Grid" object. At
 * EndGame, it counts cells holding 1 against those holding 2 to set the static winner, with ties
 * going to 2.
 */
using UnityEngine;

public class GridTest : MonoBehaviour
{
    public int width;
    public int height;
    public float gridSize = 1f;
    public Grid grid;
    /// <summary>
    /// Static, so it keeps its value across scene loads; the end screen reads it.
    /// </summary>
    public static int winner = 1;

    // Start is called before the first frame update
    void Start()
    {

        grid = new Grid(width, height, gridSize, transform.position);
    }


    public void EndGame()
    {
        Debug.Log("Game Ended");
        Debug.Log(ScoreGrid());
    }

    private int ScoreGrid()
    {
        int blueCount = 0;
        int redCount = 0;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                int tileValue = grid.GetValue(x, y);

                if (tileValue == 1)
                {
                    blueCount++;
                }
                else if (tileValue == 2)
                {
                    redCount++;
                }
            }
        }

        if (blueCount > redCount)
        {
            winner = 1;
            return 1;
        }

        winner = 2;
        return 2;
    }
}
