/// <summary>
/// 圖鑑獎勵的類型: 0 寵物圖鑑, 1 武器卡圖鑑 (UI_ShowGiftBox.ShowGiftBox_ForStoneBook 以 0 區分標題)
/// </summary>
public enum ENUM_ServerReturnType
{
	PetAtlasReward = 0,
	WeaponCardAtlasReward = 1
}
