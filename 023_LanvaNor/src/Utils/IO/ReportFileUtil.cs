using System.IO;
using CSUtil.Logging;
using Newtonsoft.Json;

namespace LanvaNor.Utils.IO {
	public class ReportFileUtil {
		/// <summary>
		/// Serialize the given object to JSON and write it to the given file
		/// </summary>
		/// <param name="filePath">File to write to</param>
		/// <param name="fileContent">Content to write. If content is empty, no writing happens.</param>
		public static void WriteFile(string filePath, object fileContent) {
			var contentStr = SerializeFileContent(fileContent);
			// Only a null object gives an empty string here; JsonConvert turns an empty object or
			// list into "{}" or "[]", so those are still written.
			if (string.IsNullOrEmpty(contentStr)) {
				Logger.Log("File content is empty. Nothing to write", LoggingLevel.Warning);
				return;
			}

			// CreateText overwrites any existing file at filePath.
			using (var outStream = File.CreateText(filePath)) {
				outStream.Write(contentStr);
			}
		}

		public static string SerializeFileContent(object fileContent) {
			if (fileContent == null) {
				return "";
			}

			var fileContentStr = JsonConvert.SerializeObject(fileContent);
			return fileContentStr;
		}
	}
}
