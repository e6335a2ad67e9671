// Stand-in for the microscope's LA service. The real service commands the microscope hardware
// (stage, focus drive, camera, light sources, turret) and is not rebuilt here. This one keeps what
// is set, answers from that state and a small fixed configuration, and sends the callbacks that
// the contract names; its images are blank 16 x 16 TIFF files.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Rendario.Applications.Perseus.La.Interfaces;
using Color = System.Windows.Media.Color;
using ErrorEventArgs = Rendario.Applications.Perseus.La.Interfaces.ErrorEventArgs;
using Size = System.Windows.Size;
using Point = System.Windows.Point;

namespace La.StandIn
{
  [ServiceBehavior( InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple )]
  public class LaService : ILaService
  {
    const string Name = "LA service stand-in";
    const double FocusMin = 0, FocusMax = 10000, FocusResolution = 0.01;
    const double ExposureMin = 0.1, ExposureMax = 10000, IntensityMin = 0, IntensityMax = 100;
    const int ChipSize = 2048, PlateRows = 8, PlateColumns = 12;
    const double WellPitch = 9000;
    static readonly Size StageRange = new Size( 127760, 85480 );
    static readonly Point WellA1 = new Point( 14380, 11240 );
    static readonly int[] Binnings = { 1, 2, 4 };

    class Objective
    {
      public ObjectiveInfo Info;
      public double PixelUm;
      public List<double> ZSteps = new List<double>();
    }

    class ChannelState
    {
      public AcquisitionChannel Descr;
      public double ExposureMs = 100, IntensityPercent = 50;
      public ContrastEnhancementMethod Contrast;
    }

    class Board
    {
      public InfoBoardDescr Descr;
      public string Message = "";
    }

    readonly Objective[] objectives =
    {
      NewObjective( "10", Color.FromRgb( 255, 255, 0 ), ObjectiveImmersion.Air, 0.65, 4, 8 ),
      NewObjective( "20", Color.FromRgb( 0, 255, 0 ), ObjectiveImmersion.Air, 0.325, 2, 4 ),
      NewObjective( "63", Color.FromRgb( 0, 0, 255 ), ObjectiveImmersion.Oil, 0.1, 0.3, 0.6 ),
      new Objective { Info = new ObjectiveInfo { Empty = true } }
    };

    readonly ChannelState[] channels =
    {
      NewChannel( "Brightfield", AcquisitionMode.Widefield, Color.FromRgb( 255, 255, 255 ), true ),
      NewChannel( "DAPI", AcquisitionMode.Widefield, Color.FromRgb( 0, 0, 255 ), false ),
      NewChannel( "GFP", AcquisitionMode.Widefield, Color.FromRgb( 0, 255, 0 ), false ),
      NewChannel( "DAPI", AcquisitionMode.SpinningDisk, Color.FromRgb( 0, 0, 255 ), false ),
      NewChannel( "GFP", AcquisitionMode.SpinningDisk, Color.FromRgb( 0, 255, 0 ), false )
    };

    readonly ButtonDescr[] buttons =
    {
      new ButtonDescr { Tag = 101, TooltipText = "Lamp", Image = new Bitmap( 16, 16 ) },
      new ButtonDescr { Tag = 102, TooltipText = "Shutter", Image = new Bitmap( 16, 16 ) }
    };

    readonly Board[] boards =
    {
      new Board { Descr = new InfoBoardDescr { Tag = 1, Label = "Status" } },
      new Board { Descr = new InfoBoardDescr { Tag = 2, Label = "Stage" } }
    };

    readonly Dictionary<string, ILaServiceCallback> clients = new Dictionary<string, ILaServiceCallback>();
    readonly Dictionary<Point, double> wellFocus = new Dictionary<Point, double>();
    readonly ManualResetEvent stop = new ManualResetEvent( false );
    readonly object sync = new object();
    readonly string outputFolder;
    Point stage;
    double focus, focusStep = 1, verticalShiftSpeed = 0.6;
    int objective, imageCount;
    ChipInfo chip = new ChipInfo( 1, 1, 0, 0, ChipSize, ChipSize );
    ChannelState active;
    ShadingCorrectionSaveChoice shadingChoice;
    double[] tilt;
    bool useTilt, acquiring;
    Guid acquisitionGuid, liveGuid;

    public LaService( string outputFolder )
    {
      this.outputFolder = outputFolder;
      active = channels[0];
    }

    static Objective NewObjective( string magnification, Color color, ObjectiveImmersion immersion, double pixelUm,
      params double[] zSteps )
    {
      return new Objective
      {
        Info = new ObjectiveInfo { Magnification = magnification, MagColor = color, Immersion = immersion },
        PixelUm = pixelUm, ZSteps = zSteps.ToList()
      };
    }

    static ChannelState NewChannel( string name, AcquisitionMode mode, Color color, bool transmitted )
    {
      return new ChannelState
      {
        Descr = new AcquisitionChannel
        {
          ChannelName = name, Mode = mode, ChannelColor = color, IsTransmittedLight = transmitted, CanTLContrast = transmitted
        }
      };
    }

    #region Clients and events

    /// <summary>
    /// Every call remembers its client by its session, so that the events reach it.
    /// </summary>
    void Remember()
    {
      var context = OperationContext.Current;
      lock ( clients )
      {
        clients[context.SessionId] = context.GetCallbackChannel<ILaServiceCallback>();
      }
    }

