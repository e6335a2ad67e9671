// A short client of the LA service: connects over net.tcp duplex, prints what the service tells,
// moves the stage, acquires one image and a 2 x 2 tile set.
using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using Rendario.Applications.Perseus.La.Interfaces;

namespace LaClientExample
{
  /// <summary>
  /// Prints one line per event, with its values.
  /// </summary>
  class Callback : ILaServiceCallback
  {
    /// <summary>
    /// Set whenever AcquisitionLockedChanged reports the lock released. Main waits on it after
    /// asking for the single image. An AutoResetEvent lets one WaitOne through per Set and then
    /// resets itself, so a release that arrives before the wait stays signalled until that wait
    /// takes it.
    /// </summary>
    public readonly AutoResetEvent AcquisitionEnded = new AutoResetEvent( false );
    /// <summary>
    /// Set on each TileSetCompleted. Main waits on it for at most 30 seconds after AcquireTileSet.
    /// </summary>
    public readonly AutoResetEvent TileSetDone = new AutoResetEvent( false );

    /// <summary>
    /// Writes the name, then the values joined by "; ". For example, Print( "X", 1, 2 ) writes
    /// "event X: 1; 2", and a call with no values writes "event X: ".
    /// </summary>
    static void Print( string name, params object[] values )
    {
      Console.WriteLine( "event " + name + ": " + string.Join( "; ", values ) );
    }

    static void PrintImage( string name, ImageAcquiredEventArgs e )
    {
      var i = e.Indexes;
      // ChannelDescr may be null, and ?. then passes null as the last value.
      Print( name, e.FilePath, "tile " + i.Row + "," + i.Column + " plane " + i.Plane + " channel " + i.Channel
        + " time point " + i.TimePoint, "stage " + e.Position.StagePosition, "focus " + e.Position.FocusPosition,
        e.ChannelDescr?.ChannelName );
    }

    public void ImageAcquired( ImageAcquiredEventArgs e ) { PrintImage( "ImageAcquired", e ); }
    public void CorrectedImageAcquired( ImageAcquiredEventArgs e ) { PrintImage( "CorrectedImageAcquired", e ); }
    public void PictureSizeUmChanged( PictureSizeUmEventArgs e ) { Print( "PictureSizeUmChanged", e.PictureSize ); }
    public void PixelSizeUmChanged( PixelSizeUmEventArgs e ) { Print( "PixelSizeUmChanged", e.PixelSize ); }
    public void StagePositionUmChanged( StagePositionUmEventArgs e ) { Print( "StagePositionUmChanged", e.StagePosition ); }
    public void FocusPositionUmChanged( FocusPositionUmEventArgs e ) { Print( "FocusPositionUmChanged", e.FocusPosition ); }
    public void StageRangeUmChanged( StageRangeUmEventArgs e ) { Print( "StageRangeUmChanged", e.StageRangeUm ); }
    public void ObjectiveChanged( ObjectiveChangedEventArgs e ) { Print( "ObjectiveChanged", e.Index ); }
    public void StartupDone() { Print( "StartupDone" ); }
    public void CameraMaxIntensityChanged() { Print( "CameraMaxIntensityChanged" ); }
    public void ErrorHappened( ErrorEventArgs e ) { Print( "ErrorHappened", e.ErrorDescr ); }
    public void TimeIntervalUpdated( double interval_ms ) { Print( "TimeIntervalUpdated", interval_ms ); }
    public void InfoBoardChanged( InfoBoardEventArgs e ) { Print( "InfoBoardChanged", e.Tag, e.Message ); }
    public void PredefinedExperimentsChanged() { Print( "PredefinedExperimentsChanged" ); }
    public void NavCamOverviewAcquired( NavCamOverviewAcquiredEventArgs e ) { Print( "NavCamOverviewAcquired", e.FilePath ); }
    public void MicroscopeRecalibrationDone() { Print( "MicroscopeRecalibrationDone" ); }
    public void WellPlateChanged() { Print( "WellPlateChanged" ); }

    public void MicroscopeLockedChanged( MicroscopeLockedEventArgs e )
    {
      Print( "MicroscopeLockedChanged", e.MicroscopeLockInfo.IsLocked );
    }

    public void AcquisitionLockedChanged( AcquisitionLockedEventArgs e )
    {
      var info = e.AcquisitionLockInfo;
      Print( "AcquisitionLockedChanged", info.IsLocked, info.Owner, info.Guid );
      // A notice with IsLocked true is only printed. A release also sets AcquisitionEnded, which
      // Main takes as the end of the single image.
      if ( !info.IsLocked )
      {
        AcquisitionEnded.Set();
      }
    }

