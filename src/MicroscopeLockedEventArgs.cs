/*
 * Event payload that carries one MicroscopeLockInfo, stored as given, from which receivers read
 * the lock state, owner and acquisition guid.
 */
using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class MicroscopeLockedEventArgs : EventArgs
  {
    public MicroscopeLockedEventArgs( MicroscopeLockInfo info )
    {
      MicroscopeLockInfo = info;
    }

    [DataMember]
    public MicroscopeLockInfo MicroscopeLockInfo { get; set; }
  }
}
