using System.ServiceModel;

namespace Rendario.Applications.Perseus.La.Interfaces
{
    /// <summary>
    /// ILaServiceCallback as callback interface
    /// </summary>
    [ServiceContract(Namespace = "http://www.rendario.example/Rendario.La")]
    public interface ILaServiceCallback
    {
        /// <summary>
        /// Raised when an image has been acquired
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ImageAcquired(ImageAcquiredEventArgs e);

        /// <summary>
        /// Raised when a shading-corrected image has been acquired
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void CorrectedImageAcquired(ImageAcquiredEventArgs e);

        /// <summary>
        /// Raised when an image tile set has been completed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void TileSetCompleted(TileSetCompletedEventArgs e);

        /// <summary>
        /// Raised when the size of the acquired images has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PictureSizeUmChanged(PictureSizeUmEventArgs e);

        /// <summary>
        /// Raised when the size of the camera pixel has changed 
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PixelSizeUmChanged(PixelSizeUmEventArgs e);

        /// <summary>
        /// Raised when the position of the XY stage has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StagePositionUmChanged(StagePositionUmEventArgs e);

        /// <summary>
        /// Raised when the position of the Z focus has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void FocusPositionUmChanged(FocusPositionUmEventArgs e);

        /// <summary>
        /// Raised when the microscope lock state has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void MicroscopeLockedChanged(MicroscopeLockedEventArgs e);

        /// <summary>
        /// Raised when the acquisition of scan is locked
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AcquisitionLockedChanged(AcquisitionLockedEventArgs e);

        /// <summary>
        /// Raised when the travel range of the XY stage has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StageRangeUmChanged(StageRangeUmEventArgs e);

        /// <summary>
        /// Raised when the objective has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ObjectiveChanged(ObjectiveChangedEventArgs e);

        /// <summary>
        /// Raised when LaApp startup has been completed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StartupDone();

        /// <summary>
        /// Raised when the maximum camera record pixel intensity has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void CameraMaxIntensityChanged();

        /// <summary>
        /// Raised when an error happens
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ErrorHappened(ErrorEventArgs e);

        /// <summary>
        /// Raised when the time interval has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void TimeIntervalUpdated(double interval_ms);

        /// <summary>
        /// Raised when the information board content has been changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void InfoBoardChanged(InfoBoardEventArgs e);

        /// <summary>
        /// Raised when the predefined experiment library has been changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PredefinedExperimentsChanged();

        /// <summary>
        /// Raised when an experiment is defined
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ExperimentDefined(ExperimentDefinitionEventArgs e);
        
        /// <summary>
        /// Raised when the navigation camera overview image has been acquired
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void NavCamOverviewAcquired(NavCamOverviewAcquiredEventArgs e);

        /// <summary>
        /// Raised after successful microscope re-calibration
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void MicroscopeRecalibrationDone();

        /// <summary>
        /// Raised when the well plate template has been changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void WellPlateChanged();
    }
}
