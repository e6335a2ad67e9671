using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Raised to clients with the new stage XY in micrometres.
  /// </summary>
  [DataContract]
  public class StagePositionUmEventArgs : EventArgs
  {
    /// <summary>
    /// The point is stored as given. System.Windows.Point is a value type, so the caller's variable
    /// is not aliased.
    /// </summary>
    public StagePositionUmEventArgs( Point position )
    {
      StagePosition = position;
    }

    /// <summary>
    ///   This contains the XY coordinate of the stage (lower left corner) in micrometer
    /// </summary>
    [DataMember]
    public Point StagePosition { get; set; }
  }
}
