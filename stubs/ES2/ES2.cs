// Stand-in for Easy Save 2 (ES2), a Unity add-on: "file?tag=name" paths, each file a plain text file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// File format, one line per tag: tag TAB kind TAB shape TAB value TAB value ...
// kind is int, bool, float or string; shape is "-" for one value, "N" for an array, "N,M" for a 2D array (values row by row).
public static class ES2
{
	public static void Save<T>(T value, string path)
	{
		string file, tag;
		Parse(path, out file, out tag);
		tag = tag ?? "";
		Type type = value == null ? typeof(T) : value.GetType();
		StringBuilder line = new StringBuilder(tag);
		if (type.IsArray)
		{
			Array array = (Array)(object)value;
			string[] dims = new string[array.Rank];
			for (int d = 0; d < array.Rank; d++)
			{
				dims[d] = array.GetLength(d).ToString(CultureInfo.InvariantCulture);
			}
			line.Append('\t').Append(Kind(type.GetElementType())).Append('\t').Append(string.Join(",", dims));
			foreach (object item in array)
			{
				line.Append('\t').Append(Encode(item));
			}
		}
		else
		{
			line.Append('\t').Append(Kind(type)).Append("\t-\t").Append(Encode(value));
		}
		List<string> lines = ReadLines(file);
		int index = Find(lines, tag);
		if (index < 0)
		{
			lines.Add(line.ToString());
		}
		else
		{
			lines[index] = line.ToString();
		}
		WriteLines(file, lines);
		Host.Trace("save " + path);
	}

	public static T Load<T>(string path)
	{
		return (T)Decode(path, typeof(T));
	}

	public static T[] LoadArray<T>(string path)
	{
		return (T[])Decode(path, typeof(T[]));
	}

	public static T[,] Load2DArray<T>(string path)
	{
		return (T[,])Decode(path, typeof(T[,]));
	}

	// With a tag: whether the file holds it; without: whether the file exists.
	public static bool Exists(string path)
	{
		string file, tag;
		Parse(path, out file, out tag);
		if (tag == null)
		{
			return File.Exists(FullPath(file));
		}
		return Find(ReadLines(file), tag) >= 0;
	}

	// With a tag: removes that tag; without: removes the whole file.
	public static void Delete(string path)
	{
		string file, tag;
		Parse(path, out file, out tag);
		if (tag == null)
		{
			if (File.Exists(FullPath(file)))
			{
				File.Delete(FullPath(file));
			}
			return;
		}
		List<string> lines = ReadLines(file);
		int index = Find(lines, tag);
		if (index >= 0)
		{
			lines.RemoveAt(index);
			WriteLines(file, lines);
		}
	}

	static object Decode(string path, Type type)
	{
		string file, tag;
		Parse(path, out file, out tag);
		if (!File.Exists(FullPath(file)))
		{
			throw new FileNotFoundException("ES2: file \"" + file + "\" does not exist.", FullPath(file));
		}
		List<string> lines = ReadLines(file);
		int index = Find(lines, tag ?? "");
		if (index < 0)
		{
			throw new KeyNotFoundException("ES2: tag \"" + tag + "\" was not found in file \"" + file + "\".");
		}
		string[] fields = lines[index].Split('\t');
		Type element = type.IsArray ? type.GetElementType() : type;
		int rank = type.IsArray ? type.GetArrayRank() : 0;
		string[] shape = fields[2] == "-" ? new string[0] : fields[2].Split(',');
		if (fields[1] != Kind(element) || shape.Length != rank)
		{
			throw new InvalidCastException("ES2: tag \"" + tag + "\" holds " + fields[1] + " " + fields[2] + ", not " + type.Name + ".");
		}
		if (rank == 0)
		{
			return Parse(fields[3], element);
		}
		int[] lengths = new int[rank];
		for (int d = 0; d < rank; d++)
		{
			lengths[d] = int.Parse(shape[d], CultureInfo.InvariantCulture);
		}
		Array array = Array.CreateInstance(element, lengths);
		int[] at = new int[rank];
		for (int i = 0; i < array.Length; i++)
		{
			int rest = i;
			for (int d = rank - 1; d >= 0; d--)
			{
				at[d] = rest % lengths[d];
				rest /= lengths[d];
			}
			array.SetValue(Parse(fields[3 + i], element), at);
		}
		return array;
	}

	static void Parse(string path, out string file, out string tag)
	{
		file = path;
		tag = null;
		int q = path.IndexOf('?');
		if (q < 0)
		{
			return;
		}
		file = path.Substring(0, q);
		// Only the tag parameter is read. Other path parameters that Easy Save 2 accepts, such as
		// encrypt and password, are ignored here.
		foreach (string part in path.Substring(q + 1).Split('&'))
		{
			if (part.StartsWith("tag=", StringComparison.Ordinal))
			{
				tag = part.Substring(4);
			}
		}
	}

	static string FullPath(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	static List<string> ReadLines(string file)
	{
		string full = FullPath(file);
		return File.Exists(full) ? new List<string>(File.ReadAllLines(full)) : new List<string>();
	}

	static void WriteLines(string file, List<string> lines)
	{
		string full = FullPath(file);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		File.WriteAllLines(full, lines);
	}

	static int Find(List<string> lines, string tag)
	{
		for (int i = 0; i < lines.Count; i++)
		{
			if (lines[i].StartsWith(tag + "\t", StringComparison.Ordinal))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Only int, bool, float and string have a kind. Easy Save 2 itself also saves Unity types such
	/// as Vector3 and Color, which this stub throws on.
	/// </summary>
	static string Kind(Type type)
	{
		if (type == typeof(int)) return "int";
		if (type == typeof(bool)) return "bool";
		if (type == typeof(float)) return "float";
		if (type == typeof(string)) return "string";
		throw new NotSupportedException("ES2 stand-in: cannot save " + type.Name + ".");
	}

	static string Encode(object value)
	{
		if (value is float)
		{
			return ((float)value).ToString("R", CultureInfo.InvariantCulture);
		}
		if (value is int)
		{
			return ((int)value).ToString(CultureInfo.InvariantCulture);
		}
		if (value is bool)
		{
			return (bool)value ? "true" : "false";
		}
		string s = (string)value;
		return s == null ? "\\0" : s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	static object Parse(string text, Type type)
	{
		if (type == typeof(float))
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
		if (type == typeof(int))
		{
			return int.Parse(text, CultureInfo.InvariantCulture);
		}
		if (type == typeof(bool))
		{
			return text == "true";
		}
		if (text == "\\0")
		{
			return null;
		}
		StringBuilder s = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '\\' && i + 1 < text.Length)
			{
				i++;
				s.Append(text[i] == 't' ? '\t' : text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i]);
			}
			else
			{
				s.Append(text[i]);
			}
		}
		return s.ToString();
	}
}
