/*
 * Carries end-of-level stats from GameManager into the end scene; Awake marks it to survive the
 * load.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Orbital
{
    public class EndScreenData : MonoBehaviour
    {
        public float TimeTaken;
        public int SatellitesUsed;
        public int SatellitesTotal;
        public string NextScene;

        [UsedImplicitly]
        private void Awake()
        {
            DontDestroyOnLoad(this);
        }
    }
}
