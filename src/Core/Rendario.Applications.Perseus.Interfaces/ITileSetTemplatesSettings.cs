/*
 * Declares the template settings: an observable history of template Guids, and the imported
 * template Guids grouped by Version in an observable dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Rendario.Applications.Perseus.Project;

namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the tile set templates.
    /// </summary>
    public interface ITileSetTemplatesSettings
    {
        ObservableCollection<Guid> TemplatesHistory { get; }

        ObservableDictionary<Version, List<Guid>> ImportedTemplatesByVersion { get; set; }
    }
}
