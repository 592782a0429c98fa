/*
 * Loads small hand-written rows into the game tables and checks the value calculator and the pet
 * templates against numbers worked out by hand.
 */
using System.Collections.Generic;
using Xunit;

// A hero's values: the level table, plus every bonus from equipment and buffs, then the percentages.
public class RoleValueTests
{
	[Fact]
	public void HeroValuesAddTheLevelTableEquipmentAndStackedBuffs()
	{
		GameDataDB.InitGameDB();
		// Clearing the level template's static data first makes the lookups below see only the
		// rows loaded next.
		S_LevelUp_Tmp.ClearStaitcData();
		Tables.Load(GameDataDB.LevelUpDB,
			"{\"GUID\":1,\"iLevel\":1,\"iHeroID\":1,\"iMaxExp\":100,\"iAttack\":100,\"iDefine\":50}",
			"{\"GUID\":2,\"iLevel\":2,\"iHeroID\":1,\"iMaxExp\":250,\"iAttack\":120,\"iDefine\":60}",
			"{\"GUID\":3,\"iLevel\":1,\"iHeroID\":2,\"iMaxExp\":100,\"iAttack\":999,\"iDefine\":999}");
		Tables.Load(GameDataDB.RoleAttrPlusDB,
			"{\"GUID\":500,\"Name\":\"bow\",\"fAttack\":20,\"fAttack_Per\":10}",
			"{\"GUID\":600,\"Name\":\"guard\",\"fDefine\":5}");
		Tables.Load(GameDataDB.BuffDB, "{\"GUID\":70,\"BuffName\":\"guard\",\"MaxHeap\":2,\"BuffType\":0,\"RoleAttrPlusID\":600}");
		Tables.Load(GameDataDB.ItemDB, Tables.Bow);

		// The empty item and the empty buff stand for vacant slots, which the calculation has to
		// pass over.
		var equip = new List<S_ItemData> { new S_ItemData(1001), new S_ItemData() };
		var buffs = new List<S_BuffInfo> { new S_BuffInfo { BuffDBFID = 70, Counter = 5 }, new S_BuffInfo() };
		S_RoleAttr attr = new S_RoleAttr();
		// Hero 1 at level 2 must read the 120/60 row, and the 999 values of hero 2's row must not
		// leak in.
		C_RoleValueCal.CalAttr_Hero(1, 2, equip, buffs, ref attr);

		// 154 = (120 + 20) × 1.10: the level-2 attack plus the flat bonus of row 500, then its 10
		// percent.
		Assert.Equal(154f, attr.sFinial.fAttack, 3);
		Assert.Equal(154f, attr.sFinial.fDamage, 3);
		// MaxHeap 2 caps the stacks, so a Counter of 5 still counts twice: 60 from level 2 plus 2
		// × 5 gives 70.
		Assert.Equal(70f, attr.sFinial.fDefine, 3);
		Assert.Equal(70f / (0.01f + 2 * 75) * 0.5f, attr.sFinial.fDamageDecRate, 4);
		// Hit rate comes out at 0.1 with no hit bonus anywhere, the same floor that a zero value
		// gives in the fight-rate test.
		Assert.Equal(0.1f, attr.sFinial.fHitRate, 4);
	}

	[Fact]
	public void FightRatesFallWithTheLevelGapAndStayWithinTheirBounds()
	{
		float even = C_RoleValueCal.GetFightValue(ENUM_RoleAttr.CritsRate, 10, 10, 300);
		float higherTarget = C_RoleValueCal.GetFightValue(ENUM_RoleAttr.CritsRate, 12, 10, 300);
		// At equal levels, 300 ÷ (0.01 + 10 × 75) × 0.6 is about 0.24; raising the first level to
		// 12 must give less.
		Assert.Equal(300 / (0.01f + 10 * 75) * 0.6f, even, 4);
		Assert.True(higherTarget < even);
		// A huge value at a 1 against 30 gap still stops at 0.8, and a zero value still gets 0.1.
		Assert.Equal(0.8f, C_RoleValueCal.GetFightValue(ENUM_RoleAttr.CritsRate, 1, 30, 1000000), 4);
		Assert.Equal(0.1f, C_RoleValueCal.GetFightValue(ENUM_RoleAttr.UnCritsRate, 10, 10, 0), 4);
	}

	[Fact]
	public void APetsRollRangeComesFromItsResetLevelAndGrowthStep()
	{
		GameDataDB.InitGameDB();
		S_PetLevelUp_Tmp.ClearStaitcData();
		Tables.Load(GameDataDB.PetDB, "{\"GUID\":7,\"Name\":\"cat\",\"iPetLvID\":3001}");
		Tables.Load(GameDataDB.PetLevelUpDB,
			"{\"GUID\":3001,\"iLevel\":1,\"iPetID\":7,\"iMaxExp\":100,\"iAttack_RandValue\":50}",
			"{\"GUID\":3002,\"iLevel\":2,\"iPetID\":7,\"iMaxExp\":300,\"iAttack_RandValue\":80}",
			"{\"GUID\":3003,\"iLevel\":3,\"iPetID\":7,\"iMaxExp\":600,\"iAttack_RandValue\":100}");
		// Level 3 with two resets and base value 1; both ranges top out at 80, which is row 3002's
		// roll value and not level 3's 100.
		S_PetData pet = new S_PetData(7) { iExpLv = 3, iRefreshAttrCount = 2, iAttrBaseValue = 1 };

		Assert.Equal("32~80", pet.GetRandValueMaxMin_String(ENUM_RoleAttr.Attack, false));
		// With the flag set, the lower bound is 40 (80 × 0.5) rather than 32 (80 × 0.4), wrapped
		// in the [ffff00]…[-] color markup.
		Assert.Equal("[ffff00]40[-]~80", pet.GetRandValueMaxMin_String(ENUM_RoleAttr.Attack, true));
		Assert.Equal(300, S_PetLevelUp_Tmp.GetPetLevelupExp(7, 2));
		// 250 exp lies between level 1's 100 and level 2's 300, and it maps to level 1.
		Assert.Equal(1, S_PetLevelUp_Tmp.GetPetLv_ByExp(3001, 250));
	}
}