    /// <summary>
    /// Sends an event to every remembered client; a client whose channel is closed is dropped.
    /// </summary>
    void Send( Action<ILaServiceCallback> send )
    {
      KeyValuePair<string, ILaServiceCallback>[] targets;
      lock ( clients )
      {
        targets = clients.ToArray();
      }
      foreach ( var client in targets )
      {
        try
        {
          if ( ( (ICommunicationObject)client.Value ).State == CommunicationState.Opened )
          {
            send( client.Value );
            continue;
          }
        }
        catch ( Exception )
        {
        }
        lock ( clients )
        {
          clients.Remove( client.Key );
        }
      }
    }

    /// <summary>
    /// Returns ok; when it is false, sends ErrorHappened with the error text.
    /// </summary>
    bool Check( bool ok, string error )
    {
      if ( !ok )
      {
        Send( c => c.ErrorHappened( new ErrorEventArgs( error ) ) );
      }
      return ok;
    }

    bool InList( int index, int count, string what )
    {
      return Check( index >= 0 && index < count, what + " index out of range" );
    }

    #endregion

    #region Stage and focus

    static bool InStage( Point p )
    {
      return p.X >= 0 && p.X <= StageRange.Width && p.Y >= 0 && p.Y <= StageRange.Height;
    }

    static bool InFocus( double z )
    {
      return z >= FocusMin && z <= FocusMax;
    }

    bool MoveStage( Point p )
    {
      if ( !Check( InStage( p ), "Stage position out of range" ) )
      {
        return false;
      }
      stage = p;
      Send( c => c.StagePositionUmChanged( new StagePositionUmEventArgs( p ) ) );
      return !useTilt || MoveFocus( tilt[0] * p.X + tilt[1] * p.Y + tilt[2] );
    }

    bool MoveFocus( double z )
    {
      if ( !Check( InFocus( z ), "Focus position out of range" ) )
      {
        return false;
      }
      focus = z;
      Send( c => c.FocusPositionUmChanged( new FocusPositionUmEventArgs( z ) ) );
      return true;
    }

    /// <summary>
    /// Steps the focus zStepUm down and up around the current focus, then returns to it.
    /// </summary>
    bool Autofocus( double zStepUm )
    {
      var z = focus;
      return Check( zStepUm > 0 && InFocus( z - zStepUm ) && InFocus( z + zStepUm ), "Autofocus range out of the focus range" )
        && MoveFocus( z - zStepUm ) && MoveFocus( z + zStepUm ) && MoveFocus( z );
    }

    public void SetStagePositionUm( double x, double y )
    {
      Remember();
      MoveStage( new Point( x, y ) );
    }

    public Point GetStagePosition()
    {
      Remember();
      return stage;
    }

    public Size GetStageRangeUm()
    {
      Remember();
      return StageRange;
    }

    public double GetFocusMinimumUm()
    {
      Remember();
      return FocusMin;
    }

    public double GetFocusMaximumUm()
    {
      Remember();
      return FocusMax;
    }

    public double GetFocusResolutionUm()
    {
      Remember();
      return FocusResolution;
    }

    public double GetFocusPositionUm()
    {
      Remember();
      return focus;
    }

    public void SetFocusPositionUm( double z )
    {
      Remember();
      MoveFocus( z );
    }

    public void SetFocusStepUm( double step )
    {
      Remember();
      if ( Check( step >= FocusResolution && step <= FocusMax - FocusMin, "Focus step out of range" ) )
      {
        focusStep = step;
      }
    }

    public void FocusStepUp()
    {
      Remember();
      MoveFocus( focus + focusStep );
    }

    public void FocusStepDown()
    {
      Remember();
      MoveFocus( focus - focusStep );
    }

    public void StartAutofocus( double zStepUm )
    {
      Remember();
      Autofocus( zStepUm );
    }

    #endregion

    #region Objectives and camera

    Size PixelSize()
    {
      var pixel = objectives[objective].PixelUm;
      return new Size( pixel * chip.HorizontalBinning, pixel * chip.VerticalBinning );
    }

    Size PictureSize()
    {
      var pixel = objectives[objective].PixelUm;
      return new Size( pixel * chip.ChipWindowWidth, pixel * chip.ChipWindowHeight );
    }

    static bool BinningAvailable( int horizBin, int vertBin )
    {
      return Binnings.Contains( horizBin ) && Binnings.Contains( vertBin );
    }

    uint MaxIntensity()
    {
      return (uint)( 4095 * chip.HorizontalBinning * chip.VerticalBinning );
    }

    void SendSizes( ILaServiceCallback c )
    {
      c.PixelSizeUmChanged( new PixelSizeUmEventArgs( PixelSize() ) );
      c.PictureSizeUmChanged( new PictureSizeUmEventArgs( PictureSize() ) );
    }

    public Size GetPictureSizeUm()
    {
      Remember();
      return PictureSize();
    }

    public Size GetPixelSizeUm()
    {
      Remember();
      return PixelSize();
    }

    public int GetObjectiveCount()
    {
      Remember();
      return objectives.Length;
    }

