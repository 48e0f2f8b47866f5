/*
 * Checks the bundled Thing table against its text source: one row for each iID= line, and row
 * 10040 with type 1 and the source's name. It also checks that bytes cut short, or no bytes at
 * all, give no rows.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class TableTests
{
	[Fact]
	public void BundledTableReadsBackTheRowsOfItsSource()
	{
		TextAsset ta = Resources.Load("LocalConfig/English/Thing") as TextAsset;
		SSRes.Thing[] rows = ResourceManager.GetTDRData<SSRes.Thing>(ta.bytes);
		string[] source = File.ReadAllLines(Path.Combine(Repo.Root, "tools/tables/English/Thing.txt")).Where(l => l.StartsWith("iID=")).ToArray();
		Assert.Equal(source.Length, rows.Length);
		SSRes.Thing car = rows.Single(r => r.iID == 10040);
		Assert.Equal(1, car.chType);
		// szName is a fixed byte buffer padded with zero bytes, so the trailing NULs are trimmed
		// before it is compared with the quoted source text.
		Assert.Contains("szName=\"" + Encoding.UTF8.GetString(car.szName).TrimEnd('\0') + "\"", source.Single(l => l.StartsWith("iID=10040 ")));
	}

	[Fact]
	public void TableCutShortGivesNoRows()
	{
		byte[] bytes = (Resources.Load("LocalConfig/English/Thing") as TextAsset).bytes;
		Assert.Empty(ResourceManager.GetTDRData<SSRes.Thing>(bytes.Take(bytes.Length - 5).ToArray()));
		Assert.Empty(ResourceManager.GetTDRData<SSRes.Thing>(new byte[0]));
	}
}
