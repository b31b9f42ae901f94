using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class Zipit {

	/// <summary>
	/// Extracts every file of the archive into outFolder, keeping the archive's folders. An empty
	/// password means none.
	/// </summary>
	public static void ExtractZipFile(string archive, string password, string outFolder) {
		using (ZipFile zf = new ZipFile(archive)) {
			if (!string.IsNullOrEmpty(password)) {
				zf.Password = password;
			}
			foreach (ZipEntry entry in zf) {
				if (!entry.IsFile) {
					continue;
				}
				string path = Path.Combine(outFolder, entry.Name);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (Stream input = zf.GetInputStream(entry))
				using (FileStream output = File.Create(path)) {
					input.CopyTo(output);
				}
			}
		}
		Debug.Log("Descomprimido " + archive + " en " + outFolder);
	}
}
