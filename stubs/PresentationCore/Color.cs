// Stand-in for WPF's System.Windows.Media.Color (PresentationCore), which Mono does not have.
// Only what the callers here use: the A, R, G, B channels and FromRgb.
namespace System.Windows.Media
{
  /// <summary>
  /// An sRGB colour with an alpha channel. DataContractSerializer sends its four public channels.
  /// </summary>
  public struct Color
  {
    public byte A { get; set; }

    public byte R { get; set; }

    public byte G { get; set; }

    public byte B { get; set; }

    /// <summary>
    /// An opaque colour from its red, green and blue channels.
    /// </summary>
    public static Color FromRgb( byte r, byte g, byte b )
    {
      return new Color { A = 255, R = r, G = g, B = b };
    }
  }
}
