using System.Collections.ObjectModel;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// The history of recent projects.
    /// </summary>
    public interface IProjectHistory
    {
        ObservableCollection<ProjectInfo> Projects { get; }
    }
}
