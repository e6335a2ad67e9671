using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Sent to clients when the focus moves.
  /// </summary>
  [DataContract]
  public class FocusPositionUmEventArgs : EventArgs
  {
    /// <summary>
    /// The value is in micrometres, in the same frame as GetFocusPositionUm.
    /// </summary>
    public FocusPositionUmEventArgs( double position )
    {
      FocusPosition = position;
    }

    /// <summary>
    ///   This contains the position of the focus plane in microns
    /// </summary>
    [DataMember]
    public double FocusPosition { get; set; }
  }
}
