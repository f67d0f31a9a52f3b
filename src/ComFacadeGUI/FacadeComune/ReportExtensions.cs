/*
 * Renders a C1Report to a file or stream. For HTML with embedImages set, the images the renderer
 * wrote into a "_files" folder are replaced in the output by base64 data URIs, and then those
 * files are deleted. GetImagesFolder supplies a new temporary path for stream rendering, and both
 * render paths hand the content to EmbedImages.
 */
using System;
using System.IO;
using System.Collections.Generic;
using C1.C1Report;

namespace ComFacadeGUI.FacadeComune
{
	public static class ReportExtensions
	{
		public static string GetImagesFolder()
		{
			string cartellaInstallazioneApplicativo;
			cartellaInstallazioneApplicativo = frwsys.ImpostazioniApplicazione.CartellaInstallazione;
			string folderName = Path.Combine(cartellaInstallazioneApplicativo, "Temp");
			string timeStamp = frwsys.DateTimeExtension.ToTimeStamp(DateTime.Now);
			// The timestamp is appended twice, giving Temp/<ts>/<ts>. EmbedImages finds that the
			// _files folder's parent is named like the folder minus "_files", so it deletes the
			// whole Temp/<ts> folder.
			folderName = Path.Combine(folderName, timeStamp);
			folderName = Path.Combine(folderName, timeStamp);

			return folderName;
		}

		public static void RenderToFile(this C1Report report, string fileName, FileFormatEnum fmt, bool embedImages)
		{
			report.RenderToFile(fileName, fmt);
			FileInfo fileInfo = new FileInfo(fileName);
			// For C:\out\report.htm the image folder is C:\out\report.htm_files. If it is absent,
			// the output is left as rendered.
			string folderName = Path.Combine(fileInfo.Directory.FullName, fileInfo.Name + "_files");
			if (fmt == FileFormatEnum.HTML && embedImages && Directory.Exists(folderName))
			{
				string fileContent = File.ReadAllText(fileName);
				fileContent = EmbedImages(fileContent, fileInfo.FullName);
				File.WriteAllText(fileName, fileContent);
			}
		}

		public static void RenderToStream(this C1Report report, Stream stream, FileFormatEnum fmt, bool embedImages)
		{
			string folderName = GetImagesFolder();
			report.RenderToStream(stream, fmt, "", folderName);
			if (fmt == FileFormatEnum.HTML && embedImages && Directory.Exists(folderName + "_files"))
			{
				stream.Position = 0;
				var reader = new StreamReader(stream);
				string fileContent = reader.ReadToEnd();
				fileContent = EmbedImages(fileContent, folderName);
				stream.Position = 0;
				StreamWriter sw = new StreamWriter(stream);
				sw.Write(fileContent);
				sw.Flush();
			}
		}

		public static string EmbedImages(string fileContent, string folderName)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			DirectoryInfo imagesFolder = new DirectoryInfo(folderName + "_files");
			foreach (FileInfo file in imagesFolder.GetFiles())
			{
				// The key is the path relative to the folder holding _files, with forward slashes,
				// e.g. report.htm_files/img1.png. Every occurrence of it becomes a data URI whose
				// MIME subtype is the file extension.
				string key = file.FullName.Replace(imagesFolder.Parent.FullName, "").TrimStart(Path.DirectorySeparatorChar).Replace("\\", "/");
				string value = "data:image/" + file.Extension.Replace(".", "") + ";base64," + EncodeBase64(File.ReadAllBytes(file.FullName));
				dictionary.Add(key, value);
			}

			foreach (var key in dictionary.Keys)
			{
				fileContent = fileContent.Replace(key, dictionary[key]);
			}

			if (imagesFolder.Parent.Name == imagesFolder.Name.Replace("_files", ""))
			{
				Directory.Delete(imagesFolder.Parent.FullName, true);
			}
			else
			{
				Directory.Delete(imagesFolder.FullName, true);
			}

			return fileContent;
		}

		public static string EncodeBase64(byte[] bytes)
		{
			return Convert.ToBase64String(bytes);
		}
	}
}
