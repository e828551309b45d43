using System.IO;

using FullSerializer;

/// <summary>
/// A tool to save some data locally.
/// </summary>

#region xDataIO

/// <summary>
/// Tool for read or write data to files.
/// </summary>
public static class xDataIO
{
    #region Serialization

    /// <summary>
    /// Serialize the specified xObject.
    /// </summary>
    /// <param name="xObject">X object.</param>
    public static string Serialize<T> (T xObject)
	{
		// Uses the static type T, not the runtime type of the object.
		return Serialize (xObject, typeof(T));
	}

	public static string Serialize (object xObject, System.Type xType)
	{
		fsData data;

		fsSerializer serializer = new fsSerializer();

		// Throws when serializing fails or reports any warning.
		serializer.TrySerialize(xType, xObject, out data).AssertSuccessWithoutWarnings();

		// Produces single-line JSON without whitespace.
		string dataString = fsJsonPrinter.CompressedJson(data);
		return dataString;
	}

    /// <summary>
    /// Deserialize the specified xString.
    /// </summary>
    /// <param name="xString">X string.</param>
    public static T Deserialize<T>(string xString)
    {
        return (T)Deserialize(xString, typeof(T));
    }
    public static object Deserialize(string xString, System.Type xType)
	{
		object obj = null;
		fsData data = fsJsonParser.Parse(xString);

		fsSerializer serializer = new fsSerializer();

		// As with serializing, a failure or any warning throws.
		serializer.TryDeserialize(data, xType, ref obj).AssertSuccessWithoutWarnings();

		return obj;
	}

	#endregion

	#region Encryption/Decryption

	/// <summary>
	/// Encrypts the e string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="eString">E string.</param>
	public static string Encrypt(string eString)
    {
        return eString;
    }

    /// <summary>
    /// Decrypts the d string.
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="dString">D string.</param>
    public static string Decrypt(string dString)
    {
        return dString;
    }

	#endregion

    #region Write and Read

    /// <summary>
    /// Save the specified path and data.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="data">Data.</param>
    public static void Save(string path, string data)
    {
        string directory = Path.GetDirectoryName(path);
        // Creates the DAT folder on the first save.
        if (directory != null && !Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        // Replaces any existing file with the new text.
        StreamWriter wrieter = File.CreateText(path);
        wrieter.Write(Encrypt(data));
        wrieter.Close();
    }

    /// <summary>
    /// Load the specified path.
    /// </summary>
    /// <param name="path">Path.</param>
    public static string Load(string path)
    {
        if (File.Exists(path))
        {
            StreamReader reader = File.OpenText(path);
            string data = reader.ReadToEnd();
            reader.Close();
            // A missing or empty file yields an empty string, which callers treat as nothing
            // saved.
            return string.IsNullOrEmpty(data) ? string.Empty : Decrypt(data);
        }
        else
        {
            return string.Empty;
        }
    }

    #endregion
}

#endregion
