/*
 * Cycles a UI image through shape sprites. Each Swap call hides both color panels and the save
 * confirmation, opens the menu and advances the index. From then on, every frame shows the sprite
 * at that index and copies the index into the save manager's shape field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShapeSelection : MonoBehaviour
{
    public Image item;
    public Sprite[] options;
    public int index;
    public GameObject color1Panel;
    public GameObject color2Panel;
    public GameObject confirmSave;
    public GameObject saveManager;
    bool menuOpen;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (menuOpen)
        {
            for (int i = 0; i < options.Length; i++)
            {
                if(i == index)
                {
                    item.sprite = options[i];
                    saveManager.GetComponent<SaveCustomization>().shape = i; //update save variable
                }
            }
        }
        
    }

    public void Swap()
    {
        color1Panel.SetActive(false);
        color2Panel.SetActive(false);
        menuOpen = true;
        confirmSave.SetActive(false);
        // Wraps after the last shape: with four shapes, index 3 returns to 0.
        if (index < options.Length - 1)
        {
            index++;
        }
        else
        {
            index = 0;
        }
    }
}
