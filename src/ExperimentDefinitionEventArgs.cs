/*
 * Event payload for an experiment's layout: a list of file dimension records plus the guid that
 * the acquisition will use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class ExperimentDefinitionEventArgs : EventArgs
  {
    /// <summary>
    /// Neither argument is checked, so a null list is kept as it is and FileDimensions can be null.
    /// </summary>
    public ExperimentDefinitionEventArgs( List<ExternExperimentFileDimensions> fileDimensions, Guid guid )
    {
      FileDimensions = fileDimensions;
      Guid = guid;
    }

    [DataMember]
    public List<ExternExperimentFileDimensions> FileDimensions { get; set; }

    /// <summary>
    ///   The guid to be used during acquisition
    /// </summary>
    [DataMember]
    public Guid Guid { get; set; }
  }
}
