/*
 * Pairs a channel with the exposure in milliseconds, the illumination intensity in percent and the
 * contrast method to use when a protocol acquires that channel.
 */
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class ProtocolAcquisitionChannel
  {
    [DataMember]
    public AcquisitionChannel Channel { get; set; }

    [DataMember]
    public double ExposureTimeMs { get; set; }

    [DataMember]
    public double IntensityPercent { get; set; }

    [DataMember]
    public ContrastEnhancementMethod ContrastEnhancement { get; set; }
  }
}
