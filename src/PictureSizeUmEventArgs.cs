using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Carries the image field of view in micrometres. It changes with objective or chip window.
  /// </summary>
  [DataContract]
  public class PictureSizeUmEventArgs : EventArgs
  {
    /// <summary>
    /// Size is a value type and is copied into the property.
    /// </summary>
    public PictureSizeUmEventArgs( Size size )
    {
      PictureSize = size;
    }

    /// <summary>
    ///   This contains the size of the image in micrometer
    /// </summary>
    [DataMember]
    public Size PictureSize { get; set; }
  }
}
