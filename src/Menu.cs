/*
 * Main-menu screen: draws a centered square Play button, half the screen width on each side, that
 * loads GameScene, and quits on Escape.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    Rect pos = new Rect(0, 0, 10f, 10f);
    void OnGUI()
    {
        GUI.skin.button.fontSize = 24;
        GUI.skin.button.richText = true;

        float width = Screen.width / 2f;

        pos.x = (Screen.width - width) / 2;
        pos.y = (Screen.height - width) / 2;
        pos.width = width;
        pos.height = width;

        if(GUI.Button(pos, "Play"))
        {
            Application.LoadLevel("GameScene");
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
