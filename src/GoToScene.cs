/*
 * Loads the named scene when Go is called.
 */
using UnityEngine.SceneManagement;

namespace Orbital
{
    public class GoToScene : UnityEngine.MonoBehaviour
    {
        public void Go(string scene)
        {
            SceneManager.LoadScene(scene);
        }
    }
}
