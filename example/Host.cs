using UnityEngine;
using UnityEngine.UI;

namespace Orbital.Example
{
    /// <summary>
    /// The host's simulated player: frames, button clicks and mouse clicks at a point in the world.
    /// </summary>
    public static class Host
    {
        public static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
                Player.Frame();
        }

        public static void Click(Component button)
        {
            button.GetComponent<Button>().onClick.Invoke();
        }

        public static void ClickAt(Vector3 world, int mouseButton = 0)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(world);
            Input.Press(mouseButton);
            Player.Frame();
        }

        public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    }
}
