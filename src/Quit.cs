/*
 * Exits the running player when DoQuit is called; Application.Quit does nothing in the editor.
 */
namespace Orbital
{
    public class Quit : UnityEngine.MonoBehaviour
    {
        public void DoQuit()
        {
            UnityEngine.Application.Quit();
        }
    }
}
