/*
 * Holds an image's integer indexes within a multidimensional acquisition; the shorter constructors
 * chain to the six-argument one and fill every omitted index with 0.
 */
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class ImageIndexes
  {
    public ImageIndexes() : this( 0, 0, 0, 0, 0 )
    {
    }

    public ImageIndexes( int x, int y ) : this( x, y, 0, 0, 0 )
    {
    }

    public ImageIndexes( int x, int y, int z, int c, int t ) : this( x, y, z, c, t, 0 )
    {
    }

    public ImageIndexes( int x, int y, int z, int c, int t, int fileIdx )
    {
      // Parameter x goes to Row and y goes to Column; for example, new ImageIndexes(3, 5) gives
      // Row 3, Column 5 and 0 for every other index.
      Row = x;
      Column = y;
      Plane = z;
      Channel = c;
      TimePoint = t;
      FileIndex = fileIdx;
    }

    [DataMember]
    public int Row { get; set; }

    [DataMember]
    public int Column { get; set; }

    [DataMember]
    public int Plane { get; set; }

    [DataMember]
    public int Channel { get; set; }

    [DataMember]
    public int TimePoint { get; set; }

    [DataMember]
    public int FileIndex { get; set; }
  }
}
