/*
 * Event payload for one acquired image: its file path, its stage, focus and time position, its
 * pixel value range, the acquisition guid, its indexes within the acquisition and its channel.
 */
using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class ImageAcquiredEventArgs : EventArgs
  {
    /// <summary>
    /// Short form for images with no acquisition context: the guid becomes Guid.Empty, every index
    /// is 0 and the channel is null.
    /// </summary>
    public ImageAcquiredEventArgs( string path, ImagePosition pos, int min, int max ) :
      this( path, pos, min, max, Guid.Empty, new ImageIndexes(), null )
    {
    }

    public ImageAcquiredEventArgs( string path, ImagePosition pos, int min, int max, Guid guid,
      ImageIndexes indexes, AcquisitionChannel channelDescr )
    {
      FilePath = path;
      Position = pos;
      Guid = guid;
      // The constructor takes min before max, so swapping the two arguments inverts the stored
      // range without any error.
      MinPixelValue = min;
      MaxPixelValue = max;
      Indexes = indexes;
      ChannelDescr = channelDescr;
    }

    [DataMember]
    public string FilePath { get; set; }

    [DataMember]
    public ImagePosition Position { get; set; }

    [DataMember]
    public Guid Guid { get; set; }

    [DataMember]
    public int MaxPixelValue { get; set; }

    [DataMember]
    public int MinPixelValue { get; set; }

    [DataMember]
    public ImageIndexes Indexes { get; set; }

    [DataMember]
    public AcquisitionChannel ChannelDescr { get; set; }
  }
}
