using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This class contains all the information of the dimensions of an image
  /// </summary>
  [DataContract]
  public class ImagePosition
  {
    /// <summary>
    /// Parameters follow the x/y, z, t naming of image dimensions. xy is the stage position, z the
    /// focus and t the acquisition time.
    /// </summary>
    public ImagePosition( Point xy, double z, double t )
    {
      StagePosition = xy;
      FocusPosition = z;
      AcquisitionTime = t;
    }

    /// <summary>
    /// Renaming any DataMember property changes the wire name, and clients built against the old
    /// contract then lose that value.
    /// </summary>
    [DataMember]
    public Point StagePosition { get; set; }

    [DataMember]
    public double FocusPosition { get; set; }

    /// <summary>
    /// The unit of this time value is not fixed by this type. Producers and consumers must agree on
    /// it.
    /// </summary>
    [DataMember]
    public double AcquisitionTime { get; set; }
  }
}
