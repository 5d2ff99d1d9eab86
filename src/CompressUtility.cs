using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Unpacks server answers, which come as GZip of the UTF-8 text.
/// </summary>
public static class CompressUtility
{
	public static string DecompressToString(byte[] bytes)
	{
		using (GZipStream gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
		using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
		{
			return reader.ReadToEnd();
		}
	}
}
