/*
 * Turns each .txt table source under tools/tables, outside bin and obj, into a packed .bytes
 * table, and stops at the first file that fails. For each source, MakeTable drops blank and //
 * lines and finds the SSRes row class named on the first remaining line. Each later line becomes a
 * row: SplitRow cuts it into field=value pairs, Set writes them in by reflection, and the row is
 * packed after the count. Exceptions reach Main, which prints them with the file name and returns
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using tsf4g_tdr_csharp;

// Makes Assets/Resources/LocalConfig/<path>.bytes from tools/tables/<path>.txt.
// A source file: "//" comment lines, the row class (an SSRes type) on the first line, then one row a line as
// field=value pairs: numbers, "quoted text", arrays as field=v0,v1,... or field[i]=v, struct members as field[i].member=v.
// A table is a big-endian uint32 row count, then each row as its class packs it (pack(ref buf, 0)).
public static class Program
{
	public static int Main(string[] args)
	{
		string root = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
		string srcDir = Path.Combine(root, "tools", "tables");
		string outDir = Path.Combine(root, "Assets", "Resources", "LocalConfig");
		if (!Directory.Exists(srcDir))
		{
			Console.Error.WriteLine("run from the project root (no " + srcDir + ")");
			return 1;
		}
		string[] sources = Directory.GetFiles(srcDir, "*.txt", SearchOption.AllDirectories);
		// Ordinal sorting makes files run and print in the same order on every machine, since
		// GetFiles returns them in no set order.
		Array.Sort(sources, StringComparer.Ordinal);
		foreach (string src in sources)
		{
			string rel = Path.GetRelativePath(srcDir, src);
			// Any relative path that begins with these letters is skipped, so a folder named
			// binary would be skipped too.
			if (rel.StartsWith("bin") || rel.StartsWith("obj"))
			{
				continue;
			}
			string dest = Path.Combine(outDir, Path.ChangeExtension(rel, ".bytes"));
			try
			{
				int rows = MakeTable(src, dest);
				Console.WriteLine(Path.ChangeExtension(rel, null) + ": " + rows + " rows");
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(rel + ": " + e.Message);
				// Tables made before this point stay written, and later sources are not processed.
				return 1;
			}
		}
		return 0;
	}

	static int MakeTable(string src, string dest)
	{
		List<string> lines = new List<string>();
		foreach (string line in File.ReadAllLines(src))
		{
			string text = line.Trim();
			if (text.Length > 0 && !text.StartsWith("//"))
			{
				lines.Add(text);
			}
		}
		// A source with no non-comment lines fails here with an index error, which Main reports
		// like any other.
		Type rowType = typeof(SSRes.tsf4g_csharp_interface).Assembly.GetType("SSRes." + lines[0]);
		if (rowType == null || !typeof(SSRes.tsf4g_csharp_interface).IsAssignableFrom(rowType))
		{
			throw new Exception("no row class SSRes." + lines[0]);
		}

		byte[] buffer = new byte[1 << 20];
		TdrWriteBuf writeBuf = new TdrWriteBuf(ref buffer, buffer.Length);
		// The count leaves out the class line, so a class line and three row lines write 3.
		Check(writeBuf.writeUInt32((uint)(lines.Count - 1)), "count");
		for (int i = 1; i < lines.Count; i++)
		{
			// Set touches only the fields a line names, so every other field keeps what construct
			// gave it.
			SSRes.tsf4g_csharp_interface row = (SSRes.tsf4g_csharp_interface)Activator.CreateInstance(rowType);
			Check(row.construct(), "construct");
			foreach (KeyValuePair<string, string> pair in SplitRow(lines[i]))
			{
				Set(row, pair.Key, pair.Value);
			}
			Check(row.pack(ref writeBuf, 0), "row " + i);
		}
		Directory.CreateDirectory(Path.GetDirectoryName(dest));
		File.WriteAllBytes(dest, writeBuf.getBeginPtr());
		return lines.Count - 1;
	}

	static void Check(TdrError.ErrorType ret, string what)
	{
		if (TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			throw new Exception(what + ": " + ret);
		}
	}

	// field=value pairs split at spaces outside quotes.
	static List<KeyValuePair<string, string>> SplitRow(string line)
	{
		List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
		// Quote marks toggle quoting and are dropped, so a="x y" b=2 yields (a, x y) and (b, 2).
		// An unclosed quote runs to the end of the line.
		int pos = 0;
		while (pos < line.Length)
		{
			if (line[pos] == ' ' || line[pos] == '\t')
			{
				pos++;
				continue;
			}
			int eq = line.IndexOf('=', pos);
			if (eq < 0)
			{
				throw new Exception("no '=' in: " + line.Substring(pos));
			}
			string key = line.Substring(pos, eq - pos);
			pos = eq + 1;
			StringBuilder value = new StringBuilder();
			bool quoted = false;
			while (pos < line.Length && (quoted || (line[pos] != ' ' && line[pos] != '\t')))
			{
				if (line[pos] == '"')
				{
					quoted = !quoted;
				}
				else
				{
					value.Append(line[pos]);
				}
				pos++;
			}
			pairs.Add(new KeyValuePair<string, string>(key, value.ToString()));
		}
		return pairs;
	}

	// key: field, field[i] or field[i].member (nested).
	static void Set(object target, string key, string value)
	{
		int dot = key.IndexOf('.');
		string head = dot < 0 ? key : key.Substring(0, dot);
		int index = -1;
		int bracket = head.IndexOf('[');
		if (bracket >= 0)
		{
			// The index is the text between the bracket and the last character. For parts[1].id
			// this gives head parts[1], index 1 and field parts, and the recursion then sets id on
			// element 1.
			index = int.Parse(head.Substring(bracket + 1, head.Length - bracket - 2), CultureInfo.InvariantCulture);
			head = head.Substring(0, bracket);
		}
		FieldInfo field = target.GetType().GetField(head);
		if (field == null)
		{
			throw new Exception(target.GetType().Name + " has no field " + head);
		}
		object current = field.GetValue(target);
		if (dot >= 0)
		{
			Set(index < 0 ? current : ((Array)current).GetValue(index), key.Substring(dot + 1), value);
		}
		else if (field.FieldType == typeof(byte[]))
		{
			// byte[] fields are tested before other arrays, so they always take text and never
			// comma-separated numbers.
			byte[] text = Encoding.UTF8.GetBytes(value);
			byte[] dest = (byte[])current;
			// At least one zero byte must remain, so a 32-byte field takes up to 31 UTF-8 bytes.
			// Clearing first leaves none of an older value behind.
			if (text.Length >= dest.Length)
			{
				throw new Exception(head + " is longer than " + (dest.Length - 1) + " bytes");
			}
			Array.Clear(dest, 0, dest.Length);
			Array.Copy(text, dest, text.Length);
		}
		else if (field.FieldType.IsArray)
		{
			Array array = (Array)current;
			Type element = field.FieldType.GetElementType();
			if (index >= 0)
			{
				array.SetValue(Number(value, element), index);
				return;
			}
			// A list fills from element 0, and later elements keep their values. More items than
			// the array holds throws.
			string[] items = value.Split(',');
			if (items.Length > array.Length)
			{
				throw new Exception(head + " holds " + array.Length + " values");
			}
			for (int i = 0; i < items.Length; i++)
			{
				array.SetValue(Number(items[i], element), i);
			}
		}
		else
		{
			field.SetValue(target, Number(value, field.FieldType));
		}
	}

	static object Number(string text, Type type)
	{
		// Invariant culture keeps '.' as the decimal point on any machine. Text that does not
		// parse or fit, such as 300 for a byte, throws.
		return Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
	}
}
