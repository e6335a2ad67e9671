using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Planes sit at ZStartPositionUm plus i times ZStepUm for i from 0 to NbPlanes minus 1. For
  /// example, 5 planes from 10 µm at a 0.5 µm step end at 12 µm.
  /// </summary>
  [DataContract]
  public class ZStackInfo
  {
    /// <summary>
    ///   Number of planes
    /// </summary>
    [DataMember]
    public int NbPlanes { get; set; }

    /// <summary>
    ///    Start position of the z stack in µm
    /// </summary>
    [DataMember]
    public double ZStartPositionUm { get; set; }

    /// <summary>
    ///   Step size between each plane in µm
    /// </summary>
    [DataMember]
    public double ZStepUm { get; set; }


    /// <summary>
    ///   Z coordinate of the position to go back to after the z-stack acquisition is completed
    /// </summary>
    [DataMember]
    public double ZReturnPositionUm { get; set; }
  }
}
