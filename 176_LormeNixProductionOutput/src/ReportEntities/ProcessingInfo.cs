/*
 * Turns a map of stack names to file paths into a project tree of stacks and files, plus an empty
 * ignore list. Stacks are ordered by name, files keep their given order, and every path is made
 * absolute.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LormeNix.Production.Output.ReportEntities
{
	class ProcessingInfo
	{
		public ProcessingInfo()
		{
		}

		public ProcessingInfo(Dictionary<string, List<string>> stackGroup)
		{

			List<StackInfo> stacks = new List<StackInfo>();
			foreach (var s in stackGroup.OrderBy(s => s.Key).ToList())
			{
				// Inside this class, FileInfo means the nested type below rather than
				// System.IO.FileInfo, because nested types take precedence over imported ones.
				List<FileInfo> files = new List<FileInfo>();

				foreach (var file in s.Value)
				{
					// Relative paths resolve against the process's current directory, and an empty
					// or invalid path makes GetFullPath throw.
					files.Add(new FileInfo(Path.GetFullPath(file) ?? ""));
				}

				stacks.Add(new StackInfo(s.Key, files));
			}

			Project = new ProjectInfo(stacks);
			IgnoreList = new IgnoreInfo();
		}

		internal class FileInfo
		{
			public FileInfo()
			{
			}

			public FileInfo(string name)
			{
				Name = name;
			}

			public string Name
			{
				get;
				set;
			}
		}

		internal class StackInfo
		{

			public StackInfo()
			{
				Files = new List<FileInfo>();
			}

			public StackInfo(string name, List<FileInfo> files)
			{
				Name = name;
				Files = files;
			}

			public string Name
			{
				get;
				set;
			}

			public List<FileInfo> Files
			{
				get;
				set;
			}
		}

		internal class ProjectInfo
		{
			public ProjectInfo()
			{
				Stacks = new List<StackInfo>();
			}

			public ProjectInfo(List<StackInfo> stacks)
			{
				Stacks = stacks;
			}

			public List<StackInfo> Stacks
			{
				get;
				set;
			}
		}

		internal class IgnoreInfo
		{

			public List<string> Files
			{
				get;
				set;
			}

			public IgnoreInfo()
			{
				Files = new List<string>();
			}
		}

		public ProjectInfo Project
		{
			get;
			set;
		}

		public IgnoreInfo IgnoreList
		{
			get;
			set;
		}
	}
}
