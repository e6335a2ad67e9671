using System;

namespace Rendario.Applications.Perseus.La.Interfaces
{
    /// <summary>
    /// ILaServiceEvents
    /// </summary>
    public interface ILaServiceEvents
    {
        /// <summary>
        /// Raised when an image has been acquired
        /// </summary>
        event EventHandler<ImageAcquiredEventArgs> ImageAcquired;

        /// <summary>
        /// Raised when a shading-corrected image has been acquired
        /// </summary>
        event EventHandler<ImageAcquiredEventArgs> CorrectedImageAcquired;

        /// <summary>
        /// Raised when an image tile set has been completed
        /// </summary>
        event EventHandler<TileSetCompletedEventArgs> TileSetCompleted;

        /// <summary>
        /// Raised when the size of the acquired images has changed
        /// </summary>
        event EventHandler<PictureSizeUmEventArgs> PictureSizeUmChanged;

        /// <summary>
        /// Raised when the size of the camera pixel has changed 
        /// </summary>
        event EventHandler<PixelSizeUmEventArgs> PixelSizeUmChanged;

        /// <summary>
        /// Raised when the position of the XY stage has changed
        /// </summary>
        event EventHandler<StagePositionUmEventArgs> StagePositionUmChanged;

        /// <summary>
        /// Raised when the position of the Z focus has changed
        /// </summary>
        event EventHandler<FocusPositionUmEventArgs> FocusPositionUmChanged;

        /// <summary>
        /// Raised when the travel range of the XY stage has changed
        /// </summary>
        event EventHandler<StageRangeUmEventArgs> StageRangeUmChanged;

        /// <summary>
        /// Raised when the microscope lock state has changed
        /// </summary>
        event EventHandler<MicroscopeLockedEventArgs> MicroscopeLockedChanged;

        /// <summary>
        /// Raised when the acquisition of scan is locked
        /// </summary>
        event EventHandler<AcquisitionLockedEventArgs> AcquisitionLockedChanged;

        /// <summary>
        /// Raised when the objective has changed
        /// </summary>
        event EventHandler<ObjectiveChangedEventArgs> ObjectiveChanged;

        /// <summary>
        /// Raised when LaApp startup has been completed
        /// </summary>
        event EventHandler StartupDone;

        /// <summary>
        /// Raised when the maximum camera record pixel intensity has changed
        /// </summary>
        event EventHandler CameraMaxIntensityChanged;

        /// <summary>
        /// Raised when an error happens
        /// </summary>
        event EventHandler<ErrorEventArgs> ErrorHappened;

        /// <summary>
        /// Raised when the well plate template has been changed
        /// </summary>
        event EventHandler WellPlateChanged;

        /// <summary>
        /// Raised after successful microscope re-calibration
        /// </summary>
        event EventHandler MicroscopeRecalibrationDone;

        /// <summary>
        /// Raised when the time interval has changed
        /// </summary>
        event Action<double> TimeIntervalUpdated;

        /// <summary>
        /// Raised when the information board content has been changed
        /// </summary>
        event EventHandler<InfoBoardEventArgs> InfoBoardChanged;

        /// <summary>
        /// Raised when the predefined experiment library has been changed
        /// </summary>
        event EventHandler PredefinedExperimentsChanged;

        /// <summary>
        /// Raised when an experiment is defined
        /// </summary>
        event EventHandler<ExperimentDefinitionEventArgs> ExperimentDefined;

        /// <summary>
        /// Raised when the navigation camera overview image has been acquired
        /// </summary>
        event EventHandler<NavCamOverviewAcquiredEventArgs> NavCamOverviewAcquired;
    }
}
