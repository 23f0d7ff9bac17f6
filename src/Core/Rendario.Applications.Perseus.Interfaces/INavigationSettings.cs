using System.Collections.Generic;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the navigation image.
    /// </summary>
    public interface INavigationSettings
    {
        /// <summary>
        /// Gets or sets the transforms that align the navigation image.
        /// </summary>
        IList<TransformData> NavigationImageAlignment { get; set; }
    }
}
