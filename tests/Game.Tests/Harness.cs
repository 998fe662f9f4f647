// Runs the game as the Player does, in this process: fresh static state, a save folder of the
// test's own, the Player's commands, and the printed lines handed back.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
	public readonly string save = Directory.CreateTempSubdirectory("save").FullName;
	public string data = Player.DefaultData();
	readonly StringWriter output = new StringWriter();

	/// <summary>Starts the Player at the scene; the save folder is kept across Start calls.</summary>
	public Session Start(string scene = "Logo")
	{
		ResetStatics(typeof(Level).Assembly);
		ResetStatics(typeof(SPlayerPrefs).Assembly);
		Console.SetOut(output);
		Host.output = output;
		Player.Start(scene, data, save);
		return this;
	}

	/// <summary>Runs Player commands and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands) Player.Run(c);
		return output.ToString().Substring(from);
	}

	/// <summary>Ends the run as the Player does at the end of its input.</summary>
	public void Quit()
	{
		Host.ApplicationQuit();
	}

	public string Log { get { return output.ToString(); } }

	public string CopyData()
	{
		string dir = Directory.CreateTempSubdirectory("data").FullName;
		foreach (string f in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
		{
			string rel = Path.GetRelativePath(data, f);
			if (rel.StartsWith("bin") || rel.StartsWith("obj")) continue;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, rel)));
			File.Copy(f, Path.Combine(dir, rel));
		}
		return data = dir;
	}

	/// <summary>Static fields back to their start values, as in a new process.</summary>
	static void ResetStatics(Assembly assembly)
	{
		foreach (Type t in assembly.GetTypes())
		{
			if (t == typeof(Host) || t.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (t.TypeInitializer == null) continue;
			// A static constructor runs again only when called from IL.
			DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Host.output = Console.Out;
		Directory.Delete(save, true);
	}
}
