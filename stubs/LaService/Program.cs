// Hosts the stand-in of the microscope's LA service (LaService.cs) on net.tcp.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Rendario.Applications.Perseus.La.Interfaces;

namespace La.StandIn
{
  public static class Program
  {
    public const string DefaultAddress = "net.tcp://localhost:8733/LaService";

    /// <summary>
    /// Hosts a new LaService, writing its images under outputFolder, on NetTcpBinding without
    /// security at address.
    /// </summary>
    public static ServiceHost Open( string address, string outputFolder )
    {
      var host = new ServiceHost( new LaService( outputFolder ) );
      host.AddServiceEndpoint( typeof( ILaService ), new NetTcpBinding( SecurityMode.None ), address );
      host.Open();
      return host;
    }

    /// <summary>
    /// Arguments: the address (default net.tcp://localhost:8733/LaService) and the output folder
    /// (default LaService under the temp path). Serves until Enter is pressed; with its input
    /// closed, until the process is ended.
    /// </summary>
    static void Main( string[] args )
    {
      var address = args.Length > 0 ? args[0] : DefaultAddress;
      var host = Open( address, args.Length > 1 ? args[1] : Path.Combine( Path.GetTempPath(), "LaService" ) );
      Console.WriteLine( "LA service stand-in listening on " + address );
      if ( Console.ReadLine() == null )
      {
        Thread.Sleep( Timeout.Infinite );
      }
      host.Close();
    }
  }
}
