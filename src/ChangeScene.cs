/*
 * Loads the scene whose name is set in the scene field when LoadScene is invoked.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ChangeScene : MonoBehaviour
{
    public string scene;

    public void LoadScene()
    {
        SceneManager.LoadScene(this.scene);
    }
}
