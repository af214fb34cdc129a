/*
 * Draws the in-game HUD, the pause menu and the game-over screen with immediate-mode GUI, choosing
 * between them on each OnGUI call by the value of Mode. It lays everything out in fixed 2208x1242
 * coordinates and scales them to the real screen. Game mode shows kill and score counts read from
 * the scene's GameManager; Escape or the corner button switches to pause. Pause freezes time and
 * offers resume, main menu and restart. Game over shows an interstitial ad once, then offers
 * restart or main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using AppAdvisory.Ads;

public class GameUI : MonoBehaviour
{

    public GUISkin skin;
    public Texture2D Logo;
    public int Mode;
    Texture scoreTexture;
    public GameObject control;
    bool deathAds;

    /// <summary>
    /// Reference resolution; every Rect below is in these units.
    /// </summary>
    private float native_Width = 2208f;
    private float native_Height = 1242f;

    private void Start()
    {
        ResourcesLoad();
    }

    public void OnGUI()
    {
        // Per-axis scale, e.g. a 1104x621 screen gives 0.5 each, so the button at x 2000 draws at
        // 1000; other aspect ratios stretch unevenly.
        float rx = Screen.width / native_Width;
        float ry = Screen.height / native_Height;
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

        // Both objects are looked up again on every OnGUI call.
        GameManager manager = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
        PlayerController player = (PlayerController)GameObject.FindObjectOfType(typeof(PlayerController));
        if (skin)
        {
            GUI.skin = skin;
        }
        // 2208 / 35 in integer division gives a font size of 63.
        skin.label.fontSize = (int)native_Width / 35;
        skin.customStyles[2].fontSize = (int)native_Width / 35;
        switch (Mode)
        {
            case 0:		//Game

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Mode = 2;
                    control.SetActive(false);
                }

                if (player)
                {
                    // Re-enabled on every game-mode call, undoing the false set by pause or game
                    // over.
                    player.Active = true;
                    GUI.skin.label.alignment = TextAnchor.UpperLeft;

                    GUI.DrawTexture(new Rect(850f, 50f, 500f, 150f), scoreTexture);
                    GUI.Label(new Rect(950f, 80f, 300f, 200f), "Killed   " + manager.Killed.ToString());

                    GUI.DrawTexture(new Rect(100f, 200f, 400f, 150f), scoreTexture);
                    GUI.Label(new Rect(150f, 230f, 340f, 150f), "Score  " + manager.Score.ToString());

                    // Button text is empty; the look comes from custom style 1.
                    if (GUI.Button(new Rect(2000f, 50f, 120, 120f), string.Empty, skin.customStyles[1]))
                    {
                        Mode = 2;
                        control.SetActive(false);
                        AdsManager.instance.ShowInterstitial ();
                    }
                }
                break;

            case 1:     //GameOver

                if (player)
                {
                    player.Active = false;
                }
                Screen.lockCursor = false;
                control.SetActive(false);

                GUI.Label(new Rect(970f, 400f, 400f, 400f), "Game Over", skin.customStyles[2]);

                // OnGUI runs several times per frame, so this flag limits the ad to one showing
                // per scene load.
                if (deathAds == false)
                {
                    AdsManager.instance.ShowInterstitial();
                    deathAds = true;
                }

                // Buttons have empty text; the labels drawn after them supply the captions.
                if (GUI.Button(new Rect(650f, 500f, 400f, 80f), string.Empty))
                {
                    Application.LoadLevel(Application.loadedLevelName);
                }
                GUI.Label(new Rect(730f, 500f, 300f, 300f), "Restart", skin.customStyles[2]);

                if (GUI.Button(new Rect(1230f, 500f, 400f, 80f), string.Empty))
                {
                    Application.LoadLevel("MainMenuScene");
                }
                GUI.Label(new Rect(1280f, 500f, 300f, 300f), "Main Menu", skin.customStyles[2]);

                break;

            case 2:     //Pause

				if (player)
				{
					player.Active = false;
				}
				Screen.lockCursor = false;
				// Each way out of pause sets timeScale back to 1 first, since the value stays in
				// effect across scene loads.
				Time.timeScale = 0;

                GUI.Label(new Rect(970f, 400f, 400f, 400f), "Game Pause", skin.customStyles[2]);
                if (GUI.Button(new Rect(650f, 500f, 400f, 80f), string.Empty))
                {
					Mode = 0;
                    Time.timeScale = 1;
					control.SetActive(true);
                }
                GUI.Label(new Rect(730f, 500f, 300f, 300f), "Resume", skin.customStyles[2]);

                if (GUI.Button(new Rect(1230f, 500f, 400f, 80f), string.Empty))
                {
                    Time.timeScale = 1;
                    Application.LoadLevel("MainMenuScene");
                }
                GUI.Label(new Rect(1280f, 500f, 300f, 300f), "Main Menu", skin.customStyles[2]);


                if (GUI.Button(new Rect(930f, 620f, 400f, 80f), string.Empty))
                {
                    Time.timeScale = 1;
                    Mode = 0;
                    Application.LoadLevel(Application.loadedLevelName);
                }
                GUI.Label(new Rect(980f, 620f, 300f, 300f), "Restart", skin.customStyles[2]);

                break;
        }
    }

    void ResourcesLoad()
    {
        // The cast yields null if the asset is missing or not a Texture.
        scoreTexture = Resources.Load("score_board") as Texture;
    }
}
