/*
 * Wraps binary, text and resource file access. WriteBinaryFile writes boxed values with a
 * BinaryWriter in list order. ReadBinaryFile walks a caller-built list of StructData descriptors
 * and fills each Data field from the stream in the same order. It skips one leading byte first, so
 * entries match only by position in the file. The other helpers wrap File and Resources calls,
 * logging failures and returning false or an empty string.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class FileUtils {

    public FileUtils() {
	}


	/// <summary>
	/// Returns false and writes nothing when the file already exists. Each element's exact runtime
	/// type picks the writer overload. Any other type throws ArgumentException, and a null element
	/// throws when GetType is called on it.
	/// </summary>
	public static bool WriteBinaryFile(string path, List<object> listData) {
		if(Exits(path)) {
			return false;
		}

		// Disposed on the way out, so a bad element does not leave the file open.
		using FileStream stream = new FileStream(path, FileMode.Create);
		using BinaryWriter writer = new BinaryWriter(stream);

		for(int i = 0; i < listData.Count; i++) {
			object data = listData[i];
			Type type = data.GetType();
			
			if(type == typeof(int)) {
				writer.Write((int) data);
			} else if(type == typeof(bool)) {
				writer.Write((bool) data);
			} else if(type == typeof(byte)) {
				writer.Write((byte) data);
			} else if(type == typeof(byte[])) {
				// byte[] and char[] are written raw with no count in front, while string uses
				// BinaryWriter's length-prefixed form.
				writer.Write((byte[]) data);
			} else if(type == typeof(char)) {
				writer.Write((char) data);
			} else if(type == typeof(char[])) {
				writer.Write((char[]) data);
			} else if(type == typeof(string)) {
				writer.Write((string) data);
			} else {
				throw new ArgumentException();
			}
		}

		writer.Close();
		stream.Close();

		return true;
	}

	/// <summary>
	/// Each descriptor in listData is updated in place through its Data field; the list is neither
	/// grown nor shrunk. FileMode.Open throws when the file does not exist.
	/// </summary>
	public static bool ReadBinaryFile(string path, ref List<StructData> listData) {
		// Disposed on the way out, so a bad entry or a short file does not leave the file open.
		using FileStream stream = new FileStream(path, FileMode.Open);
		using BinaryReader reader = new BinaryReader(stream);

		reader.ReadByte();	// skip null character.

		for(int i = 0; i < listData.Count; i++) {
			StructData data = listData[i];
			Type type = data.TypeData;

			if(type == typeof(int)) {
				data.Data = reader.ReadInt32();
			} else if(type == typeof(bool)) {
				data.Data = reader.ReadBoolean();
			} else if(type == typeof(byte)) {
				data.Data = reader.ReadByte();
			} else if(type == typeof(byte[])) {
				int lenght = 0;

				// A positive Lenght is a fixed count. Zero or less means the count is read as an
				// Int32 from the stream first. For example, with Lenght 0 and a stored 3, the next
				// three bytes are read.
				if(data.Lenght > 0) {
					lenght = data.Lenght;
				} else {
					lenght = reader.ReadInt32();
				}

				data.Data = reader.ReadBytes(lenght);
			} else if(type == typeof(char)) {
				data.Data = reader.ReadChar();
			} else if(type == typeof(char[])) {
				int lenght = 0;

				if(data.Lenght > 0) {
					lenght = data.Lenght;
				} else {
					lenght = reader.ReadInt32();
				}

				data.Data = reader.ReadChars(lenght);
			} else if(type == typeof(string)) {
				int lenght = 0;

				if(data.Lenght > 0) {
					lenght = data.Lenght;
				} else {
					lenght = reader.ReadInt32();
				}

				// The chars are decoded with the reader's default UTF-8 encoding and joined into a
				// string.
				data.Data = new string(reader.ReadChars(lenght));
			} else if(type == typeof(Star[])) {
				int lenght = 0;

				if(data.Lenght > 0) {
					lenght = data.Lenght;
				} else {
					lenght = reader.ReadInt32();
				}

				Star[] arrayStars = new Star[lenght];

				for(int j = 0; j < lenght; j++) {
					// Arguments are evaluated left to right, so the four Int32 values reach
					// PaseData in file order. Two stars consume eight ints, or 32 bytes.
					arrayStars[j] = Star.PaseData(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
				}

				data.Data = arrayStars;
			} else if(type == typeof(Line[])) {
				int lenght = 0;

				if(data.Lenght > 0) {
					lenght = data.Lenght;
				} else {
					lenght = reader.ReadInt32();
				}

				Line[] arrayLines = new Line[lenght];

				for(int j = 0; j < lenght; j++) {
					// Each line takes two consecutive Int32 values, so three lines consume 24
					// bytes.
					arrayLines[j] = Line.PaseData(reader.ReadInt32(), reader.ReadInt32());
				}

				data.Data = arrayLines;
			} else {
				throw new ArgumentException();
			}
		}

		reader.Close();
		stream.Close();

		return true;
	}

	// ----------------
	// File
	// ----------------
	public static bool Exits(string path) {
		return File.Exists(path);
	}

	/// <summary>
	/// With overWrite false, an existing file is kept and false is returned. A string is written as
	/// text, and any other data is cast to byte[]; false when the write fails.
	/// </summary>
	public static bool CreateFile(string path, object data, bool overWrite = false) {
		if(overWrite) {
			if(Exits(path)) {
				DeleteFile(path);
			}
		} else {
			if(Exits(path)) {
				return false;
			}
		}

		try {
			if(data.GetType() == typeof(string)) {
				File.WriteAllText(path, (string) data);
			} else {
				File.WriteAllBytes(path, (byte[]) data);
			}
		} catch(Exception e) {
			Debug.LogError("FileUtil.CreateFile() error: " + e.Message);
			return false;
		}

		return true;
	}

	public static void DeleteFile(string path) {
		File.Delete(path);
	}

	// ----------------
	// Path
	// ----------------
	public static string GetDirectoryName(string path) {
		return Path.GetDirectoryName(path);
	}

	// ----------------
	// Read Data
	// ----------------
	public static string ReadAllText(string path) {
		// A missing or unreadable file is logged and gives the same empty string as an empty file.
		try {
			return File.ReadAllText(path);
		} catch(Exception e) {
			Debug.LogError("File.ReadAllText() error: " + e.Message);
			return string.Empty;
		}
	}

	public static string ReadAllTextResource (string path) {
		// The path is looked up under a Resources folder without its extension. A missing asset,
		// or one that is not a TextAsset, gives an empty string.
		TextAsset content = Resources.Load(path) as TextAsset;
		if (content != null) {
			return content.text;
		} else {
			return string.Empty;
		}
	}
}

/// <summary>
/// Describes one expected entry for ReadBinaryFile. Type and optional fixed length are set once at
/// construction, and Data holds the value read for it.
/// </summary>
public class StructData {

	public StructData(Type typeData, int lenght = 0) {
		this.TypeData = typeData;
		this.Lenght = lenght;
	}

	public Type TypeData { get; private set; }
	public int Lenght { get; private set; }

	public object Data;
}
