using System.Collections.Generic;

namespace BTool
{
	/// <summary>
	/// A parsed table from a plain CSV text: every line is a row and every comma starts a new cell
	/// (no quoting); a line break at the very end of the text starts no row. Row 0 is the file's
	/// first line, the header, and it is counted in RowLeng like any other row: readers by index
	/// start at row 1, and a reader that walks every row (the monster weights) sees the header
	/// too, so a header cell such a reader parses is left empty. GetDataByID looks through every
	/// row, the header included; no caller asks for a header id.
	/// </summary>
	public class CsvData
	{
		private List<string[]> rows = new List<string[]>();

		public CsvData(string text)
		{
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			int count = (lines[lines.Length - 1].Length == 0) ? lines.Length - 1 : lines.Length;
			for (int i = 0; i < count; i++)
			{
				rows.Add(lines[i].Split(','));
			}
		}

		/// <summary>
		/// Number of rows, the header row 0 included.
		/// </summary>
		public int RowLeng
		{
			get { return rows.Count; }
		}

		/// <summary>
		/// The cell's text; "" for an empty cell or a column past the end of a short row.
		/// </summary>
		public string GetDataByIndex(int row, int col)
		{
			string[] cells = rows[row];
			return (col < cells.Length) ? cells[col] : string.Empty;
		}

		/// <summary>
		/// The cell in column col of the first row whose column 0 is id; null when no row has it.
		/// </summary>
		public string GetDataByID(string id, int col)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				if (rows[i][0] == id)
				{
					return GetDataByIndex(i, col);
				}
			}
			return null;
		}
	}
}
