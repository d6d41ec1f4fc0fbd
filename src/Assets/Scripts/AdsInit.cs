/*
 * Waits one frame, then calls Advertisement.Initialize every half second until the SDK reports
 * that it is initialized.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class AdsInit : MonoBehaviour
{

    IEnumerator Start()
    {
        yield return null;
        while (!Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_GAME_ID");

            yield return new WaitForSeconds(0.5f);
        }
    }

}
