using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the current choices written by ColorSelection, Accessories and ShapeSelection. Save writes
/// them, and LoadDesign restores them on Start and from endtext.
/// </summary>
public class SaveCustomization : MonoBehaviour
{
    private const string DATA_DELIMITER = "#!#";    //IMPORTANT NOTE: NEVER CHANGE THIS IF YOU HAVE SAVE FILES BECAUSE THEY WON'T LOAD
    public Color[] colorList;   //Index of all color options
    public Sprite[] hatList;    //index of accesssory options
    public Sprite[] shapeList;  //index of shape options
    public int baseColor;   //Which color from the index to use as the main color
    public int accentColor; //Which color from the index to use as the accent color
    public int hat; //the number of the hat to use
    public int shape;   //the number of the shape to use
    public Image myBase;   //The base sprite of the droplet
    public Image myAccent; // The accent sprite of the droplet
    public Image myHat;    //the hat sprite of the droplet
    public Image myShape;  //the shape sprite of the droplet
    public GameObject confirmSave; //a ui element that appears upon a save

    // Start is called before the first frame update
    void Start()
    {
        // Optional in Start, but Save uses confirmSave without a check.
        if(confirmSave != null)
        {
            confirmSave.SetActive(false);
        }
        // Loads unconditionally, so save.text must exist before this scene opens or Start throws.
        LoadDesign();
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void Save()
    {
        // This order must match the parse order in LoadDesign and LoadCustomizations.
        string[] data = new string[]
        {
            baseColor + "",
            accentColor + "",
            hat + "",
            shape + ""
        };

        // Choices 2, 0, 1, 3 produce "2#!#0#!#1#!#3".
        string fullData = string.Join(DATA_DELIMITER, data);
        // Replaces any previous save. This is the same path both loaders read.
        File.WriteAllText(Application.dataPath + "/save.text", fullData);
        Debug.Log("Your customizations have been saved.");
        confirmSave.SetActive(true);
    }

    public void LoadDesign()
    {
        string[] loadedData = File.ReadAllText(Application.dataPath + "/save.text").Split(new[] { DATA_DELIMITER }, System.StringSplitOptions.None);
        baseColor = int.Parse(loadedData[0]);
        accentColor = int.Parse(loadedData[1]);
        hat = int.Parse(loadedData[2]);
        shape = int.Parse(loadedData[3]);
        Debug.Log("Loaded.  The saved settings are base color " + baseColor + ", accent color " + accentColor + ", hat " + hat + ", and shape " + shape + ".");   //DEBUG
        // Each index must be within its array.
        myBase.color = colorList[baseColor];
        myAccent.color = colorList[accentColor];
        myHat.sprite = hatList[hat];
        myShape.sprite = shapeList[shape];
    }
}
