/*
 * Loads hand-written JSON rows into the static GameDataDB tables and checks how the game's data
 * code reads them. The tests cover item kinds and usability, the level sort, skill cool-downs,
 * language text and the dungeon filter. Each test calls GameDataDB.InitGameDB, or replaces
 * LanguageDB, before it loads rows. Tables.Load clears the table first, so no row carries over
 * from an earlier test.
 */
using System.Collections.Generic;
using Xunit;

// Game data is held in statics (GameDataDB, VeldavelServerService, EngineLoop), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Table rows go in as the loader hands them over: one JSON object a line, parsed by the row type.
internal static class Tables
{
	public const string Bow = "{\"GUID\":1001,\"ItemType\":1,\"Name\":\"Bow\",\"EquipLv\":5,\"emWeaponType\":2,\"WeaponRoleAttrPlusID\":500}";

	/// <summary>
	/// The rows are joined with CRLF and then split again by CovertDataToStringList. Clear comes
	/// first, so after a call the table holds only the given rows.
	/// </summary>
	public static void Load<T>(T_GameDB<T> db, params string[] rows) where T : I_BaseDBF
	{
		db.Clear();
		db.AddDataFromString(GameDataDB.CovertDataToStringList(string.Join("\r\n", rows)));
	}
}

public class GameDataTests
{
	[Fact]
	public void ItemRowsAreParsedIntoTheirKindAndABrokenRowIsSkipped()
	{
		GameDataDB.InitGameDB();
		Tables.Load(GameDataDB.ItemDB,
			Tables.Bow,
			"{\"GUID\":1002,\"ItemType\":1,\"Name\":",
			"{\"GUID\":2001,\"ItemType\":0,\"Name\":\"Egg\",\"emNormalItemType\":3,\"MaxHeap\":5}",
			"{\"GUID\":2002,\"ItemType\":0,\"Name\":\"Scroll\",\"emNormalItemType\":6}",
			"{\"GUID\":2003,\"ItemType\":0,\"Name\":\"Rock\",\"emNormalItemType\":1}");

		// The cut-off 1002 row fails to parse and is dropped. That leaves 4 of the 5 rows, and
		// GetData(1002) gives null.
		Assert.Equal(4, GameDataDB.ItemDB.GetDataSize());
		Assert.Null(GameDataDB.ItemDB.GetData(1002));
		// The bow row's emWeaponType 2 reads as HeaveBow. The Egg is a normal item (ItemType 0)
		// and gives Null.
		Assert.Equal(ENUM_WeaponType.HeaveBow, S_Item_Tmp.GetWeaponTypeByItemDBFID(1001));
		Assert.Equal(ENUM_WeaponType.Null, S_Item_Tmp.GetWeaponTypeByItemDBFID(2001));
		Assert.Equal(5, GameDataDB.ItemDB.GetData(2001).NormalTmp.MaxHeap);

		// Among these rows, the second argument changes the answer only for the Scroll. The Egg is
		// usable with true, the Scroll only with false, and the Rock and the bow are not usable
		// with false.
		Assert.True(S_Item_Tmp.IsUsable(2001, true));
		Assert.False(S_Item_Tmp.IsUsable(2002, true));
		Assert.True(S_Item_Tmp.IsUsable(2002, false));
		Assert.False(S_Item_Tmp.IsUsable(2003, false));
		Assert.False(S_Item_Tmp.IsUsable(1001, false));
	}

	[Fact]
	public void ItemsSortByLevelHighestFirstWithTiesInIdOrder()
	{
		GameDataDB.InitGameDB();
		Tables.Load(GameDataDB.ItemDB,
			Tables.Bow,
			"{\"GUID\":1003,\"ItemType\":1,\"Name\":\"Staff\",\"EquipLv\":5,\"emWeaponType\":3}",
			"{\"GUID\":1004,\"ItemType\":1,\"Name\":\"Longbow\",\"EquipLv\":9,\"emWeaponType\":2}",
			"{\"GUID\":2001,\"ItemType\":0,\"Name\":\"Egg\",\"emNormalItemType\":3}");
		var items = new List<I_GameData>();
		foreach (int id in new[] { 1003, 2001, 1001, 1004 })
			items.Add(new S_ItemData(id));

		// Lv with -1 puts the highest EquipLv first. Longbow (9) comes first. Bow and Staff tie at
		// 5 and come out in id order, 1001 before 1003, even though Staff was added first. The
		// Egg, with no EquipLv, comes last.
		new SortRule_ItemData(ENUM_ItemSort.Lv).DoSort(items, -1);

		Assert.Equal(new[] { 1004, 1001, 1003, 2001 }, items.ConvertAll(i => i.GetID()));
	}

