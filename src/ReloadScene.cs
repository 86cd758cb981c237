/*
 * Restarts the current level by loading the active scene again by build index.
 */
using UnityEngine.SceneManagement;

namespace Orbital
{
    public class ReloadScene : UnityEngine.MonoBehaviour
    {
        public void Reload()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
