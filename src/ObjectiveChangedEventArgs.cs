/*
 * Event payload that carries a single objective index, stored unchanged in Index.
 */
using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{

  [DataContract]
  public class ObjectiveChangedEventArgs : EventArgs
  {
    public ObjectiveChangedEventArgs(int idx)
    {
      Index = idx;
    }

    [DataMember]
    public int Index { get; set; }
  }

}
