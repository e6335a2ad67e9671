using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This class contains the information about the camera chip state
  /// </summary>
  [DataContract]
  public class ChipInfo
  {
    /// <summary>
    ///   This is the constructor
    /// </summary>
    public ChipInfo( int horizBin, int vertBin, int chipWindowX, int chipWindowY, int chipWindowWidth,
      int chipWindowHeight )
    {
      // Values are stored unchecked. IsBinningAvailable and GetMaximumChipWindow tell which
      // combinations the camera accepts.
      HorizontalBinning = horizBin;
      VerticalBinning = vertBin;
      ChipWindowX = chipWindowX;
      ChipWindowY = chipWindowY;
      ChipWindowWidth = chipWindowWidth;
      ChipWindowHeight = chipWindowHeight;
    }

    /// <summary>
    ///   Indicates the "horizontal" binning factor. Each square of [horizontal]x[vertical] camera pixels
    ///   will be combined to produce one image pixel (at the expense of the XY resolution).
    ///   The resultant pixel will be brighter than a single pixel, especially with short exposures.
    ///   Typically, fluorescence images respond well to 2x2 binning.  Since the microscope has a 20%
    ///   undersampling at the large pixels, the effective resolution will be comparable to the one at smaller
    ///   pixels.
    ///   For highly demanding transmitted light images, binning is not recommended unless absolutely necessary.
    /// </summary>
    [DataMember]
    public int HorizontalBinning { get; set; }

    /// <summary>
    ///   Indicates the "vertical" binning factor. Each square of [horizontal]x[vertical] camera pixels
    ///   will be combined to produce one image pixel (at the expense of the XY resolution).
    ///   The resultant pixel will be brighter than a single pixel, especially with short exposures.
    ///   Typically, fluorescence images respond well to 2x2 binning.  Since the microscope has a 20%
    ///   undersampling at the large pixels, the effective resolution will be comparable to the one at smaller
    ///   pixels.
    ///   For highly demanding transmitted light images, binning is not recommended unless absolutely necessary.
    /// </summary>
    [DataMember]
    public int VerticalBinning { get; set; }

    /// <summary>
    ///   The coordinates of the camera chip (lower left corner - the camera pixel where
    ///   the image starts).
    /// </summary>
    [DataMember]
    public int ChipWindowX { get; set; }

    /// <summary>
    ///   The coordinates of the camera chip (lower left corner - the camera pixel where
    ///   the image starts).
    /// </summary>
    [DataMember]
    public int ChipWindowY { get; set; }

    /// <summary>
    ///   The size of the image (width and height in camera pixels)
    /// </summary>
    [DataMember]
    public int ChipWindowWidth { get; set; }

    /// <summary>
    ///   The size of the image (width and height in camera pixels)
    /// </summary>
    [DataMember]
    public int ChipWindowHeight { get; set; }
  }
}
