using System.Runtime.Serialization;

namespace Rendario.Applications.Perseus.La.Interfaces
{
  /// <summary>
  ///   This contains the rowCount and column count of a microplate
  ///   For example a 96 well plate would contain 12 columns and 8 rows.
  /// </summary>
  [DataContract]
  public class WellPlateDescription
  {
    /// <summary>
    ///   This is the constructor.
    /// </summary>
    /// <param name="rowCount">
    ///   This is the number of rows there are in a microplate
    /// </param>
    /// <param name="columnCount">
    ///   This is the number of columns there are in a microplate
    /// </param>
    public WellPlateDescription( int rowCount, int columnCount )
    {
      // Fields are stored as given, with no range check. A zero or negative count is passed
      // through unchanged.
      RowCount = rowCount;
      ColumnCount = columnCount;
    }

    /// <summary>
    ///   Represents the row count
    /// </summary>
    [DataMember]
    public int RowCount { get; set; }

    /// <summary>
    ///   Represents the column count
    /// </summary>
    [DataMember]
    public int ColumnCount { get; set; }
  } // end WellPlateDescription
} // end namespace
