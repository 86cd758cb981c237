/*
 * Shows or hides Target when Do is called, using To as the new active state.
 */
using UnityEngine;

namespace Orbital
{
    public class SetActive : MonoBehaviour
    {
        public GameObject Target;
        public bool To;

        public void Do()
        {
            Target.SetActive(To);
        }
    }
}
