using UnityEngine;

public class MobCanvas : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Turns the health bar toward the main camera every frame. This needs a camera tagged
        // MainCamera.
        transform.LookAt(Camera.main.transform.position);
    }
}
