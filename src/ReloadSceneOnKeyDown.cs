/*
 * Checks the configured key every frame and, on the frame it is pressed, reloads the active scene
 * by build index, replacing every loaded scene.
 */
using UnityEngine;

public class ReloadSceneOnKeyDown : MonoBehaviour
{
    [SerializeField]
    public KeyCode reloadKey = KeyCode.R;

    private void Update()
    {
        if (Input.GetKeyDown(this.reloadKey))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex, UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }
}
