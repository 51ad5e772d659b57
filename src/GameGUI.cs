/*
 * Draws the in-game HUD with immediate-mode GUI: a row of color buttons along the bottom and the
 * score at the top left. Pressing button i raises Square.speedScale and asks Generator to clear
 * color i. Awake sizes the buttons from the screen and publishes the static buttonOffset, which
 * Generator.Start reads; every Awake in the scene runs before any Start, so the value is ready by
 * then. When Square.gameOver fires, GameOver sets a flag and OnGUI draws the lost screen instead.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour
{
   /// <summary>
   /// Pixel height of the bottom button strip: one button plus a gap above and below it.
   /// </summary>
   public static float buttonOffset;
   private float buttonWidth = 64f;
   private float buttonHeight = 64f;
   [HideInInspector]
   public float gap = 5f;

    private bool gameIsOver;

   Rect pos = new Rect(0f, 0f, 10f, 10f);

   /// <summary>
   /// Button i shows textures[i] and clears color index i.
   /// </summary>
   private Texture2D[] textures = new Texture2D[Generator.colorCount];
   


    void Awake()
    {
        // With a 1080x1920 screen: height 153.6, gap about 12.3, width (1080 - 6 * 12.3) / 5 ≈
        // 201.2, so five buttons and six gaps fill the width.
        buttonHeight = Screen.height / 12.5f;
        gap = buttonHeight / 12.5f;
        buttonWidth = (Screen.width - ((1 + Generator.colorCount) * gap)) / Generator.colorCount;

        buttonOffset =buttonHeight + 2 * gap;

        // Subscribes to a static delegate that outlives the scene; OnDestroy removes the handler.
        Square.gameOver += GameOver;
    }

    void OnDestroy()
    {
        Square.gameOver -= GameOver;
    }

   void Start() 
   {
       textures[0] = Resources.Load<Texture2D>("Textures/red");
       textures[1] = Resources.Load<Texture2D>("Textures/green");
       textures[2] = Resources.Load<Texture2D>("Textures/blue");
       textures[3] = Resources.Load<Texture2D>("Textures/yellow");
       textures[4] = Resources.Load<Texture2D>("Textures/pink");
   }
   
   void OnGUI()
   {
       if(gameIsOver)
       {
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.skin.label.fontSize = 24;
            GUI.skin.label.richText = true;

            pos.width = 0.8f * Screen.width;
            pos.height = 0.1f * Screen.height;

            // Rows are 10% of the screen high, and the first row is centered 1.5 rows above the
            // middle of the screen so the stack of four rows sits around the center.
            pos.x = Screen.width / 2f - pos.width / 2;
            pos.y = Screen.height / 2f - pos.height * 1.5f;
            GUI.Label(pos, "You lost!");

            GUI.skin.label.fontSize = 20;
            pos.y += pos.height;
            GUI.Label(pos, "Your score: " + Generator.score ); 

            pos.y += pos.height;
            // TriggerGameOver left speedScale at 0, so it is restored before the scene reloads.
            if(GUI.Button(pos, "Replay"))
            {
                // Square.Awake also resets this.
                Square.speedScale = 0.5f;
                Application.LoadLevel("GameScene");
            }

            pos.y += pos.height * 1.01f;
            if(GUI.Button(pos, "Main Menu"))
            {
                Application.LoadLevel("MainMenu");
            }
           
            // Skips the HUD so the color buttons can't be pressed after losing.
            return;
       }

       GUIContent gui = new GUIContent();

         pos.x = gap;
         // Bottom row, one gap above the screen edge.
         pos.y = Screen.height - gap - buttonHeight;
         pos.width = buttonWidth;
         pos.height = buttonHeight;
       
       
       for(int i = 0; i < Generator.colorCount; i++)
       {
           gui.image = textures[i];
           if(GUI.Button(pos, gui))
           {
               // Each press makes every square fall slightly faster and raises the score
               // multiplier used in Generator.
               Square.speedScale += 0.001f;
               Generator.ClearColor(i);

           }
           pos.x += buttonWidth + gap;
       }

       // score
       pos.x = gap;
       pos.y = gap;
       pos.height = buttonHeight;
       pos.width = Screen.width / 2f;

       GUI.skin.label.alignment = TextAnchor.MiddleLeft;
       GUI.skin.label.fontSize = 22;
       GUI.skin.label.richText = true;

       GUI.Label(pos, "Score: " + Generator.score);
   }

   void GameOver()
   {
       gameIsOver = true;
   }
}
