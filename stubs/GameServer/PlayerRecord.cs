// Stand-in for the game server's player store: the one player record, kept in memory and in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class PlayerRecord
{
	public class Thing
	{
		public byte Type;
		public uint ID;
		public int Value;
	}

	public class Owned
	{
		public uint ID;
		public byte Level;
	}

	public uint UID;
	public string Name;
	public byte Gender;
	public uint Gold;
	public int Diamonds;
	public uint LuckPoint;
	public ulong Exp;
	public uint Tire;
	public uint Energy;
	public uint StationKey;
	public uint LoginCount;
	public uint CarID;
	public byte CarRate;
	public uint RacerID;
	public uint WeaponID;
	public List<Thing> Items = new List<Thing>();
	public List<Owned> Racers = new List<Owned>();
	public List<Owned> Weapons = new List<Owned>();

	private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	private string m_Path;

	/// <summary>
	/// The saved record of the data dir, or the starting record shipped beside the program.
	/// </summary>
	public static PlayerRecord Load(string dataDir)
	{
		string path = Path.Combine(dataDir, "player.json");
		string source = File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, "player.json");
		PlayerRecord record = JsonSerializer.Deserialize<PlayerRecord>(File.ReadAllText(source), Options);
		record.m_Path = path;
		return record;
	}

	public void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(m_Path));
		File.WriteAllText(m_Path, JsonSerializer.Serialize(this, Options));
	}
}
