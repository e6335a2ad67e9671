using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This class contains the information about the state of an acquisition lock
  /// </summary>
  [DataContract]
  public class AcquisitionLockInfo
  {
    /// <summary>
    ///   This is the constructor
    /// </summary>
    /// <param name="isLocked">
    ///   boolean
    /// </param>
    /// <param name="owner">
    ///   string
    /// </param>
    public AcquisitionLockInfo( bool isLocked, string owner ) : this( isLocked, owner, Guid.Empty )
    {
    }

    /// <param name="isLocked">
    ///   True indicates that the microscope is locked by somebody and therefore can't execute any
    ///   command
    /// </param>
    /// <param name="owner">
    ///   The owner is the name of the application that locked the microscope for exclusive use
    /// </param>
    /// <param name="guid">
    ///   The guid is the guid of the ongoing acquisition
    /// </param>
    public AcquisitionLockInfo( bool isLocked, string owner, Guid guid )
    {
      // The owner string and guid are stored without validation. A null owner is kept as null.
      IsLocked = isLocked;
      Owner = owner;
      Guid = guid;
    }

    /// <summary>
    /// This flag alone tells clients whether an acquisition holds the lock. Owner and Guid only
    /// describe that holder.
    /// </summary>
    [DataMember]
    public bool IsLocked { get; set; }

    [DataMember]
    public string Owner { get; set; }

    /// <summary>
    ///   The guid associated with this acquisition or Guid.Empty if there is no such guid
    /// </summary>
    [DataMember]
    public Guid Guid { get; set; }
  }
}
