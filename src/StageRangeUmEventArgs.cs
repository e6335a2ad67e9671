using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Reports the travel extent of the stage, the same value GetStageRangeUm returns.
  /// </summary>
  [DataContract]
  public class StageRangeUmEventArgs : EventArgs
  {
    /// <summary>
    /// The size is copied, since Size is a value type.
    /// </summary>
    public StageRangeUmEventArgs( Size stageRangeUm )
    {
      StageRangeUm = stageRangeUm;
    }

    /// <summary>
    ///   This contains the size of the stage range in micrometer
    /// </summary>
    [DataMember]
    public Size StageRangeUm { get; set; }
  }
}
