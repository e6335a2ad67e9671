using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This class represents the information that is given when an overview image has been acquired
  /// </summary>
  [DataContract]
  public class NavCamOverviewAcquiredEventArgs : EventArgs
  {
    /// <summary>
    /// Corners are in stage micrometres. For example, tl (0,0) and br (2000,1500) cover 2000 by
    /// 1500 µm.
    /// </summary>
    public NavCamOverviewAcquiredEventArgs( string path, double tlX, double tlY, double brX, double brY )
    {
      // Coordinates are stored as given, with no check that top-left precedes bottom-right.
      FilePath = path;
      TopLeftX_um = tlX;
      TopLeftY_um = tlY;
      BottomRightX_um = brX;
      BottomRightY_um = brY;
    }

    /// <summary>
    ///   Full path of the acquired TIFF image
    /// </summary>
    [DataMember]
    public string FilePath { get; set; }

    /// <summary>
    ///   The position of the top left corner in X stage coordinates
    /// </summary>
    [DataMember]
    public double TopLeftX_um { get; set; }

    /// <summary>
    ///   The position of the top left corner in Y stage coordinates
    /// </summary>
    [DataMember]
    public double TopLeftY_um { get; set; }

    /// <summary>
    ///   The position of the bottom right corner in X stage coordinates
    /// </summary>
    [DataMember]
    public double BottomRightX_um { get; set; }

    /// <summary>
    ///   The position of the bottom right corner in Y stage coordinates
    /// </summary>
    [DataMember]
    public double BottomRightY_um { get; set; }
  }
}
