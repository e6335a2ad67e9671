using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Each dimension count defaults to one, so a single image is 1x1x1x1x1.
  /// </summary>
  [DataContract]
  public class ExternExperimentFileDimensions
  {
    /// <summary>
    /// DataContractSerializer does not run constructors when deserializing, so a received instance
    /// keeps only the values that were sent.
    /// </summary>
    public ExternExperimentFileDimensions()
    {
      HorizPicCount = 1;
      VertPicCount = 1;
      ZCount = 1;
      TCount = 1;
      CCount = 1;
    }

    /// <summary>
    ///   Top left corner of the tileset image. X-Coordinate in µm
    /// </summary>
    [DataMember]
    public double X1 { get; set; }

    /// <summary>
    ///   Top left corner of the tileset image. Y-Coordinate in µm
    /// </summary>
    [DataMember]
    public double Y1 { get; set; }

    /// <summary>
    ///   Bottom right corner of the tileset image. X-Coordinate in µm
    /// </summary>
    [DataMember]
    public double X2 { get; set; }

    /// <summary>
    ///   Bottom right corner of the tileset image. Y-Coordinate in µm
    /// </summary>
    [DataMember]
    public double Y2 { get; set; }

    /// <summary>
    /// Tile counts across and down. The total number of tiles is HorizPicCount times VertPicCount.
    /// </summary>
    [DataMember]
    public int HorizPicCount { get; set; }

    [DataMember]
    public int VertPicCount { get; set; }

    /// <summary>
    /// Overlap between adjacent tiles in micrometres, as in AcquireTileSet.
    /// </summary>
    [DataMember]
    public double OverlapX { get; set; }

    [DataMember]
    public double OverlapY { get; set; }

    /// <summary>
    /// The image count per file is ZCount times TCount times CCount times the tile count. For
    /// example, 2x3 tiles, 5 planes and 2 channels give 60 images.
    /// </summary>
    [DataMember]
    public int ZCount { get; set; }

    [DataMember]
    public int TCount { get; set; }

    [DataMember]
    public int CCount { get; set; }

    [DataMember]
    public Size PictureSize_um { get; set; }

    [DataMember]
    public Size PixelSize_um { get; set; }

    /// <summary>
    /// Upper bound of pixel values, as reported by GetCameraMaxIntensity.
    /// </summary>
    [DataMember]
    public uint MaxIntensity { get; set; }
  }
}