    public void ExperimentDefined( ExperimentDefinitionEventArgs e )
    {
      // Only the first entry of FileDimensions is printed.
      var d = e.FileDimensions[0];
      Print( "ExperimentDefined", e.Guid, d.HorizPicCount + " x " + d.VertPicCount + " tiles", d.ZCount + " planes",
        d.CCount + " channels", d.TCount + " time points" );
    }

    public void TileSetCompleted( TileSetCompletedEventArgs e )
    {
      Print( "TileSetCompleted", e.Guid );
      TileSetDone.Set();
    }
  }

  static class Program
  {
    /// <summary>
    /// Arguments: the service address (default net.tcp://localhost:8733/LaService), then the stage
    /// X and Y in µm to move to (default 1000 1000).
    /// </summary>
    static void Main( string[] args )
    {
      // X and Y are read only when both are given, which means three or more arguments. With
      // exactly two arguments, args[1] is ignored and both stay 1000.
      var address = args.Length > 0 ? args[0] : "net.tcp://localhost:8733/LaService";
      // InvariantCulture makes the dot the decimal separator whatever the machine's culture, so
      // "1000.5" means 1000.5 µm. A malformed number throws FormatException.
      var x = args.Length > 2 ? double.Parse( args[1], CultureInfo.InvariantCulture ) : 1000;
      var y = args.Length > 2 ? double.Parse( args[2], CultureInfo.InvariantCulture ) : 1000;
      var callback = new Callback();
      // Wrapping callback in the InstanceContext is how events sent by the service reach the
      // Callback methods. The binding uses no security, so the service endpoint needs the same
      // security mode.
      var factory = new DuplexChannelFactory<ILaService>( new InstanceContext( callback ),
        new NetTcpBinding( SecurityMode.None ), address );
      // The proxy opens on its first call, here Startup.
      var service = factory.CreateChannel();

      // Events are handled on WCF threads, so their lines can interleave with the lines Main
      // writes.
      service.Startup();
      Console.WriteLine( "Microscope " + service.GetMicroscopeModel() + ", version " + service.GetSoftwareVersion() );
      // GetObjectiveCount is asked again on every pass, one round trip each time.
      for ( int i = 0; i < service.GetObjectiveCount(); i++ )
      {
        var objective = service.GetObjectiveInfo( i );
        Console.WriteLine( "Objective " + i + ": "
          + ( objective.Empty ? "empty" : objective.Magnification + "x, " + objective.Immersion ) );
      }
      // Lists every channel of every mode, with its colour as R,G,B byte values.
      foreach ( var mode in service.GetAcquisitionModes() )
      {
        foreach ( var channel in service.GetAcquisitionChannels( mode ) )
        {
          Console.WriteLine( "Channel " + mode + " " + channel.ChannelName + ", colour " + channel.ChannelColor.R + ","
            + channel.ChannelColor.G + "," + channel.ChannelColor.B );
        }
      }

      Console.WriteLine( "Moving the stage to " + x + ", " + y );
      service.SetStagePositionUm( x, y );
      service.AcquireSingleImage( Guid.NewGuid() );
      // WaitOne returns false after 30 seconds without a release, and the program then goes on
      // anyway.
      if ( !callback.AcquisitionEnded.WaitOne( TimeSpan.FromSeconds( 30 ) ) )
      {
        Console.WriteLine( "The single image did not end in time" );
      }
      var at = service.GetStagePosition();
      var picture = service.GetPictureSizeUm();
      // The area spans two picture widths and two heights from the stage position read back. For
      // example, at (1000, 1000) with a 500 x 400 µm picture, the corners are (1000, 1000) and
      // (2000, 1800), in 2 x 2 tiles with zero overlaps and autofocus off.
      service.AcquireTileSet( at.X, at.Y, at.X + 2 * picture.Width, at.Y + 2 * picture.Height, 2, 2, 0, 0, Guid.NewGuid(),
        false, 0 );
      Console.WriteLine( callback.TileSetDone.WaitOne( TimeSpan.FromSeconds( 30 ) )
        ? "Tile set completed" : "The tile set did not complete in time" );
      Console.WriteLine( "Final stage position: " + service.GetStagePosition() );
      // Closing the factory also closes the channel it created, so no events are printed after
      // this.
      factory.Close();
    }
  }
}
