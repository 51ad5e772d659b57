/*
 * Builds the playfield and keeps the color bookkeeping. Start fits the orthographic camera to a
 * field columnCount + 1 units wide and fills each column with randomly colored squares stacked
 * upward from just above the screen. Only the bottom square of each column, columns[i][0], is
 * listed in colorSquares under its color and drawn opaque; the rest are translucent. ClearColor,
 * reached from GUI buttons through the static instance, recycles that color's on-screen bottom
 * squares to the top of their columns, scores them and promotes each column's new bottom square.
 */
using UnityEngine;
using System.Collections.Generic;

public class Generator : MonoBehaviour 
{
    private int columnCount;
    private int columnSize;
    public Sprite[] sprites;
    private Color normalColor = new Color(1, 1, 1, 1);
    private Color transparentColor = new Color(1, 1, 1, 0.6f);

    public static int score;

    public Transform squarePrefab;

    /// <summary>
    /// colorSquares[c] holds the current bottom squares whose color is c.
    /// </summary>
    public List<List<Square>> colorSquares = new List<List<Square>>();
    public List<List<Square>> columns = new List<List<Square>>();

    public static int colorCount = 5;

    public static Generator instance;

    float ySize; // height of whole playground
    /// <summary>
    /// World-space y of the dead line that Square compares against; set by SetButtonOffset.
    /// </summary>
    public static float buttonOffset;

    LineRenderer deadline;

    void Awake()
    {
        instance = this;
        score = 0;
    }

    void Start()
    {
        columnCount = 8;

        int field = columnCount + 1; 
        // On a 1080x1920 screen: field 9, ySize 16, orthographic size 8, so the view is exactly 9
        // units wide and columnSize is 16.
        ySize = field * ((float)Screen.height / Screen.width);

        Camera.main.orthographicSize = ySize / 2;

        columnSize = (int)ySize;

        // Generate base
        {
        Vector3 p; 
        for (int i = 0; i < columnCount; i++) 
        { 
            List<Square> column = new List<Square>();

            // Columns sit at x = -3.5 to 3.5, one unit apart, leaving half a unit of margin at
            // each side.
            p.x = -field / 2f + 1 + i;
            p.z = 0;
            for (int k = 0; k < columnSize; k++)
            {
                // The first square's center is half a unit above the top edge, so each column
                // starts just off screen.
                p.y = (ySize/ 2 + 0.5f) + k;
                Transform square = Instantiate(squarePrefab, p, Quaternion.identity) as Transform;

                Square newSquare = square.GetComponent<Square>();
                newSquare.columnIndex = i; 

                InitSquare(newSquare);
                column.Add(newSquare);

                newSquare.spriteRenderer.material.color = transparentColor;
            }
            columns.Add(new List<Square>(column));
            column.Clear();
        }
        }

        // The per-color lists must exist before the bottom squares are sorted into them.
        for(int i = 0; i < colorCount; i++)
        {
            List<Square> list = new List<Square>();
            colorSquares.Add(list);
        }

        for (int i = 0; i < this.columns.Count; i++)
        {
            Square square = this.columns[i][0];
            this.colorSquares[square.colorIndex].Add(square);

            square.spriteRenderer.material.color = normalColor;

        }

        SetButtonOffset(GameGUI.buttonOffset);
    }

    // Set color index of a square
    int InitSquare(Square target)
    {
        // The integer overload excludes the upper bound, giving 0 to colorCount - 1, so sprites
        // needs at least colorCount entries.
        int colorIndex = Random.Range(0, colorCount);
        target.colorIndex = colorIndex;
        target.spriteRenderer.sprite = sprites[colorIndex];
        return colorIndex;
    }
    
    // Remove all squares of a color and generate new ones
    public static void ClearColor(int index)
    {
        instance.PClearColor(index);
    }

    void PClearColor(int colorIndex)
    {
        Vector2 v;
        v.x = 0;
        v.y = columnSize;

        List<int> columnIndex = new List<int>();
        int cleared = 0;

        foreach(Square square in this.colorSquares[colorIndex])
        {
            // Only squares that have come onto the screen are recycled; a bottom square still
            // above the top edge stays in place.
            if (square.transform.position.y < ySize / 2 + 0.5f)
            {
                // Squares are one unit apart and fall together, so lifting by columnSize places it
                // directly above the column's current top.
                square.transform.Translate(v);
                this.InitSquare(square);

                this.columns[square.columnIndex].Remove(square);
                // Moving it to the end of the list makes the next square up the new index 0.
                this.columns[square.columnIndex].Add(square);

                square.spriteRenderer.material.color = transparentColor;
                cleared++;
            }
            columnIndex.Add(square.columnIndex);
        }

        this.colorSquares[colorIndex].Clear();

        // Three squares cleared at speedScale 0.5 score 15; at 0.6 they score 18.
        score += (int)(cleared * Square.speedScale * 10); // Scoring

        // Bottom squares left in place are still at index 0, so this re-lists them along with the
        // newly promoted ones.
        foreach(int index in columnIndex)
        {
            int squareColorIndex = columns[index][0].colorIndex;
            this.colorSquares[squareColorIndex].Add(this.columns[index][0]);

            this.columns[index][0].spriteRenderer.material.color = normalColor;
        }
    }

    void SetButtonOffset(float value)
    {
        // World units per screen pixel; with ortho size 8 on a 1920-pixel screen, rate ≈ 0.0083.
        float rate = (2 * Camera.main.orthographicSize) / Screen.height;
        Debug.Log(rate);
        Color color = Color.red;
        buttonOffset = value;
        float offsetCoord = value * rate;
        Debug.Log(offsetCoord);
        // A 178-pixel strip becomes about 1.48 units above the bottom edge, -8 + 1.48 ≈ -6.52.
        buttonOffset = -ySize/2 + offsetCoord;

        // Show dead line
        deadline = gameObject.AddComponent<LineRenderer>();
        
        deadline.SetVertexCount(2);
        deadline.SetColors(color, color);
        float width = 2 * 2.5f * rate;
        deadline.SetWidth(width, width);
        deadline.SetPosition(0, new Vector3(-10, buttonOffset));
        deadline.SetPosition(1, new Vector3(10, buttonOffset));
    }
}
