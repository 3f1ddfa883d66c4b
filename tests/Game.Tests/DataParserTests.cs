/*
 * Tests DataParser's round trip of a table through saved preferences, its fallback to the bundled
 * resource table when nothing is saved, and how parseDict keys the rows it keeps.
 */
using System.Collections.Generic;
using Xunit;

public class DataParserTests
{
	[Fact]
	public void SavedTableReadsBackTheSameRows()
	{
		TestHost.Start();
		Dictionary<string, Dictionary<string, string>> player = DataParser.ReadRes("Player");
		player["0"]["LEVEL1"] = "4";
		
		DataParser.SaveDict("Player", player);
		Dictionary<string, Dictionary<string, string>> saved = DataParser.ReadPref("Player");
		
		Assert.Equal(player.Count, saved.Count);
		foreach(string key in player.Keys)
			Assert.Equal(player[key], saved[key]);
	}
	
	[Fact]
	public void MissingSavedTableFallsBackToResources()
	{
		TestHost.Start();
		Assert.Equal(DataParser.ReadRes("Missions"), DataParser.ReadPref("Missions"));
	}
	
	[Fact]
	public void RowWithEmptyFirstFieldIsDropped()
	{
		// The header names the columns; the row with an empty first field is dropped and the kept
		// rows are keyed by position, so row c gets key "1", not "2".
		Dictionary<string, Dictionary<string, string>> table = DataParser.parseDict("ID\tNAME\na\tone\n\ttwo\nc\tthree", "\t");
		
		Assert.Equal(2, table.Count);
		Assert.Equal("three", table["1"]["NAME"]);
	}
}
