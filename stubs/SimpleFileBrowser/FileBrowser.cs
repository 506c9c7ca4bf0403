// Stand-in for the SimpleFileBrowser asset's FileBrowser: no dialog is drawn. WaitForLoadDialog
// waits until the host names the picked file with Pick; Result then holds its path.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleFileBrowser
{
	public static class FileBrowser
	{
		public class Filter
		{
			public string name;
			public string[] extensions;
			public Filter(string name, string[] extensions) { this.name = name; this.extensions = extensions; }
		}

		public static bool ShowAllFilesFilter;
		public static readonly List<Filter> Filters = new List<Filter>();
		public static readonly Dictionary<string, string> QuickLinks = new Dictionary<string, string>();
		public static bool IsOpen;
		public static string Result;

		public static void SetFilters(bool showAllFilesFilter, Filter[] filters)
		{
			ShowAllFilesFilter = showAllFilesFilter;
			Filters.Clear();
			Filters.AddRange(filters);
		}

		public static bool AddQuickLink(string name, string path, Sprite icon)
		{
			QuickLinks[name] = path;
			return true;
		}

		public static IEnumerator WaitForLoadDialog(bool folderMode, string initialPath, string title, string loadButtonText)
		{
			Result = null;
			IsOpen = true;
			while (IsOpen)
			{
				yield return null;
			}
		}

		// The stand-in's own: the user's choice in the dialog.
		public static void Pick(string path)
		{
			Result = path;
			IsOpen = false;
		}
	}
}
