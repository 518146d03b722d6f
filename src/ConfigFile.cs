/*
 * Loads one CSV config. On Awake the TextAsset is parsed into CSVData, and then OnConfigFileLoaded
 * is sent. CSVData drops the header and blank lines and splits each row into trimmed cells,
 * honouring quotes. Its getters look up a cell by column and row, parse it with the invariant
 * culture, and on a missing or unreadable cell log the error and leave a default. If no asset is
 * set, CsvData stays null and no message is sent, so ConfigFileManager counts the file as not
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// One CSV config asset. Parses its TextAsset on Awake and sends OnConfigFileLoaded with this GameObject as Source.
/// </summary>
public class ConfigFile : MonoBehaviour
{
	public ConfigFileType ConfigType;
	public TextAsset csvFile;

	/// <summary>
	/// Null until Awake has parsed the asset.
	/// </summary>
	public CSVData CsvData { get; private set; }

	void Awake()
	{
		if (csvFile == null)
		{
			Debug.LogError("ConfigFile " + ConfigType + " has no CSV asset");
			return;
		}
		CsvData = new CSVData(ConfigType.ToString(), csvFile.text);
		MessageManager.SendToListeners(new Message(gameObject, MessageID.OnConfigFileLoaded));
	}

	/// <summary>
	/// The cells of a CSV file. The first line is the header; row 0 is the first line after it.
	/// A cell that cannot be read is logged and gives the type's default.
	/// </summary>
	public class CSVData
	{
		private readonly string name;
		private readonly List<string[]> rows = new List<string[]>();

		public int numRows { get { return rows.Count; } }

		public CSVData(string name, string text)
		{
			this.name = name;
			// Line endings are normalised first, so "a,b\r\n1,2\r\n" gives "a,b", "1,2" and "".
			// The header is skipped and the blank last line dropped, which leaves row 0 as "1,2".
			// Lines are split before quotes are read, so a quoted cell cannot span lines.
			string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length > 0)
					rows.Add(SplitLine(lines[i]));
			}
		}

		/// <summary>
		/// A doubled quote inside quotes is one literal quote, so the line a, "x,""y""" ,b gives
		/// the cells a, x,"y" and b. Trimming also removes spaces at the ends of quoted text.
		/// </summary>
		private static string[] SplitLine(string line)
		{
			List<string> cells = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else if (c == '"')
						quoted = false;
					else
						cell.Append(c);
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					cells.Add(cell.ToString().Trim());
					cell.Length = 0;
				}
				else
					cell.Append(c);
			}
			// The last cell is added after the loop, so "a," gives two cells, the second one
			// empty.
			cells.Add(cell.ToString().Trim());
			return cells.ToArray();
		}

		private bool GetCell(int col, int row, out string cell)
		{
			cell = null;
			// A negative index, or a column past the end of a shorter row, is a missing cell.
			if (row < 0 || row >= rows.Count || col < 0 || col >= rows[row].Length)
			{
				Error(col, row, "no such cell");
				return false;
			}
			cell = rows[row][col];
			return true;
		}

		private void Error(int col, int row, string what)
		{
			Debug.LogError("Config " + name + " (row " + row + ", col " + col + "): " + what);
		}

		public void GetStringValue(int col, int row, out string value)
		{
			// A missing cell leaves value null.
			GetCell(col, row, out value);
		}

		public void GetIntValue(int col, int row, out int value)
		{
			string cell;
			value = 0;
			// The invariant culture lets "1.5" or "-3" parse the same whatever the device locale.
			// A failed parse leaves 0.
			if (GetCell(col, row, out cell) && !int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				Error(col, row, "not an int: '" + cell + "'");
		}

		public void GetFloatValue(int col, int row, out float value)
		{
			string cell;
			value = 0f;
			if (GetCell(col, row, out cell) && !float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				Error(col, row, "not a float: '" + cell + "'");
		}

		public void GetBoolValue(int col, int row, out bool value)
		{
			string cell;
			value = false;
			if (!GetCell(col, row, out cell))
				return;
			// Matching ignores case, so "Yes" is true. Any other text logs an error and gives
			// false.
			switch (cell.ToLowerInvariant())
			{
				case "true": case "yes": case "1":
					value = true;
					break;
				case "false": case "no": case "0":
					break;
				default:
					Error(col, row, "not a bool: '" + cell + "'");
					break;
			}
		}

		public void GetEnumValue<T>(int col, int row, out T value) where T : struct
		{
			string cell;
			value = default(T);
			if (GetCell(col, row, out cell) && !ParseEnum(cell, out value))
				Error(col, row, "not a " + typeof(T).Name + ": '" + cell + "'");
		}

		public void GetIntListValue(int col, int row, ref List<int> list)
		{
			List<string> items = GetList(col, row, ref list);
			foreach (string item in items)
			{
				int value;
				if (int.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
					list.Add(value);
				else
					Error(col, row, "not an int: '" + item + "'");
			}
		}

		public void GetEnumListValue<T>(int col, int row, ref List<T> list) where T : struct
		{
			List<string> items = GetList(col, row, ref list);
			foreach (string item in items)
			{
				T value;
				if (ParseEnum(item, out value))
					list.Add(value);
				else
					Error(col, row, "not a " + typeof(T).Name + ": '" + item + "'");
			}
		}

		private List<string> GetList<T>(int col, int row, ref List<T> list)
		{
			// The list is created when null and cleared, so it ends up holding only this cell's
			// items. The cell is split on ';' and blank items are dropped: "1; 2;;3" gives 1, 2
			// and 3.
			if (list == null)
				list = new List<T>();
			list.Clear();
			List<string> items = new List<string>();
			string cell;
			if (GetCell(col, row, out cell))
			{
				foreach (string item in cell.Split(';'))
				{
					if (item.Trim().Length > 0)
						items.Add(item.Trim());
				}
			}
			return items;
		}

		private static bool ParseEnum<T>(string text, out T value) where T : struct
		{
			value = default(T);
			try
			{
				// Enum.Parse with ignoreCase accepts any casing of a name and also numeric text.
				// IsDefined then rejects a number with no member, such as "99".
				value = (T)Enum.Parse(typeof(T), text, true);
				return Enum.IsDefined(typeof(T), value);
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
	}
}
