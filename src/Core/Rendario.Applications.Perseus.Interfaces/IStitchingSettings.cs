/*
 * Declares the stitching settings: the chosen preset and the list of profiles, switches for
 * automatic stitching and alignment, cropping, blending, scale bar, output to project or file,
 * calculated positions and brightness, an optional target pixel width, the opacity of holder areas
 * and the default holder type Guid.
 */
using System;
using System.Collections.Generic;
using Rendario.Stitching.Types;

namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the stitching of tiles into one image.
    /// </summary>
    public interface IStitchingSettings
    {
        StitchingProfile StitchingPreset { get; set; }

        List<StitchingProfile> StitchingProfiles { get; }

        bool Autostitch { get; set; }

        bool Autoalign { get; set; }

        void InitializeAutoalignIfNeeded(bool initialValue);

        bool CropStitchedImage { get; set; }

        bool BlendStitchedTiles { get; set; }

        int? TargetImagePixelWidth { get; set; }

        bool AddScaleBar { get; set; }

        bool StitchToProject { get; set; }

        bool StitchToFile { get; set; }

        bool UseCalculatedPositions { get; set; }

        bool NormalizeBrightess { get; set; }

        bool Use360ScanRotationFormat { get; set; }

        double HolderAreasOpacity { get; set; }

        Guid DefaultHolderTypeGuid { get; set; }
    }
}
