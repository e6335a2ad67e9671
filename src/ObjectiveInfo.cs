using System.Runtime.Serialization;
using System.Windows.Media;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  /// Describes one slot of the objective turret.
  /// </summary>
  [DataContract]
  public class ObjectiveInfo
  {
    /// <summary>
    ///   Magnification might have the format  [0]#[0]#[0] - 0 meaning optional
    ///   and # a number eg 50, 2, 500 or 1.6, 0.32, 10.5.
    /// </summary>
    [DataMember]
    public string Magnification { get; set; }

    /// <summary>
    /// Colour shown to the user alongside the magnification text.
    /// </summary>
    [DataMember]
    public Color MagColor { get; set; }

    /// <summary>
    /// ObjectiveImmersion must also be serializable, since it crosses the wire with this type.
    /// </summary>
    [DataMember]
    public ObjectiveImmersion Immersion { get; set; }

    /// <summary>
    /// True marks a turret slot with no objective. The other fields are then not meaningful.
    /// </summary>
    [DataMember]
    public bool Empty { get; set; }
  }
}
