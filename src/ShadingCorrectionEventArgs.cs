/*
 * Event payload that holds a list of booleans called ChannelCorrectionList.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class ShadingCorrectionEventArgs : EventArgs
  {
    public ShadingCorrectionEventArgs(List<bool> correctionList)
    {
      // The list is stored as passed: its order and length are whatever the sender supplied, and a
      // null list is accepted.
      ChannelCorrectionList = correctionList;
    }

    [DataMember]
    public List<bool> ChannelCorrectionList { get; set; }
  }
}
