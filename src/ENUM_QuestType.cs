/// <summary>
/// Quest categories with Null -1, Main through DailyTarget 0 to 6, Story 10, ItemMallCard 11.
/// </summary>
public enum ENUM_QuestType
{
	Null  = -1,
	Main = 0,
	Extension,
	Achievement,
	Login,
	Active,
	SignIn,
	DailyTarget,
	Story = 10,
	ItemMallCard
}
