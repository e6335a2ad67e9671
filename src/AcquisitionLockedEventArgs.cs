/*
 * Event payload that carries one AcquisitionLockInfo, stored as given, from which receivers read
 * the lock state, owner and acquisition guid.
 */
using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class AcquisitionLockedEventArgs : EventArgs
  {
    public AcquisitionLockedEventArgs( AcquisitionLockInfo info )
    {
      AcquisitionLockInfo = info;
    }

    [DataMember]
    public AcquisitionLockInfo AcquisitionLockInfo { get; set; }
  }
}
