/*
 * Polls the active InControl device every frame and, while Action1 is pressed, loads the sibling
 * ChangeScene's scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using InControl.NativeDeviceProfiles;
using InControl;

public class StartGame : MonoBehaviour
{    
    void Update()
    {
        if (InputManager.ActiveDevice.GetControl(InControl.InputControlType.Action1))
        {
            GetComponent<ChangeScene>().LoadScene();
        }
    }
}