    public ObjectiveInfo GetObjectiveInfo( int index )
    {
      Remember();
      return InList( index, objectives.Length, "Objective" ) ? objectives[index].Info : null;
    }

    public int GetObjective()
    {
      Remember();
      return objective;
    }

    public void SetObjective( int index )
    {
      Remember();
      if ( InList( index, objectives.Length, "Objective" ) && Check( !objectives[index].Info.Empty, "Empty objective slot" ) )
      {
        objective = index;
        Send( c =>
        {
          c.ObjectiveChanged( new ObjectiveChangedEventArgs( index ) );
          SendSizes( c );
        } );
      }
    }

    public List<double> GetZStepsForObjective( int objIndex )
    {
      Remember();
      return InList( objIndex, objectives.Length, "Objective" ) ? objectives[objIndex].ZSteps : null;
    }

    public double GetNyquistZStepUm( AcquisitionChannel currentChannel )
    {
      Remember();
      var channel = Find( currentChannel );
      return channel == null || channel.Descr.IsTransmittedLight ? double.NaN : objectives[objective].ZSteps.Min();
    }

    public uint GetCameraMaxIntensity()
    {
      Remember();
      return MaxIntensity();
    }

    public ChipInfo GetCameraChipInfo()
    {
      Remember();
      return chip;
    }

    public void SetCameraChipInfo( ChipInfo c )
    {
      Remember();
      if ( !Check( c != null && BinningAvailable( c.HorizontalBinning, c.VerticalBinning )
        && c.ChipWindowX >= 0 && c.ChipWindowY >= 0 && c.ChipWindowWidth > 0 && c.ChipWindowHeight > 0
        && c.ChipWindowX + c.ChipWindowWidth <= ChipSize && c.ChipWindowY + c.ChipWindowHeight <= ChipSize,
        "Binning or chip window out of range" ) )
      {
        return;
      }
      var binningChanged = c.HorizontalBinning != chip.HorizontalBinning || c.VerticalBinning != chip.VerticalBinning;
      chip = c;
      Send( SendSizes );
      if ( binningChanged )
      {
        Send( cb => cb.CameraMaxIntensityChanged() );
      }
    }

    public ChipInfo GetMaximumChipWindow( int horizBin, int vertBin )
    {
      Remember();
      return BinningAvailable( horizBin, vertBin ) ? new ChipInfo( horizBin, vertBin, 0, 0, ChipSize, ChipSize ) : null;
    }

    public bool IsBinningAvailable( int horizBin, int vertBin )
    {
      Remember();
      return BinningAvailable( horizBin, vertBin );
    }

    public void SetCameraAdvancedParameter( CameraParameterEnum paramName, double paramValue )
    {
      Remember();
      if ( Check( IsCameraAdvancedParameterAvailable( paramName ), "Camera parameter not available" ) )
      {
        verticalShiftSpeed = paramValue;
      }
    }

    public bool IsCameraAdvancedParameterAvailable( CameraParameterEnum paramName )
    {
      Remember();
      return paramName == CameraParameterEnum.VerticalShiftSpeed;
    }

    public double GetCameraAdvancedParameterValue( CameraParameterEnum paramName )
    {
      Remember();
      return Check( IsCameraAdvancedParameterAvailable( paramName ), "Camera parameter not available" )
        ? verticalShiftSpeed : double.NaN;
    }

    #endregion

    #region Channels, exposure, intensity, contrast, shading

    ChannelState Find( AcquisitionChannel c )
    {
      var found = c == null ? null : channels.FirstOrDefault( s => s.Descr.ChannelName == c.ChannelName && s.Descr.Mode == c.Mode );
      Check( found != null, "Unknown acquisition channel" );
      return found;
    }

    bool CheckExposure( double exposureMs )
    {
      return Check( exposureMs >= ExposureMin && exposureMs <= ExposureMax, "Exposure out of range" );
    }

    bool CheckIntensity( double intensityPercent )
    {
      return Check( intensityPercent >= IntensityMin && intensityPercent <= IntensityMax, "Intensity out of range" );
    }

    public double GetExposureMinMs()
    {
      Remember();
      return ExposureMin;
    }

    public double GetExposureMaxMs()
    {
      Remember();
      return ExposureMax;
    }

    public double GetExposureMs()
    {
      Remember();
      return active.ExposureMs;
    }

    public void SetExposureMs( double exposure )
    {
      Remember();
      if ( CheckExposure( exposure ) )
      {
        active.ExposureMs = exposure;
      }
    }

    public double GetIntensityMinPercent()
    {
      Remember();
      return IntensityMin;
    }

    public double GetIntensityMaxPercent()
    {
      Remember();
      return IntensityMax;
    }

    public double GetIntensityPercent()
    {
      Remember();
      return active.IntensityPercent;
    }

    public void SetIntensityPercent( double intensity )
    {
      Remember();
      if ( CheckIntensity( intensity ) )
      {
        active.IntensityPercent = intensity;
      }
    }

    public ContrastEnhancementMethod GetContrastEnhancement()
    {
      Remember();
      return active.Contrast;
    }

    public void SetContrastEnhancement( ContrastEnhancementMethod method )
    {
      Remember();
      active.Contrast = method;
    }

    public List<AcquisitionMode> GetAcquisitionModes()
    {
      Remember();
      return channels.Select( c => c.Descr.Mode ).Distinct().ToList();
    }

