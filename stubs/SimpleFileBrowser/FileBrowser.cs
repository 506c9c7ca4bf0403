// Stand-in for the SimpleFileBrowser asset's FileBrowser: no dialog is drawn, so filters and quick
// links are taken and not kept. WaitForLoadDialog waits until the host names the picked file with
// Pick; Result then holds its path.
using System.Collections;
using UnityEngine;

namespace SimpleFileBrowser
{
	public static class FileBrowser
	{
		public class Filter
		{
			public Filter(string name, string[] extensions) { }
		}

		public static bool IsOpen;
		public static string Result;

		public static void SetFilters(bool showAllFilesFilter, Filter[] filters) { }

		public static bool AddQuickLink(string name, string path, Sprite icon) { return true; }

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
