/*
 * Fixes the Unity random seed and repeats a random pick many times, so every outcome a two-row
 * table allows shows up, the last row included.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

// Random picks whose upper bound must take in the last row.
public class SlipTests
{
	[Fact]
	public void ARandomRoleNameCanUseTheLastRowOfTheNameTable()
	{
		GameDataDB.InitGameDB();
		Tables.Load(GameDataDB.RandRoleNameDB,
			"{\"GUID\":1,\"FirstName\":\"A\",\"SecondName\":\"a\",\"FirstName_EN\":\"A\",\"SecondName_EN\":\"a\"}",
			"{\"GUID\":2,\"FirstName\":\"B\",\"SecondName\":\"b\",\"FirstName_EN\":\"B\",\"SecondName_EN\":\"b\"}");
		UnityEngine.Random.seed = 7;

		var names = new HashSet<string>();
		for (int i = 0; i < 100; i++)
			names.Add(S_RandRoleName_Tmp.GetRaneRoleName());

		// All four pairs together mean that both the first-name pick and the second-name pick
		// reach row 2.
		Assert.Equal(new HashSet<string> { "Aa", "Ab", "Ba", "Bb" }, names);
	}

	[Fact]
	public void PvpNpcRivalsAreShuffledIntoEitherOrder()
	{
		GameDataDB.InitGameDB();
		Tables.Load(GameDataDB.PvpNpcDB, "{\"GUID\":1,\"Name\":\"n1\"}", "{\"GUID\":2,\"Name\":\"n2\"}");
		UnityEngine.Random.seed = 7;
		// The private method is reached by reflection, and it fills the list it is given.
		MethodInfo shuffle = typeof(C_FriendList_PvpNpc).GetMethod("GetRandNpcList", BindingFlags.NonPublic | BindingFlags.Instance);

		var firsts = new HashSet<int>();
		for (int i = 0; i < 50; i++)
		{
			var ids = new List<int>();
			shuffle.Invoke(new C_FriendList_PvpNpc(), new object[] { ids });
			Assert.Equal(2, ids.Count);
			firsts.Add(ids[0]);
		}

		// Seeing both ids in first place shows that either order comes out.
		Assert.Equal(new HashSet<int> { 1, 2 }, firsts);
	}
}
