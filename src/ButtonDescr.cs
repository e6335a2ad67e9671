/*
 * Serializable button description with an image, tooltip text and an integer Tag, which callers
 * pass back to press that button.
 */
using System.Drawing;
using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  [DataContract]
  public class ButtonDescr
  {
    [DataMember]
    public Bitmap Image { get; set; }

    [DataMember]
    public string TooltipText { get; set; }

    [DataMember]
    public int Tag { get; set; }
  }
}
