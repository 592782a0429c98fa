using System.Linq;
using Xunit;

// Pet training, as a person does it from the map's training button.
[Collection("Game")]
public class PetTrainingJobTests
{
	const string Root = GameSession.Root, Place = Root + "PetTrainingGUI(Clone)/PetTrainingPlane(ClippedView)/PetTrainingGrid/PetTrainingSlot(Clone)/";
	const string Cmd = Place + "PetTrainingBtn", Pick = Root + "PackageBaseNewGUI(Clone)/", Notify = Root + "PetTrainingNotifyGUI(Clone)/", Box = Root + "ShowGiftBoxGUI(Clone)/BackBtn";
	const int Potion = 3001;   // GiftBox.txt 1315, the third step's box

	public PetTrainingJobTests(GameSession game) { Assert.True(game.LobbyReached); }

	static RoleSystem Role { get { return Project1App.RoleSys(); } }
	static S_PetTraining First { get { return Role.GetPetTrainingDataByPos(0); } }

	// The place's command, confirmed, looks for a ground, which its waiting screen tells while it runs; its notice is closed.
	static void FindGround()
	{
		GameSession.Click(Cmd);
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Root + "PetTrainingOnFindGUI(Clone)/InfoLabel"), 5), "the search did not show");
		Assert.Equal("正在尋找訓練地點…", GameSession.Text(Root + "PetTrainingOnFindGUI(Clone)/InfoLabel"));
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Notify + "OkBtn"), 8), "no ground was found");
		GameSession.Click(Notify + "OkBtn");
	}

	static int Trained(S_PetData p, ENUM_PetTrainingType type)
	{
		return new[] { p.iMaxAP_Sum, p.iAgility_Sum, p.iDefine_Sum, p.iStamina_Sum }[(int)type];
	}

	// A ground is found for gold (again while it is the EXP ground, which a pet at its hero's level can't take), a pet set and
	// trained; 180 gems finish its three steps at once, each step's gift box is taken, and after the third the pet's attribute
	// rises by the ground's PetTrainingReward.txt row (10, or 20 on its double) and the place looks for a ground again.
	[Fact]
	public void APetIsTrainedAndFinishedForGems()
	{
		JsonSlot_SystemCmd.SendGMCommand("/setdungeondata 101");
		JsonSlot_SystemCmd.SendGMCommand("/givepet 1");
		JsonSlot_SystemCmd.SendGMCommand("/addbodymoney 8000");
		JsonSlot_SystemCmd.SendGMCommand("/additemmallmoney 180");
		GameSession.RunFor(0.5f);
		GameSession.ToMap();
		GameSession.Click(Root + "DungeonMapGUI(Clone)/PetTrainingBtn");
		GameSession.RunFor(0.5f);
		int days = Role.GetPetTrainingDayCount();
		FindGround();
		for (int i = 0; i < 5 && First.Type == ENUM_PetTrainingType.Exp; i++) FindGround();
		ENUM_PetTrainingType type = First.Type;
		Assert.Equal(ENUM_PetTrainingState.SettingPet, First.State);
		Assert.NotEqual(ENUM_PetTrainingType.Exp, type);

		GameSession.Click(Place + "TrainingInfo/PetInfoGrid/PetInfoSlot(Clone)");
		GameSession.RunFor(0.5f);
		GameSession.Click(Pick + "PackageViewNewGUI(Clone)/PackageViewPlane(ClippedView)/PackageViewGrid/PackageViewSlot(Clone)");
		GameSession.Click(Pick + "BtnGrid/ExecuteBtn");
		Assert.True(GameSession.RunUntil(() => First.PetPos[0] >= 0, 5), "the pet was not set");
		int pos = First.PetPos[0], before = Trained(Role.GetPetDataByPos(pos), type);
		GameSession.Click(Cmd);
		Assert.True(GameSession.RunUntil(() => First.State == ENUM_PetTrainingState.Training, 5), "the training did not begin");
		Assert.Equal(days - 1, Role.GetPetTrainingDayCount());
		Assert.Equal(ENUM_PetTrainingState.Training, Role.GetPetDataByPos(pos).emPetTrainingState);
		Assert.Equal(GameDataDB.StrID(1161), GameSession.Text(Cmd + "/Label"));
		Assert.Equal(" x 180", GameSession.Text(Cmd + "/MoneyLab"));

		int gems = Role.GetRoleData().GetItemMallMoney(), money = Role.GetRoleData().GetBodyMoney(), potions = Role.GetItemBodyCount_ByDBFID(Potion);
		GameSession.Click(Cmd);
		GameSession.Click(Root + "OkCancelBoxGUI(Clone)/OkBtn");
		Assert.True(GameSession.RunUntil(() => First.State == ENUM_PetTrainingState.WaitFinish, 5), "the training was not finished");
		Assert.Equal(gems - 180, Role.GetRoleData().GetItemMallMoney());
		for (int step = 1; step <= 3; step++)
		{
			GameSession.Click(Cmd);
			Assert.True(GameSession.RunUntil(() => GameSession.Shown(Box), 5), "step " + step + "'s gift box was not given");
			GameSession.Click(Box);
			GameSession.RunFor(0.5f);
		}
		Assert.True(GameSession.RunUntil(() => GameSession.Shown(Notify + "OkBtn"), 5), "the pet's reward was not shown");
		int gained = Trained(Role.GetPetDataByPos(pos), type) - before;
		Assert.Contains(gained, new[] { 10, 20 });
		Assert.Contains(gained.ToString(), GameSession.Text(Notify + "ContentLab"));
		Assert.Equal(money + 600, Role.GetRoleData().GetBodyMoney());
		Assert.Equal(potions + 1, Role.GetItemBodyCount_ByDBFID(Potion));
		Assert.Equal(ENUM_PetTrainingState.Lock, First.State);
		Assert.Equal(ENUM_PetTrainingState.Null, Role.GetPetDataByPos(pos).emPetTrainingState);

		GameSession.Click(Notify + "OkBtn");
		GameSession.Back();
		GameSession.ToMap();
		Assert.False(GameSession.Shown(Root + "PetTrainingGUI(Clone)") || GameSession.Shown(Pick), "a training screen stayed open");
	}
}
