/*
 * Hides this Text wait_time seconds after ManualStart is called, rather than counting from load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl.NativeDeviceProfiles;
using InControl;

public class GameInstruction : MonoBehaviour
{
    Text text;
    public float wait_time = 3f;

    /// <summary>
    /// Must run before the coroutine, since it caches the Text that DisableText later turns off.
    /// </summary>
    public void ManualStart()
    {
        this.text = GetComponent<Text>();

        StartCoroutine(DisableText());
    }

    IEnumerator DisableText()
    {
        yield return new WaitForSeconds(this.wait_time);

        this.text.enabled = false;
    }
}
