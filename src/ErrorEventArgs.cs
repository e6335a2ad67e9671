/*
 * Event payload that carries an error description string, stored exactly as passed, null included.
 */
using System;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class ErrorEventArgs : EventArgs
  {
    public ErrorEventArgs( string error )
    {
      ErrorDescr = error;
    }

    [DataMember]
    public string ErrorDescr { get; set; }
  }
}
