namespace Rendario.Applications.Perseus.La.Interfaces
{
    /// <summary>
    /// An enum to specify which of the two image components to save: raw image component or shading corrected image component.
    /// </summary>
    public enum ShadingCorrectionSaveChoice 
    {
        /// <summary>
        /// Save RAW image component only
        /// </summary>
        Raw = 0,
 
        /// <summary>
        /// Save shading corrected image component only
        /// </summary>
        Corrected = 1,

        /// <summary>
        /// Save both shading raw and corrected image components
        /// </summary>
        Both = 2,

    }
}
