/*
 * Declares the viewer settings: the cursor, default annotation and default site colors, whether
 * pan and zoom animate, and how layer annotations are shown.
 */
using System.Windows.Media;

namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the image viewer.
    /// </summary>
    public interface IViewerSettings
    {
        Color CursorColor { get; set; }

        bool AnimatePanAndZoom { get; set; }

        Color DefaultAnnotationColor { get; set; }

        Color DefaultSiteColor { get; set; }

        bool ShowLayerAnnotations { get; set; }

        bool ShowAnnotationsOnTop { get; set; }
    }
}
