/*
 * Describes the acquisition modes a microscope offers and a serializable channel that combines a
 * display colour, a name, a mode and two light-path flags.
 */
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This enum defines the different acquisition modes available
  /// </summary>
  public enum AcquisitionMode
  {
    /// <summary>
    /// Each mode is given an explicit number, so reordering or inserting members does not change
    /// the integer value of an existing mode.
    /// </summary>
    Widefield = 0,
    StructuredIllumination = 1,
    SpinningDisk = 2,
    TwoPhotons = 3
  }

  [DataContract]
  public class AcquisitionChannel
  {
    [DataMember]
    public Color ChannelColor { get; set; }

    [DataMember]
    public string ChannelName { get; set; }

    [DataMember]
    public AcquisitionMode Mode { get; set; }

    [DataMember]
    public bool IsTransmittedLight { get; set; }

    [DataMember]
    public bool CanTLContrast { get; set; }
  }
}
