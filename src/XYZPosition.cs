using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This class contains XYZ position information
  /// </summary>
  [DataContract]
  public class XYZPosition
  {
    /// <summary>
    ///   Given a focus position in µm and a stage position in µm, construct an XYZPosition.
    /// </summary>
    /// <param name="stagePosition_um">
    ///   Stage position
    /// </param>
    /// <param name="focusPosition_um">
    ///   Focus position
    /// </param>
    public XYZPosition( Point stagePosition_um, double focusPosition_um )
    {
      // Both values are in micrometres, so they can be compared directly with stage and focus
      // readings from the service.
      StagePosition_um = stagePosition_um;
      FocusPosition_um = focusPosition_um;
    }

    /// <summary>
    ///   This should contain the stage position in µm
    /// </summary>
    [DataMember]
    public Point StagePosition_um { get; set; }

    /// <summary>
    ///   This should contain the focus position in µm
    /// </summary>
    [DataMember]
    public double FocusPosition_um { get; set; }
  }
}
