// Sostituto di Compressione.Zip (copia rinominata di SharpZipLib, non disponibile):
// classi sottili sopra il pacchetto NuGet SharpZipLib.
using System.IO;

namespace Compressione.Zip
{
	public class ZipOutputStream : ICSharpCode.SharpZipLib.Zip.ZipOutputStream
	{
		public ZipOutputStream(Stream stream) : base(stream) { }
	}

	public class ZipEntry : ICSharpCode.SharpZipLib.Zip.ZipEntry
	{
		public ZipEntry(string nome) : base(nome) { }
	}
}

namespace Compressione.Zip.Compression
{
	public static class Deflater
	{
		public const int DEFAULT_COMPRESSION = ICSharpCode.SharpZipLib.Zip.Compression.Deflater.DEFAULT_COMPRESSION;
	}
}
