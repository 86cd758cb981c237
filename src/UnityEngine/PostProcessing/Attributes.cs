/*
 * Declares property attributes in Unity's post-processing namespace; each only stores its
 * constructor arguments in fields for code that reads them.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
        /// <summary>
        /// Unlike name, dirty stays writable after construction and starts false.
        /// </summary>
        public bool dirty;

        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;
        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;
        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }

    /// <summary>
    /// Carries no data; its presence is the only marker.
    /// </summary>
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
        public TrackballGroupAttribute()
        {
        }
    }
}
