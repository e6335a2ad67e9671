using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Sent once the tileset with this guid has finished, matching the guid passed to AcquireTileSet.
  /// </summary>
  [DataContract]
  public class TileSetCompletedEventArgs : EventArgs
  {
    /// <summary>
    /// The guid is echoed unchanged from the request.
    /// </summary>
    public TileSetCompletedEventArgs(Guid guid)
    {
      Guid = guid;
    }

    /// <summary>
    ///   The Guid indentifying the tileset that just completed.
    /// </summary>
    [DataMember]
    public Guid Guid { get; set; }
  }
}
