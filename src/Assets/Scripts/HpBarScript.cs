/*
 * Shows the player's health as an image's fill: hp divided by the player's MaxHp, found once at
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpBarScript : MonoBehaviour
{
    public Image bar;
    private Player player;

    void Start()
    {
        player = FindObjectOfType<Player>();
    }

    public void HpRefresh(int hp)
    {
        bar.fillAmount = (float)hp / player.MaxHp;
    }
}
