/*
 * Event payload that pairs an info board Tag with a message text.
 */
using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class InfoBoardEventArgs : EventArgs
  {
    public InfoBoardEventArgs( int idx, string txt )
    {
      // The idx argument is stored as Tag.
      Tag = idx;
      Message = txt;
    }

    [DataMember]
    public int Tag { get; set; }

    [DataMember]
    public string Message { get; set; }
  }
}
