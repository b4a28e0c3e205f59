namespace Telerik.Reporting.UpgradeWizard.Engine.Services
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

	internal class BackupService : IBackupService
	{
		private Dictionary<string, string> sourceMappings;
		private Dictionary<string, string> backupMappings;

		public BackupService()
		{
			this.sourceMappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			this.backupMappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Paths are normalized to full paths and compared case-insensitively. A source that is
		/// already mapped keeps its first backup path. When the backup path is already taken, a
		/// numeric suffix is appended, so "bak" becomes "bak1", then "bak2", keeping both maps
		/// one-to-one.
		/// </summary>
		public void AddMapping(string sourcePath, string backupPath)
		{
			sourcePath = Path.GetFullPath(sourcePath);
			backupPath = Path.GetFullPath(backupPath);

			if (!this.backupMappings.ContainsKey(sourcePath))
			{
				if (this.sourceMappings.ContainsKey(backupPath))
				{
					var backupBaseName = backupPath;
					var i = 1;
					while (this.sourceMappings.ContainsKey(backupPath))
					{
						backupPath = backupBaseName + i;
						i++;
					}
				}

				this.backupMappings.Add(sourcePath, backupPath);
				this.sourceMappings.Add(backupPath, sourcePath);
			}
		}

		public void BackupFile(string fileName)
		{
			var sourcePath = Path.GetFullPath(fileName);
			var backupPath = this.GetBackupPath(sourcePath);

			File.Copy(sourcePath, backupPath, true);
		}

		public void RestoreFile(string fileName)
		{
			var sourcePath = Path.GetFullPath(fileName);
			var backupPath = this.GetBackupPath(sourcePath);

			File.Copy(backupPath, sourcePath, true);
		}

		/// <summary>
		/// Backup folders are created only for directories that contain files. Subdirectories that
		/// are themselves backup targets are skipped, so a backup stored inside its own source is
		/// not copied into itself.
		/// </summary>
		public void BackupDirectory(string directoryName)
		{
			// Copy all the files & Replaces any files with the same name
			var sourcePath = Path.GetFullPath(directoryName);
			var files = Directory.GetFiles(sourcePath);

			if (files != null && files.Length > 0)
			{
				var backupPath = this.GetBackupPath(sourcePath);
				Directory.CreateDirectory(backupPath);

				foreach (string file in files)
				{
					var backupFilePath = this.GetBackupPath(file);

					File.Copy(file, backupFilePath, true);
				}
			}

			// Copy the sub directories
			var directories = Directory.GetDirectories(sourcePath);
			if (directories != null && directories.Length > 0)
			{
				foreach (var directory in directories)
				{
					if (!this.sourceMappings.ContainsKey(directory))
					{
						this.BackupDirectory(directory);
					}
				}
			}			
		}

		/// <summary>
		/// Every current file in the source is deleted first, so files added since the backup do
		/// not survive. Subdirectories are not deleted. A directory that held no files has no
		/// backup folder, and nothing is copied back into it.
		/// </summary>
		public void RestoreDirectory(string directoryName)
		{
			var sourcePath = Path.GetFullPath(directoryName);
			var files = Directory.GetFiles(sourcePath);
			// Delete all files in source directory
			if (files != null && files.Length > 0)
			{
				foreach (var file in files)
				{
					File.Delete(file);
				}
			}

			var backupPath = this.GetBackupPath(sourcePath);
			if (!Directory.Exists(backupPath))
			{
				return;
			}
			var backupFiles = Directory.GetFiles(backupPath);
			// Restore all the files bu replacing any files with the same name
			if (backupFiles != null && backupFiles.Length > 0)
			{
				foreach (var backupFile in backupFiles)
				{
					var target = this.GetSourcePath(backupFile);
					File.Copy(backupFile, target, true);
				}
			}

			// Recursive copy all sub directories
			var backupDirectories = Directory.GetDirectories(backupPath);
			if (backupDirectories != null && backupDirectories.Length > 0)
			{
				foreach (var backupDirectory in backupDirectories)
				{
					var sourceDir = this.GetSourcePath(backupDirectory);
					this.RestoreDirectory(sourceDir);
				}
			}
		}

		/// <summary>
		/// Get the original source path of the input file (based on predefined mappings,
		/// assuming that the target path could be probably based on a mapping rule).
		/// </summary>
		/// <param name="filePath">File path</param>
		/// <returns>Input file path or original source path if mapping found</returns>
		private string GetSourcePath(string filePath)
		{
			// Walks up from the path to its ancestors until a mapped prefix is found, then
			// re-appends the remaining tail. For example, with C:\b mapped to C:\a, C:\b\x\f.txt
			// maps to C:\a\x\f.txt.
			for (var mappedPath = filePath; !string.IsNullOrEmpty(mappedPath); mappedPath = Path.GetDirectoryName(mappedPath))
			{
				if (this.sourceMappings.TryGetValue(mappedPath, out var sourcePath))
				{
					return sourcePath + filePath.Substring(mappedPath.Length);
				}
			}

			return filePath;
		}

		/// <summary>
		/// Get the target path of the input file based on predefined mappings
		/// </summary>
		/// <param name="filePath">File path</param>
		/// <returns>Target file path or input file path if mapping not found</returns>
		private string GetBackupPath(string filePath)
		{
			for (var mappedPath = filePath; !string.IsNullOrEmpty(mappedPath); mappedPath = Path.GetDirectoryName(mappedPath))
			{
				if (this.backupMappings.TryGetValue(mappedPath, out var backupPath))
				{
					return backupPath + filePath.Substring(mappedPath.Length);
				}
			}

			return filePath;
		}
	}
}