	[Fact]
	public void ASkillCoolsDownByTheFrequencyOfItsOwnType()
	{
		GameDataDB.InitGameDB();
		Tables.Load(GameDataDB.WeaponSkillDB,
			"{\"GUID\":11,\"Name\":\"shot\",\"emSkillType\":1,\"101\":30,\"102\":500,\"202\":900}",
			"{\"GUID\":12,\"Name\":\"beam\",\"emSkillType\":2,\"202\":250}",
			"{\"GUID\":13,\"Name\":\"blast\",\"emSkillType\":3}");

		S_WeaponSkill_Tmp shot = GameDataDB.WeaponSkillDB.GetData(11);
		// The cool-down key depends on emSkillType. Beam's 250 in key 202 gives 0.25, while shot's
		// 900 in the same key is not its cool-down. Shot and blast, which has no values at all,
		// both give 0.5.
		Assert.Equal(0.5f, shot.GetSkillCoolDown(), 4);
		Assert.Equal(30, shot.GetWeaponSkillDmg());
		Assert.Equal(0f, shot.GetSkillValue_Float(ENUM_WeaponSkillID.Laser_Freq));
		Assert.Equal(0.25f, GameDataDB.WeaponSkillDB.GetData(12).GetSkillCoolDown(), 4);
		Assert.Equal(0.5f, GameDataDB.WeaponSkillDB.GetData(13).GetSkillCoolDown(), 4);
	}

	[Fact]
	public void LanguageTextIsKeyedByItsIdAndTheFirstOfARepeatedIdWins()
	{
		// A fresh dictionary means only this call's entries are counted.
		GameDataDB.LanguageDB = new Dictionary<int, string>();
		// Only ID_ elements with a numeric tail and non-empty text are kept. ID_x, Other and the
		// empty ID_9 are dropped. The second ID_7 is ignored because the first one wins, which
		// leaves 7 and 31.
		GameDataDB.LoadLanguageFile("test ", "<Root><ID_7>Start</ID_7><ID_x>bad</ID_x><Other>no</Other><ID_9></ID_9><ID_7>Again</ID_7><ID_31>Lost</ID_31></Root>");

		Assert.Equal(2, GameDataDB.LanguageDB.Count);
		Assert.Equal("Start", GameDataDB.LanguageDB[7]);
		Assert.Equal("Lost", GameDataDB.LanguageDB[31]);
	}

	[Fact]
	public void TheDungeonListShowsOneChapterInTheChosenModeInTableOrder()
	{
		GameDataDB.InitGameDB();
		Tables.Load(GameDataDB.DungeonDB,
			"{\"GUID\":203,\"Name\":\"c\",\"emDungeonType\":0}",
			"{\"GUID\":201,\"Name\":\"a\",\"emDungeonType\":0}",
			"{\"GUID\":202,\"Name\":\"b\",\"emDungeonType\":1}",
			"{\"GUID\":204,\"Name\":\"d\",\"emDungeonType\":3}",
			"{\"GUID\":301,\"Name\":\"e\",\"emDungeonType\":0}");
		var main = new List<I_GameData>();
		var elite = new List<I_GameData>();

		// With ChNo 2, rows 203 and 201 (emDungeonType 0) go to the normal list in table order, so
		// 203 comes first. Row 202 (type 1) goes to the elite list. Neither 204 (type 3) nor 301
		// shows in either list.
		new FilterRule_DungeonList { ChNo = 2 }.DoFilter(main);
		new FilterRule_DungeonList { ChNo = 2, bEliteMode = true }.DoFilter(elite);

		Assert.Equal(new[] { 203, 201 }, main.ConvertAll(d => ((S_DungeonListData)d).DungeonDBFID));
		Assert.Equal(new[] { 202 }, elite.ConvertAll(d => ((S_DungeonListData)d).DungeonDBFID));
	}
}
