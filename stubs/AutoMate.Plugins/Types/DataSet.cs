// Stand-in for the automation host's plug-in SDK: only the members the plug-in calls.
namespace AutoMate.Plugins.Types
{
    using System.Collections.Generic;

    /// <summary>
    /// A task dataset: named columns and rows of values.
    /// </summary>
    public class DataSet
    {
        /// <summary>
        /// Creates an empty dataset with the given columns.
        /// </summary>
        public DataSet(params string[] columns)
        {
            Columns = columns;
        }

        /// <summary>The column names.</summary>
        public string[] Columns { get; }

        /// <summary>The rows, each one value a column.</summary>
        public List<object[]> Rows { get; } = new List<object[]>();

        /// <summary>
        /// Creates a row of this dataset from one value a column, in column order.
        /// </summary>
        public object[] CreateRow(params object[] values)
        {
            var row = new object[Columns.Length];
            values.CopyTo(row, 0);
            return row;
        }
    }
}
