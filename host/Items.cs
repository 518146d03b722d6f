// The item database prefab's Inspector data: host/Data/Items.csv, one BaseItem a row, a column a field (lists split by ';').
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Items
{
	/// <summary>
	/// Reads Data/Items.csv beside the running assembly; the first line names BaseItem fields, and
	/// each later non-blank line becomes one BaseItem. Cells split on plain commas, so a value
	/// cannot itself hold a comma.
	/// </summary>
	public static List<BaseItem> Load()
	{
		var items = new List<BaseItem>();
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "Items.csv"));
		string[] header = lines[0].Split(',');
		for (int row = 1; row < lines.Length; row++)
		{
			if (lines[row].Trim().Length == 0) continue;
			string[] cells = lines[row].Split(',');
			var item = new BaseItem();
			// Cells beyond the header, or a row shorter than it, are ignored; an empty cell leaves
			// that field at its default.
			for (int col = 0; col < header.Length && col < cells.Length; col++)
				if (cells[col].Length > 0) Set(item, header[col], cells[col]);
			items.Add(item);
		}
		return items;
	}

	static void Set(BaseItem item, string fieldName, string cell)
	{
		// GetField finds public fields only; a header naming none gives null here.
		FieldInfo field = typeof(BaseItem).GetField(fieldName);
		Type type = field.FieldType;
		// A generic field is taken as a list already in the item: "a;b" appends two converted
		// elements to it.
		if (type.IsGenericType)
		{
			var list = (IList)field.GetValue(item);
			foreach (string part in cell.Split(';')) list.Add(Value(type.GetGenericArguments()[0], part));
		}
		else field.SetValue(item, Value(type, cell));
	}

	static object Value(Type type, string text)
	{
		if (type.IsEnum) return Enum.Parse(type, text);
		// The cell names a static field of PurchaseAction, whose value is stored.
		if (type == typeof(PurchaseAction)) return typeof(PurchaseAction).GetField(text).GetValue(null);
		// Colour cells are not parsed: any non-empty one becomes white.
		if (type == typeof(Color)) return Color.white;
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
