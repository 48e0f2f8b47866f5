// The start: loads the first scene, then reads commands from standard input, one a line:
// run N | click PATH | key NAME | type PATH TEXT | show [PATH] | quit. An optional argument picks the first scene.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		int scene;
		GameHost.Start(args.Length > 0 && int.TryParse(args[0], out scene) ? scene : GameHost.FirstScene);
		string line;
		while (!GameHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			int n;
			if (cmd == "quit") break;
			else if (cmd == "run" && int.TryParse(rest, out n)) GameHost.RunFrames(n);
			else if (cmd == "click") { if (!GameHost.Click(rest)) Console.WriteLine("no active object at " + rest); }
			else if (cmd == "key") { if (!GameHost.Key(rest)) Console.WriteLine("no key named " + rest); }
			else if (cmd == "type")
			{
				int cut = rest.IndexOf(' ');
				string path = cut < 0 ? rest : rest.Substring(0, cut), text = cut < 0 ? "" : rest.Substring(cut + 1);
				if (!GameHost.TypeText(path, text)) Console.WriteLine("no UIInput at " + path);
			}
			else if (cmd == "show") Console.Write(GameHost.Show(rest));
			else Console.WriteLine("commands: run N, click PATH, key NAME, type PATH TEXT, show [PATH], quit");
			Console.Out.Flush();
		}
		GameHost.Quit();
	}
}
