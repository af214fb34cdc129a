/*
 * Shows a full-screen splash texture and asks the ad manager for a banner, then after three
 * seconds starts the activity indicator and loads the main menu scene.
 */
using UnityEngine;
using System.Collections;
using AppAdvisory.Ads;

public class GameSplash : MonoBehaviour
{
    public Texture splash;

    void Start()
    {
       
        Singleton<AdsManager>.instance.ShowBanner();
        // Invoke finds the method by its name string, so this must match LoadMenuScene.
        Invoke("LoadMenuScene", 3);
    }

    void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), splash, ScaleMode.StretchToFill);

    }

    void LoadMenuScene()
    {
        StartCoroutine(Load());
        Application.LoadLevel("MainMenuScene");
    }

    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0f);
    }

}
