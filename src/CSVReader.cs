using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Reads the CSV text of a data sheet (already decoded) into one dictionary per row, keyed by the
/// column names of the header row. Values that are whole numbers become int, other numbers float,
/// everything else stays a string. Quoted fields may hold commas, line breaks and doubled quotes
/// (""); lines may end in CRLF, LF or CR.
/// </summary>
public static class CSVReader
{
	public static List<Dictionary<string, object>> Read(string text)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		if (string.IsNullOrEmpty(text))
		{
			return list;
		}

		List<List<string>> rows = SplitRows(text);

		// The first line that is not blank names the columns; blank lines (every cell empty) are
		// skipped everywhere.
		List<string> header = null;
		for (int r = 0; r < rows.Count; r++)
		{
			List<string> values = rows[r];
			if (IsBlank(values))
			{
				continue;
			}

			if (header == null)
			{
				header = values;
				for (int i = 0; i < header.Count; i++)
				{
					header[i] = header[i].Trim();
				}
				continue;
			}

			// A short row only fills the columns it has; extra cells past the header are dropped,
			// as are columns with an empty name.
			Dictionary<string, object> entry = new Dictionary<string, object>();
			for (int i = 0; i < header.Count && i < values.Count; i++)
			{
				if (header[i].Length <= 0)
				{
					continue;
				}
				entry[header[i]] = ParseValue(values[i]);
			}
			list.Add(entry);
		}

		return list;
	}

	private static bool IsBlank(List<string> values)
	{
		for (int i = 0; i < values.Count; i++)
		{
			if (values[i].Length > 0)
			{
				return false;
			}
		}
		return true;
	}

	//------------------------------------------------------------------------------------------
	// int when the text is a whole number that fits, float when it is another number, else the
	// text itself.
	private static object ParseValue(string value)
	{
		string trimmed = value.Trim();
		if (trimmed.Length <= 0)
		{
			return value;
		}

		char c = trimmed[0];
		bool looksNumeric = (c >= '0' && c <= '9') || c == '-' || c == '+' || c == '.';
		if (looksNumeric)
		{
			int n;
			if (int.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
			{
				return n;
			}
			float f;
			if (float.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			{
				return f;
			}
		}

		return value;
	}

	//------------------------------------------------------------------------------------------
	// Splits the text into rows of cells. Unquoted cells are trimmed; the content of quoted cells is
	// kept as written, with "" read as one quote.
	private static List<List<string>> SplitRows(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool inQuotes = false;
		bool wasQuoted = false;

		int start = 0;
		if (text.Length > 0 && text[0] == '\uFEFF')		// byte order mark
		{
			start = 1;
		}

		for (int i = start; i < text.Length; i++)
		{
			char c = text[i];

			if (inQuotes)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else
					{
						inQuotes = false;
					}
				}
				else
				{
					cell.Append(c);
				}
				continue;
			}

			if (c == '"')
			{
				// A quote opens a quoted cell only at its start (spaces before it are dropped);
				// elsewhere it is an ordinary character.
				if (!wasQuoted && cell.ToString().Trim().Length == 0)
				{
					cell.Length = 0;
					inQuotes = true;
					wasQuoted = true;
				}
				else
				{
					cell.Append(c);
				}
			}
			else if (c == ',')
			{
				row.Add(EndCell(cell, wasQuoted));
				wasQuoted = false;
			}
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				row.Add(EndCell(cell, wasQuoted));
				wasQuoted = false;
				rows.Add(row);
				row = new List<string>();
			}
			else if (!wasQuoted)
			{
				cell.Append(c);
			}
			// Characters after a closing quote and before the next comma are ignored.
		}

		// Last line without a line break.
		if (cell.Length > 0 || wasQuoted || row.Count > 0)
		{
			row.Add(EndCell(cell, wasQuoted));
			rows.Add(row);
		}

		return rows;
	}

	private static string EndCell(StringBuilder cell, bool wasQuoted)
	{
		string value = wasQuoted ? cell.ToString() : cell.ToString().Trim();
		cell.Length = 0;
		return value;
	}
}
