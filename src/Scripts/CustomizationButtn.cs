/*
 * Switches to the scene named "Custom Menu" whenever NextScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CustomizationButtn : MonoBehaviour
{
    public void NextScene()
    {
        SceneManager.LoadScene("Custom Menu");
    }
}
