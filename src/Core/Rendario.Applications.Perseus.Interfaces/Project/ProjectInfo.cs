using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.Project
{
    /// <summary>
    /// A project in the history of recent projects.
    /// </summary>
    [DataContract]
    public class ProjectInfo
    {
    }
}
