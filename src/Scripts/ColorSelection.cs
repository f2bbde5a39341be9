using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the base and accent colour menus. partNum picks which entry of parts is recoloured and
/// which save field is written: 0 is base, 1 is accent.
/// </summary>
public class ColorSelection : MonoBehaviour
{
    public GameObject saveManager; //saves color data when saved
    public GameObject color1Panel; //the first color menu panel
    public GameObject color2Panel; //the second color menu panel
    public GameObject confirmSave; //a ui element that appears upon a save
    public Color[] colorList;
    int currentColor;
    int partNum;
    public Image[] parts; //the parts we want to edit
    bool menuOpen;        //if the menu is currently open or not

    // Start is called before the first frame update
    void Start()
    {
        color1Panel.SetActive(false);
        color2Panel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The loop only matches i == currentColor, so a currentColor outside colorList is ignored
        // rather than applied. parts needs at least two entries.
        for (int i = 0; i < colorList.Length; i++)
        {
            if (i == currentColor && menuOpen)
            {
                parts[partNum].color = colorList[currentColor];
                if (partNum == 0)
                {
                    //updates the appropriate save variable to include the color
                    saveManager.GetComponent<SaveCustomization>().baseColor = i;
                }
                    
                else if (partNum == 1)
                {
                    //similarly updates the appropriate save variable
                    saveManager.GetComponent<SaveCustomization>().accentColor = i;
                }
                    
            }
        }
    }

    public void pickBaseColor()
    {
        partNum = 0; //the first part chosen
        color1Panel.SetActive(true);
        color2Panel.SetActive(false);
        menuOpen = true;
        confirmSave.SetActive(false);
    }

    public void pickAccentColor()
    {
        // currentColor is kept when switching parts, so the newly selected part takes the last
        // picked colour on the next frame.
        partNum = 1; //the second part chosen.  menus need to be seperate in case of a desire to change colors later
        color1Panel.SetActive(false);
        color2Panel.SetActive(true);
        menuOpen = true;
        confirmSave.SetActive(false);
    }

    /// <summary>
    /// Called with the pressed swatch's index. It takes effect on the next Update.
    /// </summary>
    public void setColor(int index)
    {
        currentColor = index;
    }

}