    public AcquisitionMode GetCurrentAcquisitionMode()
    {
      Remember();
      return active.Descr.Mode;
    }

    public List<AcquisitionChannel> GetAcquisitionChannels( AcquisitionMode mode )
    {
      Remember();
      return channels.Where( c => c.Descr.Mode == mode ).Select( c => c.Descr ).ToList();
    }

    public List<AcquisitionChannel> GetAcquisitionChannelsCryo( AcquisitionMode mode, bool cryo )
    {
      Remember();
      return cryo ? new List<AcquisitionChannel>() : GetAcquisitionChannels( mode );
    }

    bool Activate( AcquisitionChannel c, double exposureMs, double intensityPercent )
    {
      var channel = Find( c );
      if ( channel == null || !CheckExposure( exposureMs ) || !CheckIntensity( intensityPercent ) )
      {
        return false;
      }
      active = channel;
      channel.ExposureMs = exposureMs;
      channel.IntensityPercent = intensityPercent;
      return true;
    }

    public void SetActiveAcquisitionChannel( AcquisitionChannel c, double exposureMs, double intensityPercent )
    {
      Remember();
      Activate( c, exposureMs, intensityPercent );
    }

    public void SetActiveAcquisitionChannelEx( AcquisitionChannel c, double exposureMs, double intensityPercent,
      ContrastEnhancementMethod contrastMethod )
    {
      Remember();
      if ( Activate( c, exposureMs, intensityPercent ) )
      {
        active.Contrast = contrastMethod;
      }
    }

    public void SetShadingCorrectionSaveChoice( ShadingCorrectionSaveChoice choice )
    {
      Remember();
      shadingChoice = choice;
    }

    public ShadingCorrectionSaveChoice GetShadingCorrectionSaveChoice()
    {
      Remember();
      return shadingChoice;
    }

    public bool CanCorrectAcquisitionChannel( ProtocolAcquisitionChannel c )
    {
      Remember();
      var channel = Find( c?.Channel );
      return channel != null && !channel.Descr.IsTransmittedLight;
    }

    #endregion

    #region Acquisitions

    /// <summary>
    /// The corners and tile counts of an acquisition; TCount holds its time points.
    /// </summary>
    static ExternExperimentFileDimensions Area( double x1, double y1, double x2, double y2, int horizPicCount,
      int vertPicCount, double overlapX, double overlapY, int iterations )
    {
      return new ExternExperimentFileDimensions
      {
        X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, HorizPicCount = horizPicCount, VertPicCount = vertPicCount,
        OverlapX = overlapX, OverlapY = overlapY, TCount = iterations
      };
    }

    /// <summary>
    /// One picture at xy (the stage position when NaN).
    /// </summary>
    ExternExperimentFileDimensions AreaAt( Point xy, int iterations )
    {
      if ( double.IsNaN( xy.X ) || double.IsNaN( xy.Y ) )
      {
        xy = stage;
      }
      var picture = PictureSize();
      return Area( xy.X, xy.Y, xy.X + picture.Width, xy.Y + picture.Height, 1, 1, 0, 0, iterations );
    }

    Point Tile( ExternExperimentFileDimensions area, int x, int y )
    {
      var picture = PictureSize();
      return new Point( area.X1 + x * ( picture.Width - area.OverlapX ), area.Y1 + y * ( picture.Height - area.OverlapY ) );
    }

    /// <summary>
    /// Checks an acquisition and gives the channel of each of its images with its protocol (null
    /// for the active channel); null, after ErrorHappened, when it can't run.
    /// </summary>
    List<Tuple<ChannelState, ProtocolAcquisitionChannel>> Prepare( ExternExperimentFileDimensions area, ZStackInfo stack,
      List<ProtocolAcquisitionChannel> protocol )
    {
      if ( !Check( area.HorizPicCount >= 1 && area.VertPicCount >= 1 && area.TCount >= 1, "Counts must be at least 1" )
        || !Check( InStage( Tile( area, 0, 0 ) ) && InStage( Tile( area, area.HorizPicCount - 1, area.VertPicCount - 1 ) ),
          "Tiles out of the stage range" )
        || !Check( stack == null || stack.NbPlanes >= 1 && InFocus( stack.ZStartPositionUm ) && InFocus( stack.ZReturnPositionUm )
          && InFocus( stack.ZStartPositionUm + ( stack.NbPlanes - 1 ) * stack.ZStepUm ), "Z-stack out of the focus range" ) )
      {
        return null;
      }
      var list = new List<Tuple<ChannelState, ProtocolAcquisitionChannel>>();
      if ( protocol == null || protocol.Count == 0 )
      {
        list.Add( Tuple.Create( active, (ProtocolAcquisitionChannel)null ) );
        return list;
      }
      foreach ( var p in protocol )
      {
        var channel = Find( p.Channel );
        if ( channel == null || !CheckExposure( p.ExposureTimeMs ) || !CheckIntensity( p.IntensityPercent ) )
        {
          return null;
        }
        list.Add( Tuple.Create( channel, p ) );
      }
      return list;
    }

