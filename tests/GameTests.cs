using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The stand-in's state is static, as Unity's is: these tests run one at a time, in one class.
public class GameTests
{
    static Player player => Object.FindObjectOfType<Player>();
    static PauseScript pause => Object.FindObjectOfType<PauseScript>();

    static void Wait(int frames) => Game.Run("wait " + frames);

    static bool On(string canvas) => GameObject.Find(canvas).GetComponent<Canvas>().enabled;

    static float Bar<T>() where T : Mob => Object.FindObjectOfType<T>().GetComponent<MobHpBarScript>().bar.fillAmount;

    // The Game scene, just after the player's first look ahead (each 20th frame), which sees Bear 0. The agents stand still
    // until a script sets their speed, so that no random walk moves a bear out of the player's sight.
    static void StartGame()
    {
        // The axes are static and keep the previous test's values, so they are zeroed before the
        // load.
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Game.Load("Game");
        foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.speed = 0;
        Wait(20);
    }

    static T Ahead<T>(float distance) where T : Component
    {
        var thing = Object.FindObjectOfType<T>();
        // With the player at its start (640, 0, 640) facing +z, a distance of 2 puts the thing at
        // (640, 0, 642).
        thing.transform.position = player.transform.position + player.transform.forward * distance;
        return thing;
    }

