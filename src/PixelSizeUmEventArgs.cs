using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Pixel size times the image pixel count gives the picture size. For example, 0.1 µm times 1000
  /// px is 100 µm.
  /// </summary>
  [DataContract]
  public class PixelSizeUmEventArgs : EventArgs
  {
    /// <summary>
    /// The size is copied, since Size is a value type.
    /// </summary>
    public PixelSizeUmEventArgs( Size size )
    {
      PixelSize = size;
    }

    /// <summary>
    ///  This contains the size of the pixels making up the image in micrometer
    /// </summary>
    [DataMember]
    public Size PixelSize { get; set; }
  }
}