    ExternExperimentFileDimensions Describe( ExternExperimentFileDimensions area, ZStackInfo stack, int channelCount )
    {
      area.ZCount = stack?.NbPlanes ?? 1;
      area.CCount = channelCount;
      area.PictureSize_um = PictureSize();
      area.PixelSize_um = PixelSize();
      area.MaxIntensity = MaxIntensity();
      return area;
    }

    /// <summary>
    /// Takes the acquisition lock and runs work on a background thread; the lock is released when
    /// it ends. StopAcquisition sets the stop event that work watches.
    /// </summary>
    void Begin( Guid guid, Action work )
    {
      lock ( sync )
      {
        if ( !Check( !acquiring, "An acquisition is already running" ) )
        {
          return;
        }
        acquiring = true;
        acquisitionGuid = guid;
        stop.Reset();
      }
      Send( c => c.AcquisitionLockedChanged( new AcquisitionLockedEventArgs( AcquisitionLock() ) ) );
      ThreadPool.QueueUserWorkItem( _ =>
      {
        try
        {
          work();
        }
        finally
        {
          lock ( sync )
          {
            acquiring = false;
          }
          Send( c => c.AcquisitionLockedChanged( new AcquisitionLockedEventArgs( AcquisitionLock() ) ) );
        }
      } );
    }

    AcquisitionLockInfo AcquisitionLock()
    {
      lock ( sync )
      {
        return acquiring ? new AcquisitionLockInfo( true, Name, acquisitionGuid ) : new AcquisitionLockInfo( false, null );
      }
    }

    string WriteImage( string folder, Guid guid )
    {
      Directory.CreateDirectory( folder );
      var path = Path.Combine( folder, guid.ToString( "N" ) + "_" + Interlocked.Increment( ref imageCount ) + ".tif" );
      using ( var blank = new Bitmap( 16, 16 ) )
      {
        blank.Save( path, ImageFormat.Tiff );
      }
      return path;
    }

    void SendImage( string folder, Guid guid, ImagePosition position, ImageIndexes indexes, AcquisitionChannel channel )
    {
      var e = new ImageAcquiredEventArgs( WriteImage( folder, guid ), position, 0, 0, guid, indexes, channel );
      if ( shadingChoice != ShadingCorrectionSaveChoice.Corrected )
      {
        Send( c => c.ImageAcquired( e ) );
      }
      if ( shadingChoice != ShadingCorrectionSaveChoice.Raw )
      {
        Send( c => c.CorrectedImageAcquired( e ) );
      }
    }

    /// <summary>
    /// Sends ExperimentDefined, then one image per tile x plane x channel x time point; the focus
    /// then goes to the z-stack's return position, and a tile set ends with TileSetCompleted.
    /// </summary>
    void Acquire( Guid guid, ExternExperimentFileDimensions area, ZStackInfo stack,
      List<ProtocolAcquisitionChannel> protocol, double interval_ms, bool tileSet, string folder )
    {
      var list = Prepare( area, stack, protocol );
      if ( list == null )
      {
        return;
      }
      var dimensions = Describe( area, stack, list.Count );
      var startZ = focus;
      Begin( guid, () =>
      {
        Send( c => c.ExperimentDefined( new ExperimentDefinitionEventArgs(
          new List<ExternExperimentFileDimensions> { dimensions }, guid ) ) );
        var watch = Stopwatch.StartNew();
        for ( int t = 0; t < area.TCount; t++ )
        {
          if ( stop.WaitOne( TimeSpan.FromMilliseconds( Math.Max( 0, t * interval_ms - watch.ElapsedMilliseconds ) ) ) )
          {
            return;
          }
          for ( int y = 0; y < area.VertPicCount; y++ )
          for ( int x = 0; x < area.HorizPicCount; x++ )
          for ( int z = 0; z < dimensions.ZCount; z++ )
          for ( int c = 0; c < list.Count; c++ )
          {
            if ( stop.WaitOne( 0 ) )
            {
              return;
            }
            var p = list[c].Item2;
            if ( p != null )
            {
              list[c].Item1.ExposureMs = p.ExposureTimeMs;
              list[c].Item1.IntensityPercent = p.IntensityPercent;
            }
            var planeZ = stack == null ? startZ : stack.ZStartPositionUm + z * stack.ZStepUm;
            SendImage( folder, guid, new ImagePosition( Tile( area, x, y ), planeZ, watch.Elapsed.TotalMilliseconds ),
              new ImageIndexes( x, y, z, c, t ), list[c].Item1.Descr );
          }
        }
        if ( stack != null )
        {
          MoveFocus( stack.ZReturnPositionUm );
        }
        if ( tileSet )
        {
          Send( c => c.TileSetCompleted( new TileSetCompletedEventArgs( guid ) ) );
        }
      } );
    }

    /// <summary>
    /// Sends TimeIntervalUpdated with the larger of interval_ms and the sum of the exposures of
    /// one time point.
    /// </summary>
    void ValidateTiming( ExternExperimentFileDimensions area, ZStackInfo stack, List<ProtocolAcquisitionChannel> protocol,
      double interval_ms )
    {
      var list = Prepare( area, stack, protocol );
      if ( list != null )
      {
        var exposures = area.HorizPicCount * area.VertPicCount * ( stack?.NbPlanes ?? 1 )
          * list.Sum( t => t.Item2?.ExposureTimeMs ?? t.Item1.ExposureMs );
        Send( c => c.TimeIntervalUpdated( Math.Max( interval_ms, exposures ) ) );
      }
    }

