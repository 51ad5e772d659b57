/*
 * Moves each square down at a speed given in screen pixels per second, scaled by the shared
 * speedScale. Once a square's lower edge passes Generator.buttonOffset, or Escape is pressed, the
 * static gameOver event fires. TriggerGameOver zeroes speedScale, which halts every square.
 */
using UnityEngine;

public class Square : MonoBehaviour
{
    public delegate void GameOver();
    public static GameOver gameOver;

    float speed;
    public float pixelSpeed = 50;

    [HideInInspector]
    public int columnIndex;
    [HideInInspector]
    public int colorIndex = -1;

    [HideInInspector]
    public SpriteRenderer spriteRenderer;

    [HideInInspector]
    public static float speedScale = 0.5f;

    void Awake()  
    {
        speedScale = 0.5f;
        Camera cam = Camera.main;
        // 50 pixels on a 1920-pixel screen with ortho size 8 is about 0.42 units per second before
        // scaling.
        speed = pixelSpeed / Screen.height * 2 * cam.orthographicSize;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update ()
    {
        Vector2 v;
        v.x = 0;
        v.y = -speed * speedScale * Time.deltaTime;
        this.transform.Translate(v);

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            TriggerGameOver();
        }

        // Game over
        Vector3 pos = transform.position;
        // Compares the square's lower edge with the dead line; the speedScale check stops it from
        // firing again after the game has ended.
        if(pos.y < Generator.buttonOffset + transform.localScale.y / 2 && speedScale > 0 )
        {
            TriggerGameOver();
        }
    }  

    public static void TriggerGameOver()
    {
        speedScale = 0;
        if(gameOver != null)
        {
            gameOver();
        }
    }
}
