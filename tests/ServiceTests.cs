/*
 * Calls each part of the service contract over net.tcp, through the client that ServiceFixture
 * opens, and checks both the returned values and the callbacks recorded. xUnit shares one fixture
 * across this class but builds a new ServiceTests for each test. The constructor therefore resets
 * the shared service state before every test: tilt off, stage and focus at 0, objective 0, a full
 * 2048-pixel chip unbinned, raw shading, Brightfield at 100 ms. The expected numbers below follow
 * from that start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using La.StandIn;
using Rendario.Applications.Perseus.La.Interfaces;
using Xunit;
using Color = System.Windows.Media.Color;
using ErrorEventArgs = Rendario.Applications.Perseus.La.Interfaces.ErrorEventArgs;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace La.Tests
{
  /// <summary>
  /// Each job of the contract, called over net.tcp on the LA service stand-in as a client does.
  /// </summary>
  public class ServiceTests : IClassFixture<ServiceFixture>
  {
    /// <summary>
    /// These channels carry only a name and a mode, with no color or light flags.
    /// </summary>
    static readonly AcquisitionChannel Brightfield = Channel( "Brightfield", AcquisitionMode.Widefield );
    static readonly AcquisitionChannel Dapi = Channel( "DAPI", AcquisitionMode.Widefield );
    static readonly AcquisitionChannel Gfp = Channel( "GFP", AcquisitionMode.Widefield );
    /// <summary>
    /// Width in µm of a 2048-pixel picture at the 0.65 µm pixel size reported for objective 0: 0.65
    /// × 2048 = 1331.2.
    /// </summary>
    static readonly double Picture10x = 0.65 * 2048;
    readonly ILaService service;
    readonly Recorder events;
    readonly string folder;

    public ServiceTests( ServiceFixture fixture )
    {
      service = fixture.Service;
      events = fixture.Events;
      folder = fixture.Folder;
      // Each reset call may raise callbacks; after recalibrating and waiting for its completion,
      // Clear empties the recorder. Each test then counts only the callbacks its own calls
      // produce.
      service.UseTiltCorrection( false );
      service.SetStagePositionUm( 0, 0 );
      service.SetFocusPositionUm( 0 );
      service.SetObjective( 0 );
      service.SetCameraChipInfo( new ChipInfo( 1, 1, 0, 0, 2048, 2048 ) );
      service.SetShadingCorrectionSaveChoice( ShadingCorrectionSaveChoice.Raw );
      service.SetActiveAcquisitionChannelEx( Brightfield, 100, 50, ContrastEnhancementMethod.None );
      service.RecalibrateMicroscope();
      events.WaitFor( "MicroscopeRecalibrationDone" );
      events.Clear();
    }

    static AcquisitionChannel Channel( string name, AcquisitionMode mode )
    {
      return new AcquisitionChannel { ChannelName = name, Mode = mode };
    }

    static ProtocolAcquisitionChannel Protocol( AcquisitionChannel channel, double exposureMs )
    {
      return new ProtocolAcquisitionChannel { Channel = channel, ExposureTimeMs = exposureMs, IntensityPercent = 10 };
    }

    List<string> Errors( int count )
    {
      // Waits for count ErrorHappened callbacks and gives their descriptions in arrival order.
      return events.Args<ErrorEventArgs>( "ErrorHappened", count ).Select( e => e.ErrorDescr ).ToList();
    }

    /// <summary>
    /// Runs an acquisition to its end (the acquisition lock released) and gives its images.
    /// </summary>
    List<ImageAcquiredEventArgs> Run( Action start )
    {
      // Clearing first keeps events from earlier steps out of the counts. An acquisition raises
      // two AcquisitionLockedChanged callbacks, locked then released. Args with count 0 does not
      // wait again, and the images come before the second lock change.
      events.Clear();
      start();
      events.WaitFor( "AcquisitionLockedChanged", 2 );
      return events.Args<ImageAcquiredEventArgs>( "ImageAcquired", 0 );
    }

    [Fact]
    public void StageAndFocusMoveWithinTheirRangesAndReportEachMove()
    {
      // The stage spans 127760 × 85480 µm, and the focus spans 0 to 10000 µm in 0.01 µm steps.
      Assert.Equal( new Size( 127760, 85480 ), service.GetStageRangeUm() );
      Assert.Equal( new[] { 0, 10000, 0.01 },
        new[] { service.GetFocusMinimumUm(), service.GetFocusMaximumUm(), service.GetFocusResolutionUm() } );
      service.SetStagePositionUm( 1000, 2000 );
      service.SetFocusPositionUm( 50 );
      service.SetFocusStepUm( 2.5 );
      service.FocusStepUp();
      service.FocusStepUp();
      service.FocusStepDown();
      Assert.Equal( new Point( 1000, 2000 ), service.GetStagePosition() );
      Assert.Equal( 52.5, service.GetFocusPositionUm() );
      // One event per focus move: set to 50, up to 52.5, up to 55, then down to 52.5 with the 2.5
      // µm step.
      Assert.Equal( new[] { 50, 52.5, 55, 52.5 },
        events.Args<FocusPositionUmEventArgs>( "FocusPositionUmChanged", 4 ).Select( e => e.FocusPosition ) );

      // Each request is out of range: x 200000 exceeds 127760, focus 10001 exceeds 10000, and the
      // step is 0. Each raises an error and changes nothing. So the earlier move to (1000, 2000)
      // is the only stage event, and position and focus keep their values.
      service.SetStagePositionUm( 200000, 0 );
      service.SetFocusPositionUm( 10001 );
      service.SetFocusStepUm( 0 );
      Assert.Equal( new[] { "Stage position out of range", "Focus position out of range", "Focus step out of range" },
        Errors( 3 ) );
      Assert.Equal( new Point( 1000, 2000 ),
        events.Args<StagePositionUmEventArgs>( "StagePositionUmChanged" ).Single().StagePosition );
      Assert.Equal( new Point( 1000, 2000 ), service.GetStagePosition() );
      Assert.Equal( 52.5, service.GetFocusPositionUm() );
    }

    [Fact]
    public void StartupSendsTheStateThenStartupDone()
    {
      service.Startup();
      // WaitFor returns every recorded name, so the whole startup sequence and its order must
      // match exactly.
      Assert.Equal( new[] { "StageRangeUmChanged", "ObjectiveChanged", "PixelSizeUmChanged", "PictureSizeUmChanged",
        "MicroscopeLockedChanged", "WellPlateChanged", "PredefinedExperimentsChanged", "StartupDone" },
        events.WaitFor( "StartupDone" ) );
      Assert.Equal( new Size( 127760, 85480 ), events.Args<StageRangeUmEventArgs>( "StageRangeUmChanged" )[0].StageRangeUm );
      // 0.65 µm is the pixel size for objective 0 at binning 1, as the constructor set.
      Assert.Equal( new Size( 0.65, 0.65 ), events.Args<PixelSizeUmEventArgs>( "PixelSizeUmChanged" )[0].PixelSize );
      Assert.False( events.Args<MicroscopeLockedEventArgs>( "MicroscopeLockedChanged" )[0].MicroscopeLockInfo.IsLocked );
    }

    [Fact]
    public void ChannelsCarryTheirSettingsAndUnknownOnesAreRefused()
    {
      Assert.Equal( new List<AcquisitionMode> { AcquisitionMode.Widefield, AcquisitionMode.SpinningDisk },
        service.GetAcquisitionModes() );
      var widefield = service.GetAcquisitionChannels( AcquisitionMode.Widefield );
      Assert.Equal( new[] { "Brightfield", "DAPI", "GFP" }, widefield.Select( c => c.ChannelName ) );
      Assert.Equal( Color.FromRgb( 0, 255, 0 ), widefield[2].ChannelColor );
      Assert.True( widefield[0].IsTransmittedLight && widefield[0].CanTLContrast );
      // Asking for cryo channels gives none, while the non-cryo query gives the same three
      // widefield channels.
      Assert.Empty( service.GetAcquisitionChannelsCryo( AcquisitionMode.Widefield, true ) );
      Assert.Equal( 3, service.GetAcquisitionChannelsCryo( AcquisitionMode.Widefield, false ).Count );
      Assert.Equal( new[] { 0.1, 10000, 0, 100 }, new[] { service.GetExposureMinMs(), service.GetExposureMaxMs(),
        service.GetIntensityMinPercent(), service.GetIntensityMaxPercent() } );

      // Selecting the second spinning-disk channel also switches the current acquisition mode to
      // SpinningDisk.
      var diskGfp = service.GetAcquisitionChannels( AcquisitionMode.SpinningDisk )[1];
      service.SetActiveAcquisitionChannelEx( diskGfp, 250, 30, ContrastEnhancementMethod.Fast );
      Assert.Equal( AcquisitionMode.SpinningDisk, service.GetCurrentAcquisitionMode() );
      Assert.Equal( new[] { 250, 30.0 }, new[] { service.GetExposureMs(), service.GetIntensityPercent() } );
      Assert.Equal( ContrastEnhancementMethod.Fast, service.GetContrastEnhancement() );
      // Valid settings first, then three refused ones: exposure 20000 exceeds the 10000 ms
      // maximum, intensity -1 is below 0, and TwoPhotons is not among the offered modes. The last
      // valid values, 40 ms, 80 % and Slow, stay in place.
      service.SetExposureMs( 40 );
      service.SetIntensityPercent( 80 );
      service.SetContrastEnhancement( ContrastEnhancementMethod.Slow );
      service.SetExposureMs( 20000 );
      service.SetIntensityPercent( -1 );
      service.SetActiveAcquisitionChannel( Channel( "GFP", AcquisitionMode.TwoPhotons ), 10, 10 );
      Assert.Equal( new[] { "Exposure out of range", "Intensity out of range", "Unknown acquisition channel" }, Errors( 3 ) );
      Assert.Equal( new[] { 40, 80.0 }, new[] { service.GetExposureMs(), service.GetIntensityPercent() } );
      Assert.Equal( ContrastEnhancementMethod.Slow, service.GetContrastEnhancement() );
      Assert.Equal( AcquisitionMode.SpinningDisk, service.GetCurrentAcquisitionMode() );

      service.SetShadingCorrectionSaveChoice( ShadingCorrectionSaveChoice.Both );
      Assert.Equal( ShadingCorrectionSaveChoice.Both, service.GetShadingCorrectionSaveChoice() );
      // Brightfield, a transmitted-light channel, cannot be shading-corrected, while the
      // spinning-disk channel can.
      Assert.False( service.CanCorrectAcquisitionChannel( Protocol( Brightfield, 10 ) ) );
      Assert.True( service.CanCorrectAcquisitionChannel( Protocol( diskGfp, 10 ) ) );
    }

    [Fact]
    public void ObjectivesAndCameraSetTheImageGeometry()
    {
      Assert.Equal( 4, service.GetObjectiveCount() );
      var oil = service.GetObjectiveInfo( 2 );
      Assert.Equal( new object[] { "63", ObjectiveImmersion.Oil, false }, new object[] { oil.Magnification, oil.Immersion, oil.Empty } );
      Assert.True( service.GetObjectiveInfo( 3 ).Empty );
      // Slot 3 is empty, so the second selection is refused. The objective stays 2 and only one
      // ObjectiveChanged is sent.
      service.SetObjective( 2 );
      service.SetObjective( 3 );
      Assert.Equal( "Empty objective slot", Errors( 1 ).Single() );
      Assert.Equal( 2, service.GetObjective() );
      Assert.Equal( 2, events.Args<ObjectiveChangedEventArgs>( "ObjectiveChanged" ).Single().Index );
      Assert.Equal( new Size( 0.1, 0.1 ), events.Args<PixelSizeUmEventArgs>( "PixelSizeUmChanged" ).Single().PixelSize );
      // Objective 2 has a 0.1 µm pixel, so the unbinned 2048-pixel picture is 0.1 × 2048 = 204.8
      // µm.
      Assert.Equal( new Size( 0.1 * 2048, 0.1 * 2048 ), events.Args<PictureSizeUmEventArgs>( "PictureSizeUmChanged" ).Single().PictureSize );
      Assert.Equal( new[] { 0.3, 0.6 }, service.GetZStepsForObjective( 2 ) );
      // The Nyquist step for GFP equals the first Z step offered for objective 2. Brightfield gets
      // NaN.
      Assert.Equal( 0.3, service.GetNyquistZStepUm( Gfp ) );
      Assert.True( double.IsNaN( service.GetNyquistZStepUm( Brightfield ) ) );

      // Cleared so that Errors(2) below counts only the camera errors.
      events.Clear();
      Assert.Equal( 4095u, service.GetCameraMaxIntensity() );
      // Binning 2 × 4 raises the maximum intensity by 2 × 4 = 8, to 4095 × 8. The pixel becomes
      // 0.1 × 2 by 0.1 × 4 = 0.2 × 0.4 µm. The window is 1024 chip pixels each way, so the picture
      // is 1024 × 0.1 = 102.4 µm whatever the binning.
      service.SetCameraChipInfo( new ChipInfo( 2, 4, 0, 1024, 1024, 1024 ) );
      events.WaitFor( "CameraMaxIntensityChanged" );
      // Both are refused: binning 3 is not available, and a window from x 1024 with width 1025
      // ends at 2049, past the 2048-pixel chip. The chip keeps the 2 × 4 settings.
      service.SetCameraChipInfo( new ChipInfo( 3, 1, 0, 0, 1024, 1024 ) );
      service.SetCameraChipInfo( new ChipInfo( 1, 1, 1024, 0, 1025, 1024 ) );
      Assert.Equal( 2, Errors( 2 ).Count );
      var chip = service.GetCameraChipInfo();
      Assert.Equal( new[] { 2, 4, 0, 1024, 1024, 1024 }, new[] { chip.HorizontalBinning, chip.VerticalBinning,
        chip.ChipWindowX, chip.ChipWindowY, chip.ChipWindowWidth, chip.ChipWindowHeight } );
      Assert.Equal( 4095u * 8, service.GetCameraMaxIntensity() );
      Assert.Equal( new Size( 0.2, 0.4 ), service.GetPixelSizeUm() );
      Assert.Equal( new Size( 102.4, 102.4 ), service.GetPictureSizeUm() );
      Assert.True( service.IsBinningAvailable( 4, 1 ) );
      Assert.False( service.IsBinningAvailable( 3, 3 ) );
      // The largest window at binning 4 × 4 is the full 2048 pixels; an unavailable binning gives
      // null.
      Assert.Equal( 2048, service.GetMaximumChipWindow( 4, 4 ).ChipWindowWidth );
      Assert.Null( service.GetMaximumChipWindow( 3, 3 ) );

      Assert.Equal( 0.6, service.GetCameraAdvancedParameterValue( CameraParameterEnum.VerticalShiftSpeed ) );
      service.SetCameraAdvancedParameter( CameraParameterEnum.VerticalShiftSpeed, 1.2 );
      Assert.Equal( 1.2, service.GetCameraAdvancedParameterValue( CameraParameterEnum.VerticalShiftSpeed ) );
      Assert.False( service.IsCameraAdvancedParameterAvailable( CameraParameterEnum.VerticalClockVoltageAmplitude ) );
      // An unavailable advanced parameter reads as NaN.
      Assert.True( double.IsNaN( service.GetCameraAdvancedParameterValue( CameraParameterEnum.VerticalClockVoltageAmplitude ) ) );
    }

    [Fact]
    public void MultiChannelTileSetSendsEachTileAndChannelThenCompletes()
    {
      var guid = Guid.NewGuid();
      var protocol = new List<ProtocolAcquisitionChannel> { Protocol( Dapi, 20 ), Protocol( Gfp, 30 ) };
      // A 2 × 2 tile set at (1000, 1000) with 100 µm overlap and two channels gives 4 tiles × 2
      // channels = 8 images. They come after the experiment definition and before the completion
      // and the unlock.
      var images = Run( () => service.AcquireMultiChannelTileSet( 1000, 1000, 3462.4, 3462.4, 2, 2, 100, 100, guid,
        false, 0, protocol, null ) );
      var order = events.WaitFor( "AcquisitionLockedChanged", 2 );
      Assert.Equal( new[] { "AcquisitionLockedChanged", "ExperimentDefined" }.Concat( Enumerable.Repeat( "ImageAcquired", 8 ) )
        .Concat( new[] { "TileSetCompleted", "AcquisitionLockedChanged" } ), order );
      var locks = events.Args<AcquisitionLockedEventArgs>( "AcquisitionLockedChanged" ).Select( e => e.AcquisitionLockInfo ).ToList();
      // The lock carries the acquisition's guid, and its owner is the same text as the microscope
      // model.
      Assert.True( locks[0].IsLocked && locks[0].Guid == guid && locks[0].Owner == "LA service stand-in" );
      Assert.False( locks[1].IsLocked );
      Assert.Equal( guid, events.Args<TileSetCompletedEventArgs>( "TileSetCompleted" ).Single().Guid );

      var defined = events.Args<ExperimentDefinitionEventArgs>( "ExperimentDefined" ).Single();
      var d = defined.FileDimensions.Single();
      Assert.Equal( guid, defined.Guid );
      Assert.Equal( new[] { 2, 2, 1, 1, 2 }, new[] { d.HorizPicCount, d.VertPicCount, d.ZCount, d.TCount, d.CCount } );
      Assert.Equal( new Size( Picture10x, Picture10x ), d.PictureSize_um );
      for ( int i = 0; i < 8; i++ )
      {
        // The channel changes fastest, then x, then y; the tile step is the picture width minus
        // the overlap, 1331.2 − 100 = 1231.2 µm. For i = 5: c = 1, x = 0, y = 1, so Row 0, Column
        // 1, GFP at (1000, 2231.2).
        int x = i / 2 % 2, y = i / 4, c = i % 2;
        var image = images[i];
        Assert.Equal( new[] { x, y, 0, c, 0 }, new[] { image.Indexes.Row, image.Indexes.Column, image.Indexes.Plane,
          image.Indexes.Channel, image.Indexes.TimePoint } );
        Assert.Equal( new Point( 1000 + x * ( Picture10x - 100 ), 1000 + y * ( Picture10x - 100 ) ), image.Position.StagePosition );
        Assert.Equal( protocol[c].Channel.ChannelName, image.ChannelDescr.ChannelName );
        Assert.Equal( guid, image.Guid );
        Assert.True( File.Exists( image.FilePath ) );
      }
    }

    [Fact]
    public void ZStacksTimeLapsesAndShadingChoiceGiveTheirImages()
    {
      var stack = Run( () => service.AcquireZStack(
        new ZStackInfo { NbPlanes = 3, ZStartPositionUm = 10, ZStepUm = 0.5, ZReturnPositionUm = 20 }, Guid.NewGuid() ) );
      // Plane i sits at start + i × step: 10, 10.5, 11. Afterwards the focus goes to the return
      // position, 20.
      Assert.Equal( new[] { 10, 10.5, 11 }, stack.Select( i => i.Position.FocusPosition ) );
      Assert.Equal( new[] { 0, 1, 2 }, stack.Select( i => i.Indexes.Plane ) );
      Assert.Equal( 20, service.GetFocusPositionUm() );

      var lapse = Run( () => service.AcquireTimeLapse( 3, 100, null, Guid.NewGuid() ) );
      Assert.Equal( new[] { 0, 1, 2 }, lapse.Select( i => i.Indexes.TimePoint ) );
      // Three time points 100 ms apart put the third at least 200 ms after the first.
      Assert.True( lapse[2].Position.AcquisitionTime >= 200 );
      // Count 0 returns the recorded names at once: a plain time lapse sends no TileSetCompleted.
      Assert.DoesNotContain( "TileSetCompleted", events.WaitFor( "TileSetCompleted", 0 ) );

      // The last plane, 9999 + 2 × 1 = 10001, would exceed the 10000 µm focus maximum, so the
      // whole stack is refused.
      service.AcquireZStack( new ZStackInfo { NbPlanes = 3, ZStartPositionUm = 9999, ZStepUm = 1 }, Guid.NewGuid() );
      Assert.Equal( "Z-stack out of the focus range", Errors( 1 ).Single() );

      // With Corrected only, a single image sends a CorrectedImageAcquired and no ImageAcquired.
      // With Both it sends one of each, and the corrected image keeps the requested position.
      service.SetShadingCorrectionSaveChoice( ShadingCorrectionSaveChoice.Corrected );
      Assert.Empty( Run( () => service.AcquireSingleImage( Guid.NewGuid() ) ) );
      Assert.Single( events.Args<ImageAcquiredEventArgs>( "CorrectedImageAcquired" ) );
      service.SetShadingCorrectionSaveChoice( ShadingCorrectionSaveChoice.Both );
      Assert.Single( Run( () => service.AcquireSingleImageAtPosition( Guid.NewGuid(), 500, 600 ) ) );
      Assert.Equal( new Point( 500, 600 ), events.Args<ImageAcquiredEventArgs>( "CorrectedImageAcquired" ).Single().Position.StagePosition );
    }

    [Fact]
    public void TimingIsTheIntervalOrTheExposuresOfOneTimePointWhicheverIsLonger()
    {
      var stack = new ZStackInfo { NbPlanes = 3, ZStartPositionUm = 0, ZStepUm = 1 };
      var protocol = new List<ProtocolAcquisitionChannel> { Protocol( Dapi, 20 ), Protocol( Gfp, 30 ) };
      service.Validate5DTileSetTiming( 0, 0, 2000, 2000, 2, 2, 0, 0, Guid.NewGuid(), stack, protocol, 5, 100 );
      service.Validate5DTileSetTiming( 0, 0, 2000, 2000, 2, 2, 0, 0, Guid.NewGuid(), stack, protocol, 5, 1000 );
      service.ValidateTimeLapseTiming( 5, 10, null, Guid.NewGuid() );
      // Exposures of one time point are 4 tiles × 3 planes × (20 + 30) ms = 600 ms, which is
      // longer than the 100 ms interval but shorter than 1000 ms. The time lapse uses the
      // constructor's 100 ms Brightfield exposure, which beats its 10 ms interval.
      Assert.Equal( new[] { 4 * 3 * 50.0, 1000, 100 }, events.Args<double>( "TimeIntervalUpdated", 3 ) );
    }

    [Fact]
    public void TheAcquisitionLockHoldsOneAcquisitionUntilItEndsOrIsStopped()
    {
      var guid = Guid.NewGuid();
      // One 1331 µm tile over 100 time points 1000 ms apart keeps the acquisition running while
      // the lock is tested.
      service.Acquire5DTileSet( 0, 0, 1331, 1331, 1, 1, 0, 0, guid, null, null, 100, 1000 );
      events.WaitFor( "ImageAcquired" );
      var held = service.GetAcquisitionLocked();
      Assert.True( held.IsLocked && held.Guid == guid );
      service.AcquireSingleImage( Guid.NewGuid() );
      Assert.Equal( "An acquisition is already running", Errors( 1 ).Single() );
      // Stopping a live stream does not end a tile set; only StopAcquisition does. It then ends
      // after one image, with no TileSetCompleted.
      service.StopLiveStream();
      Assert.True( service.GetAcquisitionLocked().IsLocked );
      service.StopAcquisition();
      var order = events.WaitFor( "AcquisitionLockedChanged", 2 );
      Assert.Single( order, e => e == "ImageAcquired" );
      Assert.DoesNotContain( "TileSetCompleted", order );
      Assert.False( service.GetAcquisitionLocked().IsLocked );

      service.SetExposureMs( 10 );
      events.Clear();
      // A live stream runs until it is stopped; stopping it releases the lock, which gives the
      // second lock change.
      service.StartLiveStream( Guid.NewGuid() );
      events.WaitFor( "ImageAcquired", 3 );
      service.StopLiveStream();
      events.WaitFor( "AcquisitionLockedChanged", 2 );
      Assert.False( service.GetAcquisitionLocked().IsLocked );
    }

    [Fact]
    public void WellsAreFoundFocusedAndAcquired()
    {
      Assert.Equal( new[] { 8, 12 }, new[] { service.GetWellPlate().RowCount, service.GetWellPlate().ColumnCount } );
      // Wells are 9000 µm apart: column 2 moves x by 2 × 9000 from 14380, and row 1 moves y by
      // 9000 from 11240. Row 8 is outside the 8 rows, so it gives NaN and an error.
      Assert.Equal( new Point( 14380 + 2 * 9000, 11240 + 9000 ), service.GetWellStagePosition_um( new Well( 1, 2 ) ) );
      Assert.True( double.IsNaN( service.GetWellStagePosition_um( new Well( 8, 0 ) ).X ) );
      Assert.Equal( "Well out of the plate", Errors( 1 ).Single() );

      service.SetFocusPositionUm( 500 );
      Run( () => service.FindFocusInWells( new List<Well> { new Well( 0, 0 ), new Well( 1, 2 ), new Well( 7, 11 ) }, 5,
        Guid.NewGuid() ) );
      // The search range of 5 around the current 500 visits 495 and 505, then settles on 500, for
      // each of the three wells. Wells not searched keep NaN.
      Assert.Equal( new[] { 495, 505, 500.0, 495, 505, 500, 495, 505, 500 },
        events.Args<FocusPositionUmEventArgs>( "FocusPositionUmChanged" ).Select( e => e.FocusPosition ) );
      Assert.Equal( 500, service.GetWellFocusPosition_um( new Well( 1, 2 ) ) );
      Assert.Equal( 500, service.GetWellFocusPosition_um( new Well( 7, 11 ) ) );
      Assert.True( double.IsNaN( service.GetWellFocusPosition_um( new Well( 2, 2 ) ) ) );
      service.SetFocusPositionUm( 700 );
      // Moving to a well also applies its stored focus, replacing the 700 set just before.
      service.MoveStageToWell( new Well( 0, 0 ) );
      Assert.Equal( new Point( 14380, 11240 ), service.GetStagePosition() );
      Assert.Equal( 500, service.GetFocusPositionUm() );

      service.SetFocusPositionUm( 700 );
      var plateFolder = Path.Combine( folder, "plate" );
      // With a NaN focus, the overview images use the well's stored 500 rather than the current
      // 700, and they are written to the given folder.
      var overview = Run( () => service.AcquireWellPlateOverview( new XYZPosition( new Point( 14380, 11240 ), double.NaN ),
        2, 1, 0, 0, 1, 1, 1, Guid.NewGuid(), null, plateFolder ) );
      Assert.Equal( new[] { 500, 500.0 }, overview.Select( i => i.Position.FocusPosition ) );
      Assert.All( overview, i => Assert.Equal( plateFolder, Path.GetDirectoryName( i.FilePath ) ) );
      Assert.Single( events.Args<TileSetCompletedEventArgs>( "TileSetCompleted" ) );

      service.ResetAllWellsFocus();
      Assert.True( double.IsNaN( service.GetWellFocusPosition_um( new Well( 1, 2 ) ) ) );
      // With every coordinate NaN, the images are taken where the overview left the stage, at
      // focus 500, even though the well foci were just reset. Each time point takes the channels
      // in protocol order.
      var lapse = Run( () => service.AcquireWellPlateTimeLapse( new XYZPosition( new Point( double.NaN, double.NaN ), double.NaN ),
        Guid.NewGuid(), new List<ProtocolAcquisitionChannel> { Protocol( Dapi, 20 ), Protocol( Gfp, 30 ) }, 2, true, plateFolder ) );
      Assert.Equal( new[] { "DAPI", "GFP", "DAPI", "GFP" }, lapse.Select( i => i.ChannelDescr.ChannelName ) );
      Assert.All( lapse, i => Assert.Equal( new Point( 14380, 11240 ), i.Position.StagePosition ) );
      Assert.All( lapse, i => Assert.Equal( 500, i.Position.FocusPosition ) );
    }

    [Fact]
    public void ButtonsWriteToTheStatusBoardWhichReportsOnlyWhileActive()
    {
      Assert.Equal( 2, service.GetCustomButtonCount() );
      var lamp = service.GetCustomButton( 0 );
      Assert.Equal( new object[] { 101, "Lamp", 16, 16 }, new object[] { lamp.Tag, lamp.TooltipText, lamp.Image.Width, lamp.Image.Height } );
      Assert.Equal( 2, service.GetInfoBoardCount() );
      Assert.Equal( "Status", service.GetInfoBoard( 0 ).Label );

      // The first press is written to the board while it is inactive and not sent. Activating the
      // board sends its text, "Lamp pressed", and the 102 press while active sends "Shutter
      // pressed". The press after deactivation sends nothing, and tag 7 is an error.
      service.PressCustomButton( 101 );
      service.ActivateInfoBoard( 0, true );
      Assert.True( service.GetInfoBoard( 0 ).Active );
      service.PressCustomButton( 102 );
      service.ActivateInfoBoard( 0, false );
      service.PressCustomButton( 101 );
      service.PressCustomButton( 7 );
      Assert.Equal( "Unknown button tag", Errors( 1 ).Single() );
      Assert.Equal( new[] { "Lamp pressed", "Shutter pressed" },
        events.Args<InfoBoardEventArgs>( "InfoBoardChanged" ).Select( e => e.Message ) );
      Assert.All( events.Args<InfoBoardEventArgs>( "InfoBoardChanged" ), e => Assert.Equal( 1, e.Tag ) );
    }

    [Fact]
    public void TiltCorrectionMakesTheFocusFollowTheCalibratedPlane()
    {
      Assert.True( service.CanCorrectTilt() );
      // The plane through these points is z = 100 + 0.01x + 0.02y, so at (2000, 3000): 100 + 20 +
      // 60 = 180.
      service.CalibrateTilt( new XYZPosition( new Point( 0, 0 ), 100 ), new XYZPosition( new Point( 1000, 0 ), 110 ),
        new XYZPosition( new Point( 0, 1000 ), 120 ) );
      service.UseTiltCorrection( true );
      service.SetStagePositionUm( 2000, 3000 );
      Assert.Equal( 180, service.GetFocusPositionUm(), 9 );
      // Points on one line define no plane, so the calibration is refused and the first plane
      // stays: at (0, 0) the focus is 100.
      service.CalibrateTilt( new XYZPosition( new Point( 0, 0 ), 0 ), new XYZPosition( new Point( 1, 1 ), 1 ),
        new XYZPosition( new Point( 2, 2 ), 2 ) );
      Assert.Equal( "Tilt points are in a line", Errors( 1 ).Single() );
      service.SetStagePositionUm( 0, 0 );
      Assert.Equal( 100, service.GetFocusPositionUm(), 9 );
    }

    [Fact]
    public void PredefinedExperimentsRunOrAreOnlyDefined()
    {
      Assert.Equal( new[] { "Overview", "ZStack" }, service.GetPredefinedExperiments() );
      Assert.Equal( 4, Run( () => service.ExecutePredefinedExperiment( "Overview" ) ).Count );
      Assert.Single( events.Args<TileSetCompletedEventArgs>( "TileSetCompleted" ) );

      events.Clear();
      // Editing sends only an ExperimentDefined, with 5 planes, and acquires nothing. WaitFor
      // returning exactly two names shows that.
      service.EditPredefinedExperiment( "ZStack" );
      service.ExecutePredefinedExperiment( "Timelapse" );
      Assert.Equal( "Unknown predefined experiment", Errors( 1 ).Single() );
      Assert.Equal( new[] { "ExperimentDefined", "ErrorHappened" }, events.WaitFor( "ErrorHappened" ) );
      Assert.Equal( 5, events.Args<ExperimentDefinitionEventArgs>( "ExperimentDefined" ).Single().FileDimensions[0].ZCount );
    }

    [Fact]
    public void InstrumentInformationNavigationCameraAndRecalibration()
    {
      Assert.Equal( "LA service stand-in", service.GetMicroscopeModel() );
      // The reported version is the assembly version of LaService.
      Assert.Equal( typeof( LaService ).Assembly.GetName().Version, service.GetSoftwareVersion() );
      Assert.False( service.GetMicroscopeLocked().IsLocked );
      Assert.False( service.GetAcquisitionLocked().IsLocked );
      Assert.True( service.HasInterlock() );
      service.ResetInterlock();
      service.RecalibrateMicroscope();
      Assert.Equal( new[] { "MicroscopeRecalibrationDone" }, events.WaitFor( "MicroscopeRecalibrationDone" ) );

      Assert.True( service.IsNavCamPresent() );
      service.AcquireNavCamOverview();
      var overview = events.Args<NavCamOverviewAcquiredEventArgs>( "NavCamOverviewAcquired" ).Single();
      // The navigation overview covers the whole 127760 × 85480 µm stage range from the origin.
      Assert.Equal( new[] { 0, 0, 127760, 85480.0 },
        new[] { overview.TopLeftX_um, overview.TopLeftY_um, overview.BottomRightX_um, overview.BottomRightY_um } );
      Assert.True( File.Exists( overview.FilePath ) );
    }
  }
}
