/*
 * Main menu buttons: play loads the "Game" scene and shows the loading text, and OpenUrl opens the
 * given URL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainMenuScript : MonoBehaviour
{
    public Text loading;
    private void Start()
    {
        loading.enabled = false;
    }
    public void play()
    {
        SceneManager.LoadScene("Game");
        loading.enabled = true;
    }
    public void OpenUrl(string URL)
    {
        Application.OpenURL(URL);
    }
}
