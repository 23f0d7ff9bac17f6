using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.Project
{
    /// <summary>
    /// A transform that aligns the navigation image.
    /// </summary>
    [DataContract]
    public class TransformData
    {
    }
}
