using System.Collections.Generic;
using System.IO;
using System.Linq;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.FileSystem
{
	/// <summary>
	/// Helpers for the files kept on the device (captures waiting for upload and the like).
	/// </summary>
	public class FileSystemManager
	{
		#region (Public) Methods

		/// <summary>
		/// Helper method called to list the files of a folder that match a wildcard mask and not an optional exclusion mask.
		/// </summary>
		/// <param name="sFolder">The folder to list.</param>
		/// <param name="sInclude">The wildcard mask of the files to list (e.g. "*_T123*").</param>
		/// <param name="sExclude">An optional wildcard mask of the files to leave out.</param>
		/// <returns>The matching files; empty when the folder does not exist.</returns>
		public List<FileInfo> GetFolderFileList(string sFolder, string sInclude, string sExclude = null)
		{
			List<FileInfo> oFiles = new List<FileInfo>();

			if (!string.IsNullOrEmpty(sFolder) && Directory.Exists(sFolder))
			{
				DirectoryInfo oFolder = new DirectoryInfo(sFolder);
				HashSet<string> oExcluded = new HashSet<string>(string.IsNullOrEmpty(sExclude) ? Enumerable.Empty<string>() : oFolder.GetFiles(sExclude).Select(o => o.FullName));
				oFiles = oFolder.GetFiles(sInclude).Where(o => !oExcluded.Contains(o.FullName)).OrderBy(o => o.Name).ToList();
			}

			Logger.Trace("[FileSystemManager:GetFolderFileList] sFolder=" + sFolder + " sInclude=" + sInclude + " Count=" + oFiles.Count);
			return oFiles;
		}
		#endregion
	}

	public static class FileInfoExtensions
	{
		/// <summary>
		/// Helper method called to rename a file within its folder.
		/// </summary>
		/// <param name="oFile">The file to rename.</param>
		/// <param name="sNewName">The new file name, without a folder.</param>
		public static void Rename(this FileInfo oFile, string sNewName)
		{
			oFile.MoveTo(Path.Combine(oFile.DirectoryName, sNewName));
		}
	}
}
