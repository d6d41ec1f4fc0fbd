/*
 * Manages the game UI canvases and Time.timeScale. Its jobs are the pause toggle, game over, scene
 * reloads, the bear recruit prompt, the rewarded-ad heal and the minimap. Start looks up the
 * canvases by GameObject name, so objects with those names must exist in the scene. Player drives
 * it at runtime. It calls addtoclan when facing an unrecruited bear, and Receivedamage turns on
 * the reward button. It also reads pause and toggles AddCanvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PauseScript : MonoBehaviour
{

    public bool pause;
    public Canvas GameCanvas;
    private Canvas PauseMenu, Stick, Lose, MapCanvas;
    public Canvas AddCanvas;
    public Button ClanButton, reward;
    public Text ClanText;
    private Bear BearRecruit;
    public Image[] bear = new Image[8];
    private Bear[] bears = new Bear[8];
    private int count;
    private Player player;
    private Ads ads;
    private int framecount;
    public Image playerpoint;
    public Button mapclose;

    void Start()
    {
        Application.targetFrameRate = 60;

        pause = false;
        PauseMenu = GameObject.Find("PauseMenu").GetComponent<Canvas>();
        GameCanvas = GameObject.Find("GameCanvas").GetComponent<Canvas>();
        Stick = GameObject.Find("Stick").GetComponent<Canvas>();
        Lose = GameObject.Find("Lose").GetComponent<Canvas>();
        AddCanvas = GameObject.Find("AddCanvas").GetComponent<Canvas>();
        MapCanvas = GameObject.Find("MapCanvas").GetComponent<Canvas>();
        ads = FindObjectOfType<Ads>();
        player = FindObjectOfType<Player>();

        PauseMenu.enabled = false;
        Lose.enabled = false;
        Stick.enabled = true;
        GameCanvas.enabled = true;
        AddCanvas.enabled = false;
        MapCanvas.enabled = false;

        reward.image.enabled = false;
        reward.enabled = false;

        count = 0;
        ClanText.text = "Clan " + count + "/8";
        // Replaces the array with every Bear in the scene. MapUpdate indexes 0 through 7, so bear
        // icon i tracks bears[i], and at least 8 bears must exist.
        bears = FindObjectsOfType<Bear>();

        mapclose.enabled = false;
        mapclose.image.enabled = false;
    }

    private void Update()
    {
        // While the map is open, it refreshes every 15 frames, about four times a second at the 60
        // fps target.
        if (MapCanvas.enabled)
        {
            framecount += 1;
            if (framecount == 15)
            {
                MapUpdate();
                framecount = 0;
            }
        }
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void Restart()
    {
        SceneManager.LoadScene("Game");
    }

    public void Pause()
    {
        // Pausing sets timeScale to 0, which freezes all the Time.deltaTime and physics-driven
        // logic. Pausing also shows an interstitial ad half the time.
        if (pause)
        {
            Time.timeScale = 1;
            PauseMenu.enabled = false;
            Stick.enabled = true;
            GameCanvas.enabled = true;
            pause = false;
        }
        else
        {
            Time.timeScale = 0;
            PauseMenu.enabled = true;
            GameCanvas.enabled = false;
            Stick.enabled = false;
            AddCanvas.enabled = false;
            pause = true;
            float r = Random.Range(0f, 1f);
            if (r > 0.5f)
            {
                ads.ShowAd();
            }

        }
    }

    public void GameOver()
    {
        // Time stays frozen through the scene reload; Player.Start sets it back to 1.
        Time.timeScale = 0f;
        PauseMenu.enabled = false;
        Stick.enabled = false;
        GameCanvas.enabled = false;
        Lose.enabled = true;
        AddCanvas.enabled = false;
        ads.ShowAd();
    }

    public void buttonclan()
    {
        // Recruits whichever bear the most recent addtoclan stored.
        count++;
        BearRecruit.IsRecruit = true;
        AddCanvas.enabled = false;
        ClanText.text = "Clan " + count + "/8";
    }

    public void addtoclan(Bear bear)
    {
        AddCanvas.enabled = true;
        BearRecruit = bear;
    }

    public void disableadd()
    {
        AddCanvas.enabled = false;

    }

    public void Reward()
    {
        // Healing to full happens before the ad call, and the reward button is hidden either way.
        player.hp = player.MaxHp;
        player.hpbar.HpRefresh(player.hp);

        reward.image.enabled = false;
        reward.enabled = false;

        ads.RewarderAd();

    }

    public void MapOpen()
    {
        if (MapCanvas.enabled)
        {
            MapCanvas.enabled = false;
            mapclose.enabled = false;
            mapclose.image.enabled = false;
        }
        else
        {
            MapCanvas.enabled = true;
            mapclose.enabled = true;
            mapclose.image.enabled = true;
            MapUpdate();
        }
    }

    void MapUpdate()
    {
        float x, y;
        // Maps world x and z to map coordinates by halving them and shifting by 320. For example,
        // world (640, 100) maps to (0, -270).
        x = player.transform.position.x / 2f - 320;
        y = player.transform.position.z / 2f - 320;
        playerpoint.rectTransform.localPosition = new Vector3(x, y, 0f);
        for (int i = 0; i < 8; i++)
        {
            if (!bears[i].IsRecruit)
            {
                x = bears[i].transform.position.x / 2f - 320;
                y = bears[i].transform.position.z / 2f - 320;
                bear[i].rectTransform.localPosition = new Vector3(x, y, 0f);
            }
            else
            {
                // Recruited bears' icons are hidden. Nothing here turns them back on.
                bear[i].enabled = false;
            }
        }
    }


}
