// Stand-in for the game server's player store: the one player record, kept in memory and in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Protocol;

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

	/// <summary>Another player the record knows: a friend, or a player nearby.</summary>
	public class Other
	{
		public uint UID;
		public string Name;
		public byte Gender;
		public uint Score;
		public uint LastScore;
		public uint CarID;
		public uint RacerID;
		public byte FundStatus;
		public uint FundGold;
		/// <summary>When the player last gave this friend a heart (Unix seconds).</summary>
		public uint GiftTime;
		/// <summary>Where a nearby player is, in degrees.</summary>
		public double Longitude;
		public double Latitude;
		/// <summary>A friend's figures of yesterday (the news page's).</summary>
		public PlayerDailyReportData Report;
	}

	/// <summary>A mail in the inbox (ENMMAILTYPE), keyed by ID, with one award (ENMAWARDCONTENTTYPE; ItemID for an item).</summary>
	public class Mail
	{
		public uint ID;
		public uint Time;
		public byte Type;
		public uint SrcUID;
		public string Text;
		public bool HasAward;
		public byte AwardType;
		public uint ItemID;
		public uint Value;
	}

	/// <summary>A friend challenge (FRIEND_CHALLENGE_INFO_TYPE) with the friend's score.</summary>
	public class Challenge
	{
		public uint FriendUID;
		public byte Type;
		public uint Score;
		public uint CarID;
		public uint RacerID;
	}

	/// <summary>An invitation award: the friends it needs, its diamonds and its status (1 can take, 2 taken).</summary>
	public class Invitation
	{
		public byte ID;
		public ushort Friends;
		public uint Trophy;
		public byte Status;
	}

	/// <summary>An achievement (AchievementCfg ID): the level reached (0 none .. 3 gold) and the value counted.</summary>
	public class Achievement
	{
		public ushort ID;
		public byte Level;
		public uint Value;
	}

	/// <summary>A car's state (by its first id): its rate (upgrades), its three stat levels, its R-car refit level and power change.</summary>
	public class Car
	{
		public uint ID;
		public byte Rate;
		public List<byte> Levels = new List<byte> { 0, 0, 0 };
		public byte RefitLevel;
		public byte PowerLvl;
		public uint PowerStartTime;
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
	public uint VipEndTime;
	/// <summary>The player's privacy flags (PLAYERPRIVACYFLAGIDX bits) as the game last set them.</summary>
	public byte[] PrivacyFlag = new byte[ProtocolMacros.MAX_PLAYER_PRIVACY_FLAG_SIZE];
	public uint LotteryDraws;
	public List<Thing> Items = new List<Thing>();
	public List<Owned> Racers = new List<Owned>();
	public List<Owned> Weapons = new List<Owned>();
	public List<Other> Friends = new List<Other>();
	public List<Other> NearPlayers = new List<Other>();
	public List<Mail> Mails = new List<Mail>();
	public List<Challenge> Challenges = new List<Challenge>();
	public List<Invitation> Invitations = new List<Invitation>();
	public List<Achievement> Achievements = new List<Achievement>();
	/// <summary>Quests whose award was taken.</summary>
	public List<uint> AwardedTasks = new List<uint>();
	/// <summary>Last week's places among friends (race, flight); nonzero: the week summary is due until the player has seen it.</summary>
	public ushort LastWeekRank;
	public ushort LastWeekRankDF;
	public ushort StarTeamID;
	/// <summary>The best score submitted in the star race.</summary>
	public uint StarScore;
	/// <summary>The best single race score, the player's score on the world board (none before a race).</summary>
	public uint BestScore;
	public bool PrixJoined;
	public bool PrixAwardTaken;
	/// <summary>The best score raced in the prix, and the score of the last versus race and whether its result was settled.</summary>
	public uint PrixScore;
	public uint VersusScore;
	public bool VersusSettled;
	public List<Car> Cars = new List<Car>();
	/// <summary>Single races finished, and the commodities whose gold-buy race count started at 0 races.</summary>
	public uint SingleGames;
	public List<uint> GoldBuyUnlocks = new List<uint>();
	/// <summary>The star record of each station (0 not passed, 1..4 the rates passed), the latest one unlocked, and when the running heart refill and energy recharge began (Unix seconds).</summary>
	public List<byte> StationRates = new List<byte>();
	public uint LatestStation;
	public uint TireTime;
	public uint EnergyTime;
	/// <summary>Friends' energy gifts taken on the day (Unix days) they were last taken.</summary>
	public uint EnergyGiftDay;
	public byte EnergyGiftsTaken;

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