    public void AcquireTileSet( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid, bool autofocus, double zStepUm )
    {
      Remember();
      Acquire( guid, Area( x1, y1, x2, y2, horizPicCount, vertPicCount, overlapX, overlapY, 1 ), null, null, 0, true,
        outputFolder );
    }

    public void AcquireMultiChannelTileSet( double x1, double y1, double x2, double y2, int horizPicCount,
      int vertPicCount, double overlapX, double overlapY, Guid guid, bool autofocus, double zStepUm,
      List<ProtocolAcquisitionChannel> Channels, ProtocolAcquisitionChannel autofocusChannel )
    {
      Remember();
      Acquire( guid, Area( x1, y1, x2, y2, horizPicCount, vertPicCount, overlapX, overlapY, 1 ), null, Channels, 0, true,
        outputFolder );
    }

    public void AcquireSingleImage( Guid guid )
    {
      Remember();
      Acquire( guid, AreaAt( stage, 1 ), null, null, 0, false, outputFolder );
    }

    public void AcquireSingleImageAtPosition( Guid guid, double x, double y )
    {
      Remember();
      if ( MoveStage( new Point( x, y ) ) )
      {
        AcquireSingleImage( guid );
      }
    }

    public void AcquireZStack( ZStackInfo stackInfo, Guid guid )
    {
      Remember();
      Acquire( guid, AreaAt( stage, 1 ), stackInfo, null, 0, false, outputFolder );
    }

    public void AcquireTimeLapse( int iterations, double interval_ms, List<ProtocolAcquisitionChannel> Channels, Guid guid )
    {
      Remember();
      Acquire( guid, AreaAt( stage, iterations ), null, Channels, interval_ms, false, outputFolder );
    }

    public void ValidateTimeLapseTiming( int iterations, double interval_ms, List<ProtocolAcquisitionChannel> Channels,
      Guid guid )
    {
      Remember();
      ValidateTiming( AreaAt( stage, iterations ), null, Channels, interval_ms );
    }

    public void AcquireZStackOverTime( ZStackInfo stackInfo, int iterations, double interval_ms, Guid guid )
    {
      Remember();
      Acquire( guid, AreaAt( stage, iterations ), stackInfo, null, interval_ms, false, outputFolder );
    }

    public void ValidateZStackOverTimeTiming( ZStackInfo stackInfo, int iterations, double interval_ms, Guid guid )
    {
      Remember();
      ValidateTiming( AreaAt( stage, iterations ), stackInfo, null, interval_ms );
    }

    public void Acquire4DTileSet( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid, ZStackInfo stackInfo, List<ProtocolAcquisitionChannel> Channels )
    {
      Remember();
      Acquire( guid, Area( x1, y1, x2, y2, horizPicCount, vertPicCount, overlapX, overlapY, 1 ), stackInfo, Channels, 0,
        true, outputFolder );
    }

    public void Acquire5DTileSet( double x1, double y1, double x2, double y2, int horizPicCount, int vertPicCount,
      double overlapX, double overlapY, Guid guid, ZStackInfo stackInfo, List<ProtocolAcquisitionChannel> Channels,
      int iterations, double interval_ms )
    {
      Remember();
      Acquire( guid, Area( x1, y1, x2, y2, horizPicCount, vertPicCount, overlapX, overlapY, iterations ), stackInfo,
        Channels, interval_ms, true, outputFolder );
    }

    public void Validate5DTileSetTiming( double x1, double y1, double x2, double y2, int horizPicCount,
      int vertPicCount, double overlapX, double overlapY, Guid guid, ZStackInfo stackInfo,
      List<ProtocolAcquisitionChannel> Channels, int iterations, double interval_ms )
    {
      Remember();
      ValidateTiming( Area( x1, y1, x2, y2, horizPicCount, vertPicCount, overlapX, overlapY, iterations ), stackInfo,
        Channels, interval_ms );
    }

    public void StartLiveStream( Guid guid )
    {
      Remember();
      lock ( sync )
      {
        liveGuid = guid;
      }
      Begin( guid, () =>
      {
        for ( int t = 0; !stop.WaitOne( TimeSpan.FromMilliseconds( active.ExposureMs ) ); t++ )
        {
          SendImage( outputFolder, guid, new ImagePosition( stage, focus, t * active.ExposureMs ),
            new ImageIndexes( 0, 0, 0, 0, t ), active.Descr );
        }
      } );
    }

    public void StopLiveStream()
    {
      Remember();
      lock ( sync )
      {
        if ( acquiring && acquisitionGuid == liveGuid )
        {
          stop.Set();
        }
      }
    }

    public void StopAcquisition()
    {
      Remember();
      stop.Set();
    }

    public MicroscopeLockInfo GetMicroscopeLocked()
    {
      Remember();
      return new MicroscopeLockInfo( false, null );
    }

    public AcquisitionLockInfo GetAcquisitionLocked()
    {
      Remember();
      return AcquisitionLock();
    }

    #endregion

    #region Startup, information, buttons, boards, interlock

