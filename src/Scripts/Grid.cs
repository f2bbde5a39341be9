/*
 * Maps world positions onto a width-by-height array of integer cell values, with one sprite square
 * per cell placed at the cell's centre. SetValue converts a world point to cell indices by
 * flooring the offset from the origin divided by cellSize, then stores the value and swaps the
 * square's sprite. Points outside the grid are ignored, while GetValue reads the array directly
 * with no bounds check. The constructor also draws the cell outlines with debug lines lasting 100
 * seconds.
 */
using UnityEngine;

public class Grid
{
    private int width;
    private int height;
    private float cellSize;
    private Vector3 originPosition;
    private int[,] gridArray;
    private TextMesh[,] debugTextArray;
    private SpriteRenderer[,] spriteArray;
    /// <summary>
    /// Loaded from a Resources asset named "blue" each time a Grid is constructed.
    /// </summary>
    Sprite blueTile = Resources.Load("blue", typeof(Sprite)) as Sprite;

    public Grid(int width, int height, float cellSize, Vector3 originPosition)
    {
        this.width = width;
        this.height = height;
        this.cellSize = cellSize;
        this.originPosition = originPosition;


        gridArray = new int[width, height];
        debugTextArray = new TextMesh[width, height];
        spriteArray = new SpriteRenderer[width, height];

        //Drawing the Grid
        for (int x = 0; x < gridArray.GetLength(0); x++)
        {
            for (int y = 0; y < gridArray.GetLength(1); y++)
            {
                // Half a cell is added so each square sits at its cell's centre. Its sprite starts
                // empty, so nothing shows until SetValue assigns one.
                spriteArray[x, y] = CreateWorldSquare(null, GetWorldPosition(x, y) + new Vector3(cellSize, cellSize) * .5f);

                //DEBUG
                Debug.DrawLine(GetWorldPosition(x, y), GetWorldPosition(x, y + 1), Color.white, 100f);
                Debug.DrawLine(GetWorldPosition(x, y), GetWorldPosition(x + 1, y), Color.white, 100f);
            }
        }
        //DEBUG
        Debug.DrawLine(GetWorldPosition(0, height), GetWorldPosition(width, height), Color.white, 100f);
        // The loop draws only each cell's left and bottom edges, so these two lines close the top
        // and right borders.
        Debug.DrawLine(GetWorldPosition(width, 0), GetWorldPosition(width, height), Color.white, 100f);


    }

    public int GetValue(int x, int y)
    {
        return gridArray[x, y];
    }

    //take in parameter current position.
    public void SetValue(int x, int y, int value, Sprite controlSprite)
    {
        if (x >= 0 && y >= 0 && x < width && y < height)
        {
            gridArray[x, y] = value;
            spriteArray[x, y].sprite = controlSprite;
        }
    }
    public void SetValue(Vector3 worldPos, int value, Sprite controlSprite)
    {
        int x, y;
        // With origin (0,0,0) and cellSize 1, point (2.5, -0.2) gives cell (2, -1), which the
        // bounds check then drops.
        GetXY(worldPos, out x, out y);
        SetValue(x, y, value, controlSprite);
    }

    private void GetXY(Vector3 worldPos, out int x, out int y)
    {
        //round down to nearest int
        x = Mathf.FloorToInt((worldPos - originPosition).x / cellSize);
        y = Mathf.FloorToInt((worldPos - originPosition).y / cellSize);
    }

    private Vector3 GetWorldPosition(int x, int y)
    {
        // Returns the lower-left corner of cell (x, y).
        return new Vector3(x, y) * cellSize + originPosition;
    }

    private TextMesh CreateWorldText(Transform parent, string text, Vector3 localPosition, int fontSize, Color color, TextAnchor textAnchor, TextAlignment textAlignment)
    {
        GameObject gameObject = new GameObject("World_Text", typeof(TextMesh));
        Transform transform = gameObject.transform;
        transform.SetParent(parent, false);
        transform.localPosition = localPosition;
        transform.localScale = Vector3.one * .1f;
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        textMesh.anchor = textAnchor;
        textMesh.alignment = textAlignment;
        textMesh.text = text;
        textMesh.fontSize = fontSize;
        textMesh.color = color;
        gameObject.GetComponent<SpriteRenderer>().sprite = blueTile;

        return textMesh;
    }

    private SpriteRenderer CreateWorldSquare(Transform parent, Vector3 localPosition)
    {
        GameObject gameObject = new GameObject("Control_Square", typeof(SpriteRenderer));
        Transform transform = gameObject.transform;
        // A null parent leaves each square at the scene root, so localPosition is its world
        // position.
        transform.SetParent(parent, false);
        transform.localPosition = localPosition;
        return gameObject.GetComponent<SpriteRenderer>();
    }
}
