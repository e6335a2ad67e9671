/*
 * Opens the service through Program.Open on a free loopback port and gives tests one duplex
 * client, whose callbacks land in a Recorder. Recorder keeps every callback in arrival order under
 * one lock and wakes waiters as each one arrives. WaitFor and Args let a test block until enough
 * callbacks of a given name have arrived, or ten seconds pass. Dispose closes the client factory,
 * then the host, then deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using La.StandIn;
using Rendario.Applications.Perseus.La.Interfaces;
using ErrorEventArgs = Rendario.Applications.Perseus.La.Interfaces.ErrorEventArgs;

namespace La.Tests
{
  /// <summary>
  /// Hosts the LA service stand-in as Program does, on a free localhost port, and connects one
  /// client to it through DuplexChannelFactory, with a Recorder for the callbacks.
  /// </summary>
  public class ServiceFixture : IDisposable
  {
    public readonly Recorder Events = new Recorder();
    /// <summary>
    /// The GUID in "N" format makes the folder unique per fixture. It is given to the service as
    /// its folder and removed with all its contents in Dispose.
    /// </summary>
    public readonly string Folder = Path.Combine( Path.GetTempPath(), "LaTests" + Guid.NewGuid().ToString( "N" ) );
    public readonly ILaService Service;
    readonly ServiceHost host;
    readonly DuplexChannelFactory<ILaService> factory;

    public ServiceFixture()
    {
      // Port 0 lets the operating system pick a free port; the listener is stopped before
      // Program.Open so that the host can bind that port itself.
      var listener = new TcpListener( IPAddress.Loopback, 0 );
      listener.Start();
      var address = "net.tcp://localhost:" + ( (IPEndPoint)listener.LocalEndpoint ).Port + "/LaService";
      listener.Stop();
      host = Program.Open( address, Folder );
      // The InstanceContext wraps Events, so every callback the service sends to this client is
      // dispatched to a Recorder method.
      factory = new DuplexChannelFactory<ILaService>( new InstanceContext( Events ), new NetTcpBinding( SecurityMode.None ),
        address );
      Service = factory.CreateChannel();
    }

    public void Dispose()
    {
      // The client's channels close first while the host is still open, then the host, then the
      // folder that Program.Open was given.
      factory.Close();
      host.Close();
      Directory.Delete( Folder, true );
    }
  }

  /// <summary>
  /// Records each callback by its name, with its argument.
  /// </summary>
  [CallbackBehavior( UseSynchronizationContext = false )]
  public class Recorder : ILaServiceCallback
  {
    /// <summary>
    /// Holds (callback name, argument) pairs in arrival order; the list is also the monitor that
    /// Add, Clear, WaitFor and Args lock and signal on.
    /// </summary>
    readonly List<Tuple<string, object>> events = new List<Tuple<string, object>>();

    /// <summary>
    /// CallerMemberName fills name with the calling callback's method name, so each one-line
    /// callback below records itself under its own name. Callbacks without an argument record null.
    /// </summary>
    void Add( object e = null, [CallerMemberName] string name = null )
    {
      lock ( events )
      {
        events.Add( Tuple.Create( name, e ) );
        // PulseAll wakes every waiter, and each rechecks its own name and count; a single Pulse
        // could wake a waiter for a different name.
        Monitor.PulseAll( events );
      }
    }

    /// <summary>
    /// Clear does not pulse; a waiter only rechecks when the next callback arrives.
    /// </summary>
    public void Clear()
    {
      lock ( events )
      {
        events.Clear();
      }
    }

    /// <summary>
    /// Waits up to 10 s for count events named name; returns the names of all events recorded.
    /// </summary>
    public List<string> WaitFor( string name, int count = 1 )
    {
      lock ( events )
      {
        // The deadline is fixed once, so each wake-up waits only for the time that is left. When
        // Monitor.Wait times out it returns false and ends the loop, and WaitFor returns without
        // throwing, leaving the caller's assertions to fail. With count 0 the loop never waits.
        var deadline = DateTime.UtcNow.AddSeconds( 10 );
        while ( events.Count( e => e.Item1 == name ) < count && Monitor.Wait( events, deadline - DateTime.UtcNow ) )
        {
        }
        return events.Select( e => e.Item1 ).ToList();
      }
    }

    /// <summary>
    /// The arguments of the events named name, after waiting for count of them.
    /// </summary>
    public List<T> Args<T>( string name, int count = 1 )
    {
      // When the wait times out, Args still returns whatever matching arguments were recorded,
      // possibly fewer than count.
      WaitFor( name, count );
      lock ( events )
      {
        return events.Where( e => e.Item1 == name ).Select( e => (T)e.Item2 ).ToList();
      }
    }

    public void ImageAcquired( ImageAcquiredEventArgs e ) { Add( e ); }
    public void CorrectedImageAcquired( ImageAcquiredEventArgs e ) { Add( e ); }
    public void TileSetCompleted( TileSetCompletedEventArgs e ) { Add( e ); }
    public void PictureSizeUmChanged( PictureSizeUmEventArgs e ) { Add( e ); }
    public void PixelSizeUmChanged( PixelSizeUmEventArgs e ) { Add( e ); }
    public void StagePositionUmChanged( StagePositionUmEventArgs e ) { Add( e ); }
    public void FocusPositionUmChanged( FocusPositionUmEventArgs e ) { Add( e ); }
    public void MicroscopeLockedChanged( MicroscopeLockedEventArgs e ) { Add( e ); }
    public void AcquisitionLockedChanged( AcquisitionLockedEventArgs e ) { Add( e ); }
    public void StageRangeUmChanged( StageRangeUmEventArgs e ) { Add( e ); }
    public void ObjectiveChanged( ObjectiveChangedEventArgs e ) { Add( e ); }
    public void StartupDone() { Add(); }
    public void CameraMaxIntensityChanged() { Add(); }
    public void ErrorHappened( ErrorEventArgs e ) { Add( e ); }
    /// <summary>
    /// The interval arrives as a boxed double, which tests read back with Args&lt;double&gt;.
    /// </summary>
    public void TimeIntervalUpdated( double interval_ms ) { Add( interval_ms ); }
    public void InfoBoardChanged( InfoBoardEventArgs e ) { Add( e ); }
    public void PredefinedExperimentsChanged() { Add(); }
    public void ExperimentDefined( ExperimentDefinitionEventArgs e ) { Add( e ); }
    public void NavCamOverviewAcquired( NavCamOverviewAcquiredEventArgs e ) { Add( e ); }
    public void MicroscopeRecalibrationDone() { Add(); }
    public void WellPlateChanged() { Add(); }
  }
}
