/*
 * Draws the main menu with Unity's immediate-mode GUI, scaled from a 2208 by 1242 layout to the
 * current screen, and keeps the music and sound choices in PlayerPrefs. Start reads both saved
 * strings and applies the music choice through the global listener volume. OnGUI runs on every GUI
 * event and, depending on settingClick, shows either the three main buttons or the settings popup.
 * The popup calls MusicDialog and SoundDialog, and each of these flips its flag and saves it
 * straight away.
 */
using UnityEngine;
using System.Collections;
using AppAdvisory.Ads;

public class MainMenu : MonoBehaviour 
{
    public GUISkin guiSkin;
    public Texture menuTex;
    public Texture popup;

    private bool isQuit, soundPopup, musicPopup, settingClick;
    private bool isMusic = true;
    private bool isSound = true;

    /// <summary>
    /// native_width and native_height are the design resolution that every Rect below is written
    /// in; SW and SH keep the screen size read in Start.
    /// </summary>
    float native_width;
    float native_height;
    float SW;
    float SH;


    void Start()
    {
        SW = Screen.width;
        SH = Screen.height;
        native_width = 2208;
        native_height = 1242;

        // Only the exact string "OFF" turns music off; any other stored value, or no stored value,
        // turns it on.
        string _musicStatus = PlayerPrefs.GetString("MusicStatus");

        if (_musicStatus == "OFF")
        {
            isMusic = false;
            // AudioListener.volume silences every audio source in the scene, not only music.
            AudioListener.volume = 0;
        }
        else
        {
            isMusic = true;
            AudioListener.volume = 1;
        }

        string _soundStatus = PlayerPrefs.GetString("SoundStatus");

        if (_soundStatus == "OFF")
        {
            isSound = false;

        }
        else
        {
            isSound = true;
        }
        Singleton<AdsManager>.instance.ShowInterstitialStartup();
    }

    void OnGUI()
    {
        GUI.skin = guiSkin;

        // Example: on a 1104 by 621 screen both scales are 0.5, so the button at x 400 is drawn at
        // 200 pixels.
        float scaleX = Screen.width / native_width;
        float scaleY = Screen.height / native_height;


        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(scaleX, scaleY, 1));

        GUI.DrawTexture(new Rect(0, 0, native_width, native_height),menuTex);

        // Font size comes from the design width, 2208 / 35 = 63 in integer division, so text
        // scales through the GUI matrix like everything else.
        guiSkin.customStyles[2].fontSize = ((int)native_width / 35);
       
        if (!isQuit)
        {
            if (!settingClick)
            {
                // Buttons have empty text; the Label drawn after each one, 50 units further right,
                // shows the caption on top of it.
                if (GUI.Button(new Rect(400f, 500, 400, 80), string.Empty))
                {
                    StartCoroutine(Load());
                    // Loads the scene at build index 2.
                    Application.LoadLevel(2);
                }
                GUI.Label(new Rect(450, 500, 300, 300), "Play Game", guiSkin.customStyles[2]);

                if (GUI.Button(new Rect(400f, 620, 400, 80), string.Empty))
                {
                    settingClick = true;
                }
                GUI.Label(new Rect(450, 620, 300, 300), "Setting", guiSkin.customStyles[2]);

                if (GUI.Button(new Rect(400f, 740, 400, 80), string.Empty))
                {
                    Application.OpenURL("https://play.google.com/store/apps/developer?id=DalvaRia");
                }
                GUI.Label(new Rect(450, 740, 300, 300), "More Apps", guiSkin.customStyles[2]);


            }


            if (settingClick)
            {

                GUI.DrawTexture(new Rect(760, 270, 680, 680), popup);
                GUI.Label(new Rect(880, 370, 300, 300), "Game Setting", guiSkin.customStyles[2]);


                // Closing only clears settingClick, because each toggle has already saved its
                // value.
                if (GUI.Button(new Rect(940, 730, 280, 120), string.Empty,guiSkin.customStyles[5]))
                {
                    settingClick = false;
                }

                MusicDialog();
                SoundDialog();


            }

        }
    }

    void SoundDialog()
    {
        if (isSound)
        {

            // Style 3 is drawn while the option is on and style 4 while it is off. A click stores
            // the opposite value and calls PlayerPrefs.Save so it is kept even if the app is
            // killed.
            if (GUI.Button(new Rect(1200, 480, 160, 80), string.Empty, guiSkin.customStyles[3]))
            {

                isSound = false;

                PlayerPrefs.SetString("SoundStatus", "OFF");
                PlayerPrefs.Save();
            }
            GUI.Label(new Rect(880, 490, 300, 100), "Sound", guiSkin.customStyles[2]);
        }
        else
        {
            if (GUI.Button(new Rect(1200, 480, 160, 80), string.Empty, guiSkin.customStyles[4]))
            {
                isSound = true;
                PlayerPrefs.SetString("SoundStatus", "ON");
                PlayerPrefs.Save();

            }
            GUI.Label(new Rect(880, 490, 300, 100), "Sound", guiSkin.customStyles[2]);
        }
    }

    /// <summary>
    /// Works like SoundDialog, but the music toggle also changes AudioListener.volume at once, the
    /// same value Start applies on the next launch.
    /// </summary>
    void MusicDialog()
    {
        if (isMusic)
        {

            if (GUI.Button(new Rect(1200, 600, 160, 80),string.Empty, guiSkin.customStyles[3]))
            {
                isMusic = false;
                AudioListener.volume = 0;

                PlayerPrefs.SetString("MusicStatus", "OFF");
                PlayerPrefs.Save();
            }
            GUI.Label(new Rect(880, 610, 300, 100), "Music", guiSkin.customStyles[2]);
        }
        else
        {
            if (GUI.Button(new Rect(1200,600,160,80), string.Empty,guiSkin.customStyles[4]))
            {
                isMusic = true;
                AudioListener.volume = 1;

                PlayerPrefs.SetString("MusicStatus", "ON");
                PlayerPrefs.Save();

            }
            GUI.Label(new Rect(880, 610, 300, 100),"Music", guiSkin.customStyles[2]);
        }
    }
    
    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0f);
    }   

 }
