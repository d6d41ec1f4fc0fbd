/*
 * Sets a mob's health image fill to the fraction hp over maxhp.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobHpBarScript : MonoBehaviour
{
    public Image bar;

    public void HpRefresh(int hp, int maxhp)
    {
        bar.fillAmount = (float)hp / maxhp;
    }
}
