using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// The callback contract requires a duplex binding. Clients must supply an ILaServiceCallback
  /// implementation to receive events.
  /// </summary>
  [ServiceContract( Namespace = "http://www.rendario.example/Rendario.La", CallbackContract = typeof(ILaServiceCallback) )]
  public interface ILaService
  {
    /// <summary>
    ///   Move the stage directly to the X-Y coordinates specified.
    /// </summary>
    /// <param name="x">
    ///   Stage coordinate in µm
    /// </param>
    /// <param name="y">
    ///   Stage coordinate in µm
    /// </param>
    [OperationContract]
    void SetStagePositionUm( double x, double y );

    /// <summary>
    ///   Acquire a set of adjacent tile images, using the acquisition parameters already
    ///   specified for the acquisition channel (such as exposure, binning).  The overlap
    ///   and start/end positions determines the number of tiles to be acquired: this
    ///   number cannot be directly specified.
    ///   Acquisition proceeds as if holding the reference z-plane defined by the most recent
    ///   single image acquisition.
    /// </summary>
    /// <param name="x1">
    ///   Top-left x-positon of first (top-left) tile, un microns
    /// </param>
    /// <param name="y1">
    ///   Top-left y-positon of first (top-left) tile, un microns
    /// </param>
    /// <param name="x2">
    ///   Lower right x-positon of last (lower right) tile, un microns
    /// </param>
    /// <param name="y2">
    ///   Lower right y-positon of last (lower right) tile, un microns
    /// </param>
    /// <param name="horizPicCount">
    ///   Number of tiles horizontally
    /// </param>
    /// <param name="vertPicCount">
    ///   Number of tiles vertically
    /// </param>
    /// <param name="overlapX">
    ///   Overlap between each tile in X axis in µm
    /// </param>
    /// <param name="overlapY">
    ///   Overlap between each tile in Y axis in µm
    /// </param>
    /// <param name="guid">
    ///   Guid of the tileset
    /// </param>
    /// <param name="autofocus">
    ///   Is autofocus activated or not
    /// </param>
    /// <param name="zStepUm">
    ///   Step of the focus between two tiles. No effect if autofocus is false
    /// </param>
    [OperationContract]
    void AcquireTileSet( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid, bool autofocus, double zStepUm );

    /// <summary>
    ///   Acquire a set of adjacent tile images, using the acquisition parameters already
    ///   specified for the acquisition channel (such as exposure, binning).  The overlap
    ///   and start/end positions determines the number of tiles to be acquired: this
    ///   number cannot be directly specified.
    ///   Acquisition proceeds as if holding the reference z-plane defined by the most recent
    ///   single image acquisition.
    /// </summary>
    /// <param name="x1">
    ///   Top-left x-positon of first (top-left) tile, un microns
    /// </param>
    /// <param name="y1">
    ///   Top-left y-positon of first (top-left) tile, un microns
    /// </param>
    /// <param name="x2">
    ///   Lower right x-positon of last (lower right) tile, un microns
    /// </param>
    /// <param name="y2">
    ///   Lower right y-positon of last (lower right) tile, un microns
    /// </param>
    /// <param name="horizPicCount">
    ///   Number of tiles horizontally
    /// </param>
    /// <param name="vertPicCount">
    ///   Number of tiles vertically
    /// </param>
    /// <param name="overlapX">
    ///   Overlap between each tile in X axis in µm
    /// </param>
    /// <param name="overlapY">
    ///   Overlap between each tile in Y axis in µm
    /// </param>
    /// <param name="guid">
    ///   Guid of the tileset
    /// </param>
    /// <param name="autofocus">
    ///   Is autofocus activated or not
    /// </param>
    /// <param name="zStepUm">
    ///   Step of the focus between two tiles. No effect if autofocus is false
    /// </param>
    /// <param name="Channels">
    ///   The channels to be used
    /// </param>
    /// <param name="autofocusChannel">
    ///   The channel to be used for autofocus
    /// </param>
    [OperationContract]
    void AcquireMultiChannelTileSet( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid, bool autofocus, double zStepUm,
      List<ProtocolAcquisitionChannel> Channels, ProtocolAcquisitionChannel autofocusChannel );

    /// <summary>
    ///   Acquire a single image, using the current position and acquisition parameters already
    ///   specified for the acquisition channel (such as exposure, binning)
    /// </summary>
    /// <param name="guid"> Guid of the acquisition</param>
    [OperationContract]
    void AcquireSingleImage( Guid guid );

    /// <summary>
    ///   Acquire a Z-stack, using the current position and acquisition parameters already
    ///   specified for the acquisition channel (such as exposure, binning)
    /// </summary>
    /// <param name="stackInfo">
    ///   Number of planes
    ///   Start plane
    ///   Step between two planes
    /// </param>
    /// <param name="guid">
    ///   Guid of the acquisition
    /// </param>
    [OperationContract]
    void AcquireZStack( ZStackInfo stackInfo, Guid guid );

    /// <summary>
    ///   The parameters are used during the timelapse acquisition
    /// </summary>
    /// <param name="iterations">
    ///   How many timepoints
    /// </param>
    /// <param name="interval_ms">
    ///   The interval between successive timepoints in milliseconds
    /// </param>
    /// <param name="Channels">
    ///   The set of channels to acquire during the acquisition of a given timepoint
    ///   The channels present in this list are:
    ///   - active
    ///   - compatible
    ///   - have the right exposure and intensity set in their contrastenhanced position
    /// </param>
    /// <param name="guid"> Guid of the acquisition</param>
    [OperationContract]
    void AcquireTimeLapse( int iterations, double interval_ms, List<ProtocolAcquisitionChannel> Channels, Guid guid );

    /// <summary>
    /// Takes the same parameters as AcquireTimeLapse, so a client can check the timing of a
    /// time-lapse before starting it.
    /// </summary>
    [OperationContract]
    void ValidateTimeLapseTiming( int iterations, double interval_ms, List<ProtocolAcquisitionChannel> Channels,
      Guid guid );

    /// <summary>
    ///   The parameters are used during the AcquireZStackOverTime acquisition
    ///   The channels present in this list are:
    ///   - active
    ///   - compatible
    ///   - have the right exposure and intensity set in their contrastenhanced position
    /// </summary>
    /// <param name="stackInfo">
    ///   The information for the Z-stack
    ///   Number of planes
    ///   Start plane
    ///   Step between two planes
    /// </param>
    /// <param name="iterations">
    ///   How many timepoints
    /// </param>
    /// <param name="interval_ms">
    ///   The interval between successive timepoints in milliseconds
    /// </param>
    /// <param name="guid"> Guid of the acquisition</param>
    [OperationContract]
    void AcquireZStackOverTime( ZStackInfo stackInfo, int iterations, double interval_ms, Guid guid );

    /// <summary>
    /// Takes the same parameters as AcquireZStackOverTime, for checking the timing before starting.
    /// </summary>
    [OperationContract]
    void ValidateZStackOverTimeTiming( ZStackInfo stackInfo, int iterations, double interval_ms, Guid guid );

    /// <summary>
    ///   Acquire a 4D tileset. This is a tileset of zstacks
    /// </summary>
    /// <param name="x1">
    ///   Top-left x-positon of first (top-left) tile, un microns
    /// </param>
    /// <param name="y1">
    ///   Top-left y-positon of first (top-left) tile, un microns
    /// </param>
    /// <param name="x2">
    ///   Lower right x-positon of last (lower right) tile, un microns
    /// </param>
    /// <param name="y2">
    ///   Lower right y-positon of last (lower right) tile, un microns
    /// </param>
    /// <param name="horizPicCount">
    ///   Number of tiles horizontally
    /// </param>
    /// <param name="vertPicCount">
    ///   Number of tiles vertically
    /// </param>
    /// <param name="overlapX">
    ///   Overlap between each tile in X axis in µm
    /// </param>
    /// <param name="overlapY">
    ///   Overlap between each tile in Y axis in µm
    /// </param>
    /// <param name="guid"> Guid of the acquisition</param>
    /// <param name="stackInfo">
    ///   Number of planes
    ///   Start plane
    ///   Step between two planes
    /// </param>
    /// <param name="Channels">
    ///   The set of channels to be acquired
    /// </param>
    [OperationContract]
    void Acquire4DTileSet( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid, ZStackInfo stackInfo, List<ProtocolAcquisitionChannel> Channels );


    /// <summary>
    /// A 4D tileset repeated over time. The iterations and interval_ms arguments have the same
    /// meaning as in AcquireTimeLapse.
    /// </summary>
    [OperationContract]
    void Acquire5DTileSet( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid,
      ZStackInfo stackInfo, List<ProtocolAcquisitionChannel> Channels, int iterations, double interval_ms );

    /// <summary>
    /// Takes the same parameters as Acquire5DTileSet, for checking the timing before starting.
    /// </summary>
    [OperationContract]
    void Validate5DTileSetTiming( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid,
      ZStackInfo stackInfo, List<ProtocolAcquisitionChannel> Channels, int iterations, double interval_ms );

    /// <summary>
    ///   Get the maximum ZStep allowed for the optical resolution of the microscope
    ///   This ZStep equal to the depth of focus because of the step of the NanoZ is much smaller
    /// </summary>
    /// <param name="currentChannel">
    ///   The acquisition channel currently set
    /// </param>
    /// <returns>
    ///   ZStep_um or Double.NaN if the value is irrelevant
    /// </returns>
    [OperationContract]
    double GetNyquistZStepUm( AcquisitionChannel currentChannel );

    /// <summary>
    ///   Start a continuous acquisition in order to see a live image in the lomware client.
    /// </summary>
    /// <param name="guid"> Guid of the acquisition</param>
    [OperationContract]
    void StartLiveStream( Guid guid );

    /// <summary>
    ///   Complementary method to start a live acquisition
    /// </summary>
    [OperationContract]
    void StopLiveStream();

    /// <summary>
    ///   A set of images is acquired with different values of focus. Then the value maximizing the
    ///   sharpness of the images is chosen and the focus stage is moved to that position.
    /// </summary>
    /// <param name="zStepUm">
    ///   Step in µm between two z-planes
    /// </param>
    [OperationContract]
    void StartAutofocus( double zStepUm );

    /// <summary>
    /// Acquires one image after moving to stage x, y in micrometres. The guid tags the resulting
    /// ImageAcquiredEventArgs.
    /// </summary>
    [OperationContract]
    void AcquireSingleImageAtPosition( Guid guid, double x, double y );

    /// <summary>
    ///   Full stop for any acquisition that might be running
    /// </summary>
    [OperationContract]
    void StopAcquisition();

    /// <summary>
    ///   Retrieve the range of acceptable positions for the stage
    /// </summary>
    /// <returns>
    ///   The range of the stage
    /// </returns>
    [OperationContract]
    Size GetStageRangeUm();

    /// <summary>
    ///   Get the range allowed for the focus knob represented by the minimum value
    /// </summary>
    /// <returns>
    ///   The minimum of the range of the focus in µm
    /// </returns>
    [OperationContract]
    double GetFocusMinimumUm();

    /// <summary>
    ///   Get the range allowed for the focus knob represented by the maximum value
    /// </summary>
    /// <returns>
    ///   The maximum of the range of the focus in µm
    /// </returns>
    [OperationContract]
    double GetFocusMaximumUm();

    /// <summary>
    ///   Get the resolution of the focus knob. This is the smallest step that can be set
    /// </summary>
    /// <returns>
    ///   The resolution of the focus in µm
    /// </returns>
    [OperationContract]
    double GetFocusResolutionUm();

    /// <summary>
    ///   Retrieve the position of the focus
    /// </summary>
    /// <returns>
    ///   The focus position in µm
    /// </returns>
    [OperationContract]
    double GetFocusPositionUm();

    /// <summary>
    ///   Change the position of the focus knob. New position has to be comprised within the range of the focus knob
    /// </summary>
    /// <param name="z">
    ///   The position in µm of the focus
    /// </param>
    [OperationContract]
    void SetFocusPositionUm( double z );

    /// <summary>
    ///   Change the step of the focus to be applied everytime the user press the buttons to change the focus
    /// </summary>
    /// <param name="step">
    ///   Step in µm
    /// </param>
    [OperationContract]
    void SetFocusStepUm( double step );

    /// <summary>
    ///   Go up one step on the focus knob
    /// </summary>
    [OperationContract]
    void FocusStepUp();

    /// <summary>
    ///   Go down one step on the focus knob
    /// </summary>
    [OperationContract]
    void FocusStepDown();


    /// <summary>
    ///   Retrieve the dimensions of the image in microns
    /// </summary>
    /// <returns>
    ///   Dimensions of the image
    /// </returns>
    [OperationContract]
    Size GetPictureSizeUm();

    /// <summary>
    ///   Retrieve the size of the camera pixels in the image in OM space
    /// </summary>
    /// <returns>
    ///   Size of a pixel
    /// </returns>
    [OperationContract]
    Size GetPixelSizeUm();

    /// <summary>
    ///   Retrieve the version of the software
    /// </summary>
    /// <returns>
    ///   The version of the software
    /// </returns>
    [OperationContract]
    Version GetSoftwareVersion();

    /// <summary>
    ///  Retrieve the model of the microscope
    /// </summary>
    /// <returns>
    ///   The microscope model
    /// </returns>
    [OperationContract]
    string GetMicroscopeModel();

    /// <summary>
    ///  Retrieve the position of the stage
    /// </summary>
    /// <returns>
    ///  The stage position as a point (x,y) in µm
    /// </returns>
    [OperationContract]
    Point GetStagePosition();

    /// <summary>
    /// Returns the current microscope lock state as a snapshot. It may change right after the call.
    /// </summary>
    [OperationContract]
    MicroscopeLockInfo GetMicroscopeLocked();

    /// <summary>
    /// Returns the current acquisition lock state. Guid.Empty means no acquisition guid applies.
    /// </summary>
    [OperationContract]
    AcquisitionLockInfo GetAcquisitionLocked();

    /// <summary>
    ///  Retrieve the minimum value of exposure for the current channel
    /// </summary>
    /// <returns>
    ///   The exposure in ms
    /// </returns>
    [OperationContract]
    double GetExposureMinMs();

    /// <summary>
    /// Retrieve the maximum value of exposure for the active channel
    /// </summary>
    /// <returns>
    ///   The value in ms
    /// </returns>
    [OperationContract]
    double GetExposureMaxMs();

    /// <summary>
    ///  Retrieve the exposure for the active channel
    /// </summary>
    /// <returns>
    ///  The exposure in ms
    /// </returns>
    [OperationContract]
    double GetExposureMs();

    /// <summary>
    ///  Define the exposure for the active channel that remains valid for the duration of the session, unless changed
    ///  by the user
    /// </summary>
    /// <param name="exposure">
    ///  The exposure to use in ms
    /// </param>
    [OperationContract]
    void SetExposureMs( double exposure );

    /// <summary>
    ///  Retrieve the minimum value of the intensity of the light source for the current channel
    /// </summary>
    /// <returns>
    ///   The intensity in % of the total power
    /// </returns>
    [OperationContract]
    double GetIntensityMinPercent();

    /// <summary>
    ///  Retrieve the maximum value of the intensity of the lightsource for the current channel
    /// </summary>
    /// <returns>
    ///   The value in % of the total power
    /// </returns>
    [OperationContract]
    double GetIntensityMaxPercent();

    /// <summary>
    ///  Retrieve the intentisity of the light source for the current channel
    /// </summary>
    /// <returns>
    ///   The value in % of the total power
    /// </returns>
    [OperationContract]
    double GetIntensityPercent();

    /// <summary>
    ///   Define the intensity of the light source for the active channel and for the duration of the session
    /// </summary>
    /// <param name="intensity">
    ///   The value in % of the total power
    /// </param>
    [OperationContract]
    void SetIntensityPercent( double intensity );

    /// <summary>
    ///  Retrieve the contrast method used by the acquisition system for the active channel
    /// </summary>
    /// <returns>
    ///   The ContrastEnhancementMethod object indicating which method is used for the active channel
    /// </returns>
    [OperationContract]
    ContrastEnhancementMethod GetContrastEnhancement();

    /// <summary>
    ///    Set the value of the contrast method for the active channel for the duration of the session,
    ///    unless the user changes it again
    /// </summary>
    /// <param name="method">
    ///   The method must be one of the following values: None, Fast, Slow
    /// </param>
    [OperationContract]
    void SetContrastEnhancement( ContrastEnhancementMethod method );

    /// <summary>
    ///  Retrieve the different acquisition modes from the system
    /// </summary>
    /// <returns>
    ///   A list of AcquisitionMode object indicating which modes are available
    /// </returns>
    [OperationContract]
    List<AcquisitionMode> GetAcquisitionModes();

    /// <summary>
    ///  Retrieve the value of the current acquisition mode
    /// </summary>
    /// <returns>
    ///   The AcquisitionMode object defining the current acquisition mode
    /// </returns>
    [OperationContract]
    AcquisitionMode GetCurrentAcquisitionMode();

    /// <summary>
    ///   A list of available channels for acquisition for the indicated mode
    /// </summary>
    /// <param name="mode">
    ///   One of widefield, StructuredIllumination, SpinningDisk or TwoPhotons
    /// </param>
    /// <returns>
    ///   The list of channels compatible with this mode
    /// </returns>
    [OperationContract]
    List<AcquisitionChannel> GetAcquisitionChannels( AcquisitionMode mode );

    /// <summary>
    /// Variant of GetAcquisitionChannels, with a cryo flag that selects the channel list.
    /// </summary>
    [OperationContract]
    List<AcquisitionChannel> GetAcquisitionChannelsCryo( AcquisitionMode mode, bool cryo );

    /// <summary>
    ///   This method changes the currently selected acquisition channel. This includes the
    ///   following properties:
    ///   - acquisition mode
    ///   - light source
    ///   - dichroic and excitation filter turret position (if applicable)
    ///   - emission filter position
    /// </summary>
    /// <param name="c">
    ///   The channel to make active.
    /// </param>
    /// <param name="exposureMs">
    ///   The exposure time for the tile set acquisition for this channel.
    /// </param>
    /// <param name="intensityPercent">
    ///   The illumination intensity for the tile set acquisition for this channel.
    /// </param>
    [OperationContract]
    void SetActiveAcquisitionChannel( AcquisitionChannel c, double exposureMs, double intensityPercent );

    /// <summary>
    /// Same as SetActiveAcquisitionChannel, but it also sets the contrast method in the same call.
    /// </summary>
    [OperationContract]
    void SetActiveAcquisitionChannelEx( AcquisitionChannel c, double exposureMs, double intensityPercent,
      ContrastEnhancementMethod contrastMethod );

    /// <summary>
    ///   Retrieve the number of objectives available
    /// </summary>
    /// <returns>
    ///   The count of objectives
    /// </returns>
    [OperationContract]
    int GetObjectiveCount();

    /// <summary>
    ///   Return the info of the objective at the previously selected range
    /// </summary>
    /// <param name="index">
    ///   The objective index in the range 0..Count-1
    /// </param>
    /// <returns>
    ///   Information about the requested objective
    /// </returns>
    [OperationContract]
    ObjectiveInfo GetObjectiveInfo( int index );

    /// <summary>
    ///  Retrieve the index of the currently selected objective
    /// </summary>
    /// <returns>
    ///   The index of the objective, in the range 0..Count-1
    /// </returns>
    [OperationContract]
    int GetObjective();

    /// <summary>
    ///   Set the objective to be used for acqusition
    /// </summary>
    /// <param name="index">
    /// The index of the objective, in the range 0..Count-1
    /// </param>
    [OperationContract]
    void SetObjective( int index );


    /// <summary>
    ///   Make the lomware service perform its startup sequence
    /// </summary>
    [OperationContract]
    void Startup();

#region Not original functionalities

    /// <summary>
    /// The largest pixel value the camera produces, usable for scaling MinPixelValue and
    /// MaxPixelValue.
    /// </summary>
    [OperationContract]
    uint GetCameraMaxIntensity();

    /// <summary>
    /// Lists the candidate z steps in micrometres for the objective at objIndex, in the range 0 to
    /// Count minus 1.
    /// </summary>
    [OperationContract]
    List<double> GetZStepsForObjective( int objIndex );

    /// <summary>
    ///   Determine if the instrument has an interlock
    /// </summary>
    /// <returns>
    ///   True if an interlock is present, false otherwise.
    /// </returns>
    [OperationContract]
    bool HasInterlock();

    /// <summary>
    ///   Reset the interlock after an interlock event
    /// </summary>
    [OperationContract]
    void ResetInterlock();

    // Shading correction related functions

    [OperationContract]
    void SetShadingCorrectionSaveChoice( ShadingCorrectionSaveChoice choice );

    /// <summary>
    /// Returns the choice last stored through SetShadingCorrectionSaveChoice.
    /// </summary>
    [OperationContract]
    ShadingCorrectionSaveChoice GetShadingCorrectionSaveChoice();

    // END Shading correction related functions

    /// <summary>
    ///   Get the number of custom buttons configured in this instance of AccMon
    /// </summary>
    [OperationContract]
    int GetCustomButtonCount();

    /// <summary>
    /// Retrieve info about the indicated button
    /// </summary>
    /// <param name="index">
    /// The index of the desired button. In the range 0..Count-1.</param>
    [OperationContract]
    ButtonDescr GetCustomButton( int index );

    /// <summary>
    ///   Press a button within the LaService
    /// </summary>
    /// <param name="tag">
    /// A unique integer that will identify the button
    /// This integer will be the same as can be found in ButtonDescr.Tag
    /// </param>
    [OperationContract]
    void PressCustomButton( int tag );

    /// <summary>
    ///   Get the number of memos reporting state of the instrument
    /// </summary>
    /// <returns>
    /// a positive or null integer
    /// </returns>
    [OperationContract]
    int GetInfoBoardCount();

    /// <summary>
    ///   Get info about a memo
    /// </summary>
    /// <param name="index">
    /// The memo index: 0 .. Count-1
    /// </param>
    [OperationContract]
    InfoBoardDescr GetInfoBoard( int index );

    /// <summary>
    ///   Activate a board with this index
    /// </summary>
    /// <param name="index"> 0..Count-1 </param>
    /// <param name="active"> True: activate, False: deactivate </param>
    [OperationContract]
    void ActivateInfoBoard( int index, bool active );

    /// <summary>
    ///   Indicate where the slide seat is
    /// </summary>
    /// <param name="pt1">
    /// First point to be defined
    /// </param>
    /// <param name="pt2">
    /// Second point to be defined
    /// </param>
    /// <param name="pt3">
    /// Third point to be defined
    /// </param>
    [OperationContract]
    void CalibrateTilt( XYZPosition pt1, XYZPosition pt2, XYZPosition pt3 );

    /// <summary>
    ///   Check if the right hardware is present to permit tilt correction
    /// </summary>
    /// <returns>
    /// Return true if tilt correction is enabled, false otherwise
    /// </returns>
    [OperationContract]
    bool CanCorrectTilt();

    /// <summary>
    ///   Indicate if we want to compensate tilt during subsequent experiments or not
    /// </summary>
    /// <param name="doUse">
    /// Set to true if we to correct tilt, to false otherwise
    /// </param>
    [OperationContract]
    void UseTiltCorrection( bool doUse );

    /// <summary>
    /// Retrieve the list of predefined experiments
    /// </summary>
    /// <returns>
    /// A list of string containing the names of the predefined experiments
    /// </returns>
    [OperationContract]
    List<string> GetPredefinedExperiments();

    /// <summary>
    ///   Execute an experiment described in an XML file. The XML file must exist in a keyed
    ///  location on disk. The key has to be defined in setup.config
    /// </summary>
    /// <param name="expName">
    ///  Name of the predefined experiment (without the xml extension)
    /// </param>
    [OperationContract]
    void ExecutePredefinedExperiment( string expName );

    /// <summary>
    ///   Starts to edit an experiment described in an XML file. Also from operator perspective editing
    ///   is same as executing the experiment. But there are not yet camera settings, wrong indexes
    ///   etc. Also experiment will not be synchronized.
    /// </summary>
    [OperationContract]
    void EditPredefinedExperiment( string expName );

    /// <summary>
    ///   Check if there is a camera for scanning
    /// </summary>
    [OperationContract]
    bool IsNavCamPresent();

    /// <summary>
    ///   Activate the camera for scanning
    /// </summary>
    /// <remarks>
    ///  Returns immediately: an event is fired when the acquisition has actually completed
    /// </remarks>
    [OperationContract]
    void AcquireNavCamOverview();

    /// <summary>
    ///   Retrieve information about the chip.
    /// </summary>
    [OperationContract]
    ChipInfo GetCameraChipInfo();

    /// <summary>
    ///   Define the chip parameters
    /// </summary>
    /// <param name="chip">
    ///   Note that this procedure will represent the dimensions of the image (in physical pixels)
    ///   to the virtual chip geometry.
    /// </param>
    [OperationContract]
    void SetCameraChipInfo( ChipInfo chip );

    /// <summary>
    ///   This method retrieves the biggest image that can be acquired using the binning, size and speed parameters.
    ///   No real acquisition is performed?.
    /// </summary>
    /// <returns>
    ///   Maximum chip geometry info.
    /// </returns>
    /// <param name="horizBin">
    ///   Horizontal binning factor.
    /// </param>
    /// <param name="vertBin">
    ///   Vertical binning factor.
    /// </param>
    [OperationContract]
    ChipInfo GetMaximumChipWindow( int horizBin, int vertBin );

    /// <summary>
    ///   IsBinningAvailable returns a boolean indicating if the specified camera binning values are
    ///   combined with the current camera parameters (speed, chip window size) to result in a legal
    ///   camera setting.
    /// </summary>
    /// <param name="horizBin">
    ///   The horizontal binning factor.
    /// </param>
    /// <param name="vertBin">
    ///   The vertical binning factor.
    /// </param>
    [OperationContract]
    bool IsBinningAvailable( int horizBin, int vertBin );

    /// <summary>
    ///   Set the camera parameter to a certain value or to an enumerated level.
    /// </summary>
    /// <param name="paramName">
    /// One of the list of the camera parameter that can be set. See CameraParameterEnum for possible values
    /// </param>
    /// <param name="paramValue">
    /// The value of the camera parameter it can be a value in microseconds or an enumerated value
    /// </param>
    [OperationContract]
    void SetCameraAdvancedParameter( CameraParameterEnum paramName, double paramValue );

    /// <summary>
    ///   Determines if an advanced camera parameter is available and the value is
    ///   read-writable.
    /// </summary>
    /// <param name="paramName">
    ///   The enumerated parameter identifier specifying the camera parameter.
    /// </param>
    [OperationContract]
    bool IsCameraAdvancedParameterAvailable( CameraParameterEnum paramName );

    /// <summary>
    ///   This method retrieves the possible values for a camera
    ///   advanced parameter specified by the CameraParameterEnum enumeration.
    /// </summary>
    /// <param name="paramName">
    ///   The enumerated parameter identifier specifying the camera parameter.
    /// </param>
    /// <returns>
    ///   paramValue The value of the camera parameter
    /// </returns>
    [OperationContract]
    double GetCameraAdvancedParameterValue( CameraParameterEnum paramName );

#endregion

    /// <summary>
    /// Checks whether the given channel setup can be corrected, for example before adding it to a
    /// protocol.
    /// </summary>
    [OperationContract]
    bool CanCorrectAcquisitionChannel( ProtocolAcquisitionChannel c );

#region MultiWell functions

    /// <summary>
    ///   Get the description of the microswell currently in use
    /// </summary>
    [OperationContract]
    WellPlateDescription GetWellPlate();

    /// <summary>
    /// Get the position of a well as its theoretical X,Y position of the center of the well
    /// </summary>
    /// <param name="w">
    /// The well row / column index
    /// </param>
    /// <returns>
    /// The X,Y position of the center of the well, in µm
    /// </returns>
    [OperationContract]
    Point GetWellStagePosition_um( Well w );

    /// <summary>
    ///   Get the calibrated focus position associated with the well XY position
    /// </summary>
    /// <param name="w">
    /// The well row / column index
    /// </param>
    /// <returns>
    ///  The z coordinate (focus position) as saved before
    /// </returns>
    [OperationContract]
    double GetWellFocusPosition_um( Well w );

    /// <summary>
    /// Move the stage in the manual software over a specific well
    /// </summary>
    /// <param name="w">
    /// The row/column index of the desired well
    /// </param>
    [OperationContract]
    void MoveStageToWell( Well w );

    /// <summary>
    /// Find the focus point of a series of wells
    /// </summary>
    /// <param name="wells">
    /// Row / Column index of wells to focus on
    /// </param>
    /// <param name="zStep_um">
    /// Z coverage and step for focusing
    /// </param>
    /// <param name="guid">
    /// Acquisition identifier
    /// </param>
    [OperationContract]
    void FindFocusInWells( List<Well> wells, double zStep_um, Guid guid );

    /// <summary>
    /// Reset all saved focus plane position
    /// All focus position saved per well are reset
    /// </summary>
    [OperationContract]
    void ResetAllWellsFocus();

    /// <summary>
    /// Acquire tiles for a well plate overview.
    /// </summary>
    /// <param name="position">
    /// X,Y represent the coordinate of the top left of the tile
    /// Z represents the focus position of the top left of the tile. If it is Double.NaN, a focus lookup is performed
    /// </param>
    /// <param name="horizPicCount">
    /// Number of tiles / piccture horizontally
    /// </param>
    /// <param name="vertPicCount">
    /// Number of tiles / pictures vertically
    /// </param>
    /// <param name="overlapX">
    /// Overlap in µm in the horizontal direction between two adjacent tiles
    /// </param>
    /// <param name="overlapY">
    /// Overlap in µm in the vertical direction between two adjacent tiles
    /// </param>
    /// <param name="zStepUpCount">
    /// When z lookup is used, this is the number of layers to lookup on top of the current focus
    /// </param>
    /// <param name="zStepDownCount">
    /// When z lookup is used, this is the number of layers to lookup below the current focus
    /// </param>
    /// <param name="zStep_um">
    /// When z lookup is used, this is the increment between 2 focus lookup
    /// </param>
    /// <param name="guid">
    /// Acquisition unique identifier
    /// </param>
    /// <param name="channels">
    /// The channels to be acquired. If null or empty, a single "current" channel as of the LA screen is acquired
    /// </param>
    /// <param name="fullFilePath">
    /// The path to the directory where to save the acquired data
    /// </param>
    [OperationContract]
    void AcquireWellPlateOverview( XYZPosition position, int horizPicCount, int vertPicCount, double overlapX,
      double overlapY, uint zStepUpCount, uint zStepDownCount, double zStep_um, Guid guid,
      List<ProtocolAcquisitionChannel> channels, string fullFilePath );

    /// <summary>
    ///   Perform a time-lapse of wells using given channels defined by list elements in channels,
    ///   repeating the acquisition of all channels for each well 'repeat' times.
    ///   If defined, wait for an external trigger before performing acquisition for each well.
    ///   The trigger will be provided using the MultiWell API, provided by MWIrqHandler.exe.
    /// </summary>
    /// <param name="position">
    ///   The XY stage position may be given, otherwise Double.NaN. The focus position may
    ///   be given, otherwise a focus lookup will be performed.
    /// </param>
    /// <param name="guid">
    ///   The acquisition GUID
    /// </param>
    /// <param name="channels">
    ///   The channels to be acquired. If null or empty, a single "current" channel as of the LA screen is acquired
    /// </param>
    /// <param name="repeat">
    ///   The number of acquisition repeats for all channels for each well
    /// </param>
    /// <param name="waitForTrigger">
    ///   Whether to wait for an external trigger before performing each acquisition
    /// </param>
    /// <param name="fullFilePath">
    ///   The path to the directory where to save the acquired data
    /// </param>
    [OperationContract]
    void AcquireWellPlateTimeLapse( XYZPosition position, Guid guid, List<ProtocolAcquisitionChannel> channels,
      int repeat, bool waitForTrigger, string fullFilePath );


    /// <summary>
    /// Triggers recalibration of the microscope.
    /// </summary>
    [OperationContract]
    void RecalibrateMicroscope();

#endregion
  }
}