    public void Startup()
    {
      Remember();
      Send( c =>
      {
        c.StageRangeUmChanged( new StageRangeUmEventArgs( StageRange ) );
        c.ObjectiveChanged( new ObjectiveChangedEventArgs( objective ) );
        SendSizes( c );
        c.MicroscopeLockedChanged( new MicroscopeLockedEventArgs( new MicroscopeLockInfo( false, null ) ) );
        c.WellPlateChanged();
        c.PredefinedExperimentsChanged();
        c.StartupDone();
      } );
    }

    public Version GetSoftwareVersion()
    {
      Remember();
      return typeof( LaService ).Assembly.GetName().Version;
    }

    public string GetMicroscopeModel()
    {
      Remember();
      return Name;
    }

    public bool HasInterlock()
    {
      Remember();
      return true;
    }

    /// <summary>
    /// Nothing trips the interlock here, so there is nothing to clear.
    /// </summary>
    public void ResetInterlock()
    {
      Remember();
    }

    public int GetCustomButtonCount()
    {
      Remember();
      return buttons.Length;
    }

    public ButtonDescr GetCustomButton( int index )
    {
      Remember();
      return InList( index, buttons.Length, "Button" ) ? buttons[index] : null;
    }

    /// <summary>
    /// Writes "tooltip pressed" to the Status board.
    /// </summary>
    public void PressCustomButton( int tag )
    {
      Remember();
      var button = buttons.FirstOrDefault( b => b.Tag == tag );
      if ( Check( button != null, "Unknown button tag" ) )
      {
        boards[0].Message = button.TooltipText + " pressed";
        ShowBoard( boards[0] );
      }
    }

    void ShowBoard( Board board )
    {
      if ( board.Descr.Active )
      {
        Send( c => c.InfoBoardChanged( new InfoBoardEventArgs( board.Descr.Tag, board.Message ) ) );
      }
    }

    public int GetInfoBoardCount()
    {
      Remember();
      return boards.Length;
    }

    public InfoBoardDescr GetInfoBoard( int index )
    {
      Remember();
      return InList( index, boards.Length, "Info board" ) ? boards[index].Descr : null;
    }

    public void ActivateInfoBoard( int index, bool active )
    {
      Remember();
      if ( InList( index, boards.Length, "Info board" ) )
      {
        boards[index].Descr.Active = active;
        ShowBoard( boards[index] );
      }
    }

    #endregion

    #region Tilt, experiments, navigation camera

    public void CalibrateTilt( XYZPosition pt1, XYZPosition pt2, XYZPosition pt3 )
    {
      Remember();
      double ux = pt2.StagePosition_um.X - pt1.StagePosition_um.X, uy = pt2.StagePosition_um.Y - pt1.StagePosition_um.Y,
        uz = pt2.FocusPosition_um - pt1.FocusPosition_um;
      double vx = pt3.StagePosition_um.X - pt1.StagePosition_um.X, vy = pt3.StagePosition_um.Y - pt1.StagePosition_um.Y,
        vz = pt3.FocusPosition_um - pt1.FocusPosition_um;
      // The normal of the plane through the three points; z is a function of x and y only when nz is not 0.
      double nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
      if ( Check( Math.Abs( nz ) > 1e-9, "Tilt points are in a line" ) )
      {
        tilt = new[] { -nx / nz, -ny / nz,
          pt1.FocusPosition_um + ( nx * pt1.StagePosition_um.X + ny * pt1.StagePosition_um.Y ) / nz };
      }
    }

    public bool CanCorrectTilt()
    {
      Remember();
      return true;
    }

    public void UseTiltCorrection( bool doUse )
    {
      Remember();
      if ( !doUse || Check( tilt != null, "Tilt is not calibrated" ) )
      {
        useTilt = doUse;
      }
    }

    public List<string> GetPredefinedExperiments()
    {
      Remember();
      return new List<string> { "Overview", "ZStack" };
    }

    /// <summary>
    /// Overview: a 2 x 2 tile set at the current position; ZStack: 5 planes, 1 µm apart, from the
    /// current focus. Runs it as an acquisition, or only sends its ExperimentDefined.
    /// </summary>
    void PredefinedExperiment( string expName, bool run )
    {
      var picture = PictureSize();
      var area = AreaAt( stage, 1 );
      ZStackInfo stack = null;
      if ( expName == "Overview" )
      {
        area = Area( stage.X, stage.Y, stage.X + 2 * picture.Width, stage.Y + 2 * picture.Height, 2, 2, 0, 0, 1 );
      }
      else if ( expName == "ZStack" )
      {
        stack = new ZStackInfo { NbPlanes = 5, ZStartPositionUm = focus, ZStepUm = 1, ZReturnPositionUm = focus };
      }
      else
      {
        Check( false, "Unknown predefined experiment" );
        return;
      }
      if ( run )
      {
        Acquire( Guid.NewGuid(), area, stack, null, 0, stack == null, outputFolder );
      }
      else
      {
        var defined = new ExperimentDefinitionEventArgs(
          new List<ExternExperimentFileDimensions> { Describe( area, stack, 1 ) }, Guid.NewGuid() );
        Send( c => c.ExperimentDefined( defined ) );
      }
    }

    public void ExecutePredefinedExperiment( string expName )
    {
      Remember();
      PredefinedExperiment( expName, true );
    }

    public void EditPredefinedExperiment( string expName )
    {
      Remember();
      PredefinedExperiment( expName, false );
    }