    [Fact]
    public void MainMenuPlaysAndOpensUrl()
    {
        Game.Load("MainMenu");
        var menu = Object.FindObjectOfType<MainMenuScript>();
        Assert.False(menu.loading.enabled);
        // The load that play asks for finishes only at the end of the next frame, hence the
        // Wait(1).
        Game.Run("press play");
        Assert.True(menu.loading.enabled);
        Wait(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.NotNull(player);

        var output = new StringWriter();
        // Console output is captured from here to read what OpenURL prints.
        System.Console.SetOut(output);
        Game.Load("MainMenu");
        Game.Run("press OpenUrl https://example.org/game");
        Assert.Contains("OpenURL https://example.org/game", output.ToString());
    }

    [Fact]
    public void AdsInitAndGameOverAd()
    {
        // The flag is static, so it is cleared to prove the Game scene's AdsInit sets it again,
        // which happens in the frame after Load's two.
        Advertisement.isInitialized = false;
        Game.Load("Game");
        Assert.False(Advertisement.isInitialized);
        Wait(1);
        Assert.True(Advertisement.isInitialized);
        pause.GameOver();
        // shown keeps every placement ever shown across tests, so only the last is checked.
        Assert.Equal("video", Advertisement.shown.Last());
    }

    [Fact]
    public void RewardHealsThePlayer()
    {
        StartGame();
        // Two hits take hp from 10 to 8; the reward restores 10, fills the bar, hides the button
        // with its image and shows the rewarded video.
        player.Receivedamage();
        player.Receivedamage();
        Game.Run("press Reward");
        Assert.Equal(10, player.hp);
        Assert.Equal(1, player.hpbar.bar.fillAmount);
        Assert.False(pause.reward.enabled || pause.reward.image.enabled);
        Assert.Equal("rewardedVideo", Advertisement.shown.Last());
    }

    [Fact]
    public void AxesWalkAndTurn()
    {
        StartGame();
        Game.Run("axis Vertical 1");
        // 60 frames are one second of game time, in which walking forward moves the player 5 along
        // +z.
        Wait(60);
        Assert.Equal(645, player.transform.position.z, 0.01);
        Game.Run("axis Vertical 0");
        Game.Run("axis Horizontal 1");
        Wait(60);
        // A second of Horizontal 1 turns the player 50 degrees from +z toward +x without moving
        // it.
        Assert.Equal(System.MathF.Sin(50 * System.MathF.PI / 180), player.transform.forward.x, 0.01);
        Assert.Equal(645, player.transform.position.z, 0.01);
    }

    [Fact]
    public void HitHurtsTheMobAheadOncePerCooldown()
    {
        StartGame();
        Ahead<Mob1>(2);
        Game.Run("hit");
        Wait(3);
        // One hit takes a fifth of the bar; the second press, 3 frames later, falls in the
        // cooldown and changes nothing.
        Assert.Equal(0.8f, Bar<Mob1>());
        Game.Run("hit");
        Wait(3);
        Assert.Equal(0.8f, Bar<Mob1>());
        // Each press a frame later in the 6-frame round of 5 fixed steps: the one in a frame without a step attacks too.
        for (int i = 0; i < 6; i++)
        {
            // 28 + 3 = 31 frames per round, one more than five 6-frame rounds, which is what
            // shifts each press by one frame.
            Wait(28);
            Game.Run("hit");
            Wait(3);
            Assert.True(player.GetComponent<Animator>().GetBool("Attack"));
        }
        Assert.Equal(0, Bar<Mob1>());
    }

    [Fact]
    public void HurtPlayerLosesAndDies()
    {
        StartGame();
        player.Receivedamage();
        // Each hit takes a tenth of the bar, so one gives 0.9; the reward button appears from the
        // second.
        Assert.Equal(0.9f, player.hpbar.bar.fillAmount);
        Assert.False(pause.reward.enabled);
        player.Receivedamage();
        Assert.True(pause.reward.enabled && pause.reward.image.enabled);
        for (int i = 0; i < 8; i++) player.Receivedamage();
        Assert.Equal(0, player.hp);
        // The Lose canvas comes between 110 and 125 frames after hp reaches 0, and it stops time.
        Wait(110);
        Assert.False(On("Lose"));
        Wait(15);
        Assert.True(On("Lose"));
        Assert.False(On("GameCanvas"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RecruitABearAhead()
    {
        StartGame();
        // Bear 0 is in sight after StartGame, so the prompt is up; hiding it lasts only until the
        // next look 20 frames on.
        Assert.True(On("AddCanvas"));
        Game.Run("press disableadd");
        Assert.False(On("AddCanvas"));
        Wait(20);
        Assert.True(On("AddCanvas"));
        // While paused, the 20 frames bring no look, so the prompt stays hidden until the game
        // resumes.
        Game.Run("press Pause");
        Assert.False(On("AddCanvas"));
        Wait(20);
        Assert.False(On("AddCanvas"));
        Game.Run("press Pause");
        Wait(20);
        Assert.True(On("AddCanvas"));
        Game.Run("press buttonclan");
        Assert.False(On("AddCanvas"));
        // Recruiting hides the prompt, counts Bear 0 as 1 of 8 and marks it.
        Assert.Equal("Clan 1/8", pause.ClanText.text);
        Assert.True(GameObject.Find("Bear 0").GetComponent<Bear>().IsRecruit);
    }

    [Fact]
    public void RecruitFollowsAndBitesTheTarget()
    {
        StartGame();
        Game.Run("press buttonclan");
        var bear = GameObject.Find("Bear 0").transform;
        Wait(60);
        // After a second the recruit keeps about 7 from the player.
        Assert.InRange(Vector3.Distance(bear.position, player.transform.position), 6.9f, 7.1f);
        // A mob put 9.5 ahead is hurt within the next second.
        Ahead<Mob1>(9.5f);
        Wait(60);
        Assert.True(Bar<Mob1>() < 1);
    }

    [Fact]
    public void Mob1ChasesBitesGivesUpAndDies()
    {
        StartGame();
        var mob = Ahead<Mob1>(9);
        Wait(1);
        // Within one frame the mob 9 ahead joins the player's targets and chases.
        Assert.Contains(mob.transform, player.targets);
        Assert.True(mob.GetComponent<Animator>().GetBool("Chase"));
        Wait(150);
        // One bite lands by frame 151 and another within the next 60.
        Assert.Equal(9, player.hp);
        Wait(60);
        Assert.Equal(8, player.hp);
        // At 21 away the mob drops out of the targets; back at 9, five hits kill it and remove it
        // again.
        Ahead<Mob1>(21);
        Wait(1);
        Assert.Empty(player.targets);
        Ahead<Mob1>(9);
        Wait(1);
        for (int i = 0; i < 5; i++) mob.ReceiveDamage();
        Assert.Empty(player.targets);
        Assert.True(mob.GetComponent<Animator>().GetBool("Death"));
        // The dead mob is destroyed between 591 and 611 frames after its death.
        Wait(590);
        Assert.NotNull(Object.FindObjectOfType<Mob1>());
        Wait(20);
        Assert.Null(Object.FindObjectOfType<Mob1>());
    }

    [Fact]
    public void Mob2ChasesIsHurtAndDies()
    {
        StartGame();
        var mob = Ahead<Mob2>(9);
        var animator = mob.GetComponent<Animator>();
        Wait(1);
        Assert.True(animator.GetBool("Chase"));
        Wait(30);
        // After half a second Mob2 stops about 7.5 from the player.
        Assert.InRange(Vector3.Distance(mob.transform.position, player.transform.position), 7.4f, 7.6f);
        // At 16 away it gives up the chase.
        Ahead<Mob2>(16);
        Wait(1);
        Assert.False(animator.GetBool("Chase"));
        Ahead<Mob2>(2);
        Game.Run("hit");
        Wait(3);
        Assert.Equal(0.8f, Bar<Mob2>());
        // With the player's hit, five hits in all kill it and turn its collider off.
        for (int i = 0; i < 4; i++) mob.ReceiveDamage();
        Assert.True(animator.GetBool("Death"));
        Assert.False(mob.GetComponent<BoxCollider>().enabled);
        Wait(610);
        Assert.Null(Object.FindObjectOfType<Mob2>());
    }

    [Fact]
    public void PauseAndResume()
    {
        StartGame();
        Game.Run("press Pause");
        // Pausing stops time and swaps the pause menu in for the game canvas and stick; the second
        // press undoes both.
        Assert.Equal(0, Time.timeScale);
        Assert.True(On("PauseMenu") && !On("GameCanvas") && !On("Stick"));
        Game.Run("press Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.True(!On("PauseMenu") && On("GameCanvas") && On("Stick"));
    }

    [Fact]
    public void RestartAndMainMenuLoadTheirScenes()
    {
        StartGame();
        var before = player;
        // Restart reloads the Game scene, so after the frame that finishes the load a new Player
        // object exists.
        Game.Run("press Restart");
        Wait(1);
        Assert.NotSame(before, player);
        // MainMenu leaves no Player behind.
        Game.Run("press MainMenu");
        Wait(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Null(player);
        Assert.NotNull(Object.FindObjectOfType<MainMenuScript>());
    }

    [Fact]
    public void MapShowsPlayerAndUnrecruitedBears()
    {
        StartGame();
        Game.Run("press buttonclan");
        Game.Run("press MapOpen");
        Assert.True(pause.mapclose.enabled && pause.mapclose.image.enabled);
        // World x and z map to half their value minus 320: the start (640, 640) gives (0, 0), and
        // (100, 200) gives (-270, -220).
        Assert.Equal(new Vector3(0, 0, 0), pause.playerpoint.rectTransform.localPosition);
        // The recruited Bear 0 is hidden from the map.
        Assert.False(pause.bear[0].enabled);
        var bear = Object.FindObjectsOfType<Bear>()[7].transform.position;
        Assert.Equal(new Vector3(bear.x / 2 - 320, bear.z / 2 - 320, 0), pause.bear[7].rectTransform.localPosition);
        player.transform.position = new Vector3(100, 0, 200);
        // The map picks up the player's new place within 15 frames.
        Wait(15);
        Assert.Equal(new Vector3(-270, -220, 0), pause.playerpoint.rectTransform.localPosition);
        Game.Run("press MapOpen");
        // A second MapOpen closes the map and its close button.
        Assert.False(On("MapCanvas") || pause.mapclose.enabled);
    }

    [Fact]
    public void MobHpBarFadesAndFacesTheCamera()
    {
        StartGame();
        var mob = Object.FindObjectOfType<Mob1>();
        // The mob's HP bar starts with alpha 0; a hit shows the fill at alpha 255 within 12
        // frames, and it fades back to 0 within 600.
        Assert.Equal(0, mob.image.color.a);
        mob.ReceiveDamage();
        Wait(12);
        Assert.Equal(255, mob.image2.color.a);
        Wait(600);
        Assert.Equal(0, mob.image2.color.a);
        var canvas = Object.FindObjectOfType<MobCanvas>().transform;
        var toCamera = (Camera.main.transform.position - canvas.position).normalized;
        // The HP canvas faces the main camera, its forward pointing from it to the camera.
        Assert.True(Vector3.Distance(canvas.forward, toCamera) < 0.001f);
    }
}
