using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End screen. It reads the static GridTest.winner set in the previous scene.
/// </summary>
public class endtext : MonoBehaviour
{
    Text endText; //the title at the top of the screen
    public Image winningSprite;     //the picture displayed to the player to signal a win/loss
    public Sprite playerSprite;     //the player victory sprite
    public Sprite aiSprite;         //the enemy victory sprite
    public GameObject customizer;   //the save manager used to load the droplet design to display
    public Image topImage;          //the enemy's design to display if player loses
                                    // Start is called before the first frame update

    void Start()
    {
        endText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Application.Quit does nothing in the editor.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // Reapplied every frame. On a player win this rereads the save file each frame.
        if (GridTest.winner == 1)
        {
            endText.text = "Player";
            winningSprite.sprite = playerSprite;
            customizer.GetComponent<SaveCustomization>().LoadDesign();
        }
        else
        {
            endText.text = "AI :(";
            winningSprite.sprite = aiSprite;
            // On an AI win, both images show aiSprite.
            topImage.sprite = aiSprite;
        }

        
    }
}
