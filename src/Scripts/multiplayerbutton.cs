/*
 * Switches to the scene named "SampleScene 1" whenever NextScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class multiplayerbutton : MonoBehaviour
{
    public void NextScene()
    {
        SceneManager.LoadScene("SampleScene 1");
    }
}
