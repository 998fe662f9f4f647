// Stand-in for the file paths of the Windows player the scripts were written for: there a path
// joined with a backslash (dataPath + "\\levels.xml") names a file in that folder. The scripts'
// System.IO.File calls and XmlDocument.Save reach these first (visible to the game's assembly
// only), which open such a path as if the backslash were a slash and otherwise do the same.
using System.IO;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game")]

static class File
{
	static string Fix(string path)
	{
		return path.Replace('\\', '/');
	}

	internal static bool Exists(string path) { return System.IO.File.Exists(Fix(path)); }
	internal static StreamReader OpenText(string path) { return System.IO.File.OpenText(Fix(path)); }
	internal static StreamWriter CreateText(string path) { return System.IO.File.CreateText(Fix(path)); }
	internal static byte[] ReadAllBytes(string path) { return System.IO.File.ReadAllBytes(Fix(path)); }
}

class XmlDocument : System.Xml.XmlDocument
{
	internal new void Save(string filename)
	{
		base.Save(filename.Replace('\\', '/'));
	}
}
