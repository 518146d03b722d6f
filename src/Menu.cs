/*
 * Draws an immediate-mode menu that survives scene loads. The two play buttons load scene 1 or 2
 * and set levelChosen, after which only a Back button is drawn. Back reloads scene 0 and destroys
 * this object. The remaining buttons open external web pages.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    bool levelChosen = false;


	// Use this for initialization
	void Start () {
        // Kept across loads so the Back button stays available inside the game scenes.
        DontDestroyOnLoad(this);
	}
	
	void OnGUI() {
        if (!levelChosen)
        {
            if (GUI.Button(new Rect(10, 10, 160, 120), "Play the Grid Layout"))
            {
                levelChosen = true;
                Application.LoadLevel(1);
            }

            if (GUI.Button(new Rect(10, 140, 160, 120), "Play the Hex Layout"))
            {
                levelChosen = true;
                Application.LoadLevel(2);
            }

            if (GUI.Button(new Rect(180, 50, 600, 120), "Powered by the Ultimate Match-3 Starter Kit (http://starterkit-demo.example/)"))
            {
                Application.OpenURL("http://starterkit-demo.example/");
            }

            if (GUI.Button(new Rect(180, 180, 600, 80), "\"PlanetCute\" art by Sam Painter (artstudio.example)"))
            {
                Application.OpenURL("http://artstudio.example/2007/05/flexible-game-art.html");
            }

            GUI.Label(new Rect(190, 20, 600, 20), "Ultimate Match-3 Starter Kit Demo");
        }
        else
        {
            if (GUI.Button(new Rect(10, 10, 80, 80), "Back"))
            {
                Application.LoadLevel(0);
                // Destroyed on return, so the menu scene's own copy is the only one left.
                GameObject.Destroy(gameObject);
            }
        }
	}
}
