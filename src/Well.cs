using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This class contains a row and column index of a particular well.
  ///   <remarks>
  ///     Indexes are 0 based
  ///   </remarks>
  /// </summary>
  [DataContract]
  public class Well
  {
    /// <summary>
    ///   This is the constructor
    /// </summary>
    /// <param name="rowIndex">
    ///   This is the row index
    /// </param>
    /// <param name="columnIndex">
    ///   This is the column index
    /// </param>
    public Well( int rowIndex, int columnIndex )
    {
      // Indexes are zero based. Row 0, column 0 is the first well of a WellPlateDescription.
      RowIndex = rowIndex;
      ColumnIndex = columnIndex;
    }

    /// <summary>
    ///   Gets or sets the row index
    /// </summary>
    [DataMember]
    public int RowIndex { get; set; }

    /// <summary>
    ///   Gets or sets the column index
    /// </summary>
    [DataMember]
    public int ColumnIndex { get; set; }
  }
}
