using System.IO;

static class Repo
{
	/// <summary>The checkout's root: the first folder up from the tests that holds Game.csproj.</summary>
	public static readonly string Root = Find();

	static string Find()
	{
		for (DirectoryInfo d = new DirectoryInfo(System.AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
		}
		return Directory.GetCurrentDirectory();
	}
}
