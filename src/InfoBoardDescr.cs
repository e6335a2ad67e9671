/*
 * Serializable description of an info board: its label, its integer Tag and whether it is active.
 */
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class InfoBoardDescr
  {
    [DataMember]
    public string Label { get; set; }

    [DataMember]
    public int Tag { get; set; }

    [DataMember]
    public bool Active { get; set; }
  }
}
