/*
 * Restart quits the application rather than reloading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGame : MonoBehaviour
{
    public void Restart()
    {
       Application.Quit();
    }
}