    public bool IsNavCamPresent()
    {
      Remember();
      return true;
    }

    public void AcquireNavCamOverview()
    {
      Remember();
      ThreadPool.QueueUserWorkItem( _ =>
      {
        var path = WriteImage( outputFolder, Guid.NewGuid() );
        Send( c => c.NavCamOverviewAcquired(
          new NavCamOverviewAcquiredEventArgs( path, 0, 0, StageRange.Width, StageRange.Height ) ) );
      } );
    }

    #endregion

    #region Multiwell

    bool CheckWell( Well w )
    {
      return Check( w != null && w.RowIndex >= 0 && w.RowIndex < PlateRows && w.ColumnIndex >= 0
        && w.ColumnIndex < PlateColumns, "Well out of the plate" );
    }

    static Point WellCentre( int row, int column )
    {
      return new Point( WellA1.X + column * WellPitch, WellA1.Y + row * WellPitch );
    }

    /// <summary>
    /// The focus of an acquisition at position: its own, else the saved focus of the well there,
    /// else the current focus.
    /// </summary>
    ZStackInfo PlaneAt( XYZPosition position, Point xy )
    {
      var z = position.FocusPosition_um;
      if ( double.IsNaN( z ) && !wellFocus.TryGetValue( WellCentre( (int)Math.Round( ( xy.Y - WellA1.Y ) / WellPitch ),
        (int)Math.Round( ( xy.X - WellA1.X ) / WellPitch ) ), out z ) )
      {
        z = focus;
      }
      return new ZStackInfo { NbPlanes = 1, ZStartPositionUm = z, ZReturnPositionUm = z };
    }

    public WellPlateDescription GetWellPlate()
    {
      Remember();
      return new WellPlateDescription( PlateRows, PlateColumns );
    }

    public Point GetWellStagePosition_um( Well w )
    {
      Remember();
      return CheckWell( w ) ? WellCentre( w.RowIndex, w.ColumnIndex ) : new Point( double.NaN, double.NaN );
    }

    public double GetWellFocusPosition_um( Well w )
    {
      Remember();
      double z;
      return CheckWell( w ) && wellFocus.TryGetValue( WellCentre( w.RowIndex, w.ColumnIndex ), out z ) ? z : double.NaN;
    }

    public void MoveStageToWell( Well w )
    {
      Remember();
      double z;
      if ( CheckWell( w ) && MoveStage( WellCentre( w.RowIndex, w.ColumnIndex ) )
        && wellFocus.TryGetValue( WellCentre( w.RowIndex, w.ColumnIndex ), out z ) )
      {
        MoveFocus( z );
      }
    }

    /// <summary>
    /// Visits each well, runs the autofocus there and saves the focus for the well.
    /// </summary>
    public void FindFocusInWells( List<Well> wells, double zStep_um, Guid guid )
    {
      Remember();
      if ( wells.All( CheckWell ) && Check( wells.All( w => InStage( WellCentre( w.RowIndex, w.ColumnIndex ) ) ),
        "Well out of the stage range" ) )
      {
        Begin( guid, () =>
        {
          foreach ( var centre in wells.Select( w => WellCentre( w.RowIndex, w.ColumnIndex ) ) )
          {
            if ( stop.WaitOne( 0 ) || !MoveStage( centre ) || !Autofocus( zStep_um ) )
            {
              return;
            }
            wellFocus[centre] = focus;
          }
        } );
      }
    }

    public void ResetAllWellsFocus()
    {
      Remember();
      wellFocus.Clear();
    }

    /// <summary>
    /// A tile set at position; the z lookup counts and step are not used, as there is nothing to
    /// focus on here.
    /// </summary>
    public void AcquireWellPlateOverview( XYZPosition position, int horizPicCount, int vertPicCount, double overlapX,
      double overlapY, uint zStepUpCount, uint zStepDownCount, double zStep_um, Guid guid,
      List<ProtocolAcquisitionChannel> channels, string fullFilePath )
    {
      Remember();
      var xy = position.StagePosition_um;
      var picture = PictureSize();
      var area = Area( xy.X, xy.Y, xy.X + horizPicCount * picture.Width - ( horizPicCount - 1 ) * overlapX,
        xy.Y + vertPicCount * picture.Height - ( vertPicCount - 1 ) * overlapY, horizPicCount, vertPicCount, overlapX,
        overlapY, 1 );
      Acquire( guid, area, PlaneAt( position, xy ), channels, 0, true, fullFilePath );
    }

    /// <summary>
    /// Takes repeat x channels images at position. No trigger source exists here, so waitForTrigger
    /// proceeds at once.
    /// </summary>
    public void AcquireWellPlateTimeLapse( XYZPosition position, Guid guid, List<ProtocolAcquisitionChannel> channels,
      int repeat, bool waitForTrigger, string fullFilePath )
    {
      Remember();
      var area = AreaAt( position.StagePosition_um, repeat );
      Acquire( guid, area, PlaneAt( position, new Point( area.X1, area.Y1 ) ), channels, 0, false, fullFilePath );
    }

    public void RecalibrateMicroscope()
    {
      Remember();
      Send( c => c.MicroscopeRecalibrationDone() );
    }

    #endregion
  }
}
