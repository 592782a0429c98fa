/*
 * Builds a char-to-char map from two parallel strings on first use, then copies the input one char
 * at a time, swapping each mapped char and keeping the rest.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 繁體轉簡體: 以常用字對照表逐字轉換, 表中沒有的字保持不變
/// </summary>
public static class ChineseConvertor
{
	const string TRADITIONAL =
		"個們這來時會說對國過還發後動點現開關體與義學長見問間頭實進種車東無於門電書買賣馬魚鳥龍風飛雲氣錢銀鐵鬥戰場聽講話語認識記" +
		"讓請謝讀寫號碼機費貨幣寶劍槍彈隊員級數據離線連網絡帳戶設計畫圖樂歡處復興傳經驗獎勵務寵裝備練習戲遊歷藝術獸層獲選擇確總結" +
		"協議啟轉換載條強禮領購價儲紅綠藍黃圍擊敗勝負滿殺傷護補給幫團聯覽視參額麼嗎爲為從衝鋒變應該當爭導師萬億廳廣莊區紀錄陣營夥" +
		"優勢敵軍隱覺擁愛麗觸嚴訊錯誤測試證輸鑰鎖斷續憑單雙邊緣態狀況獨樣歲齊飲飯館蘭華漢臺灣彎戀災燈爐燒熱島歸檔錶陽陰極劇悅親規" +
		"則範順須頁題類顯顏願響頂項預頻飾餘驚驅髮鬧麵黨齡龜";
	/// <summary>
	/// SIMPLIFIED[i] replaces TRADITIONAL[i], so both strings must keep the same length and order;
	/// a char listed twice in TRADITIONAL maps to its last partner.
	/// </summary>
	const string SIMPLIFIED =
		"个们这来时会说对国过还发后动点现开关体与义学长见问间头实进种车东无于门电书买卖马鱼鸟龙风飞云气钱银铁斗战场听讲话语认识记" +
		"让请谢读写号码机费货币宝剑枪弹队员级数据离线连网络帐户设计画图乐欢处复兴传经验奖励务宠装备练习戏游历艺术兽层获选择确总结" +
		"协议启转换载条强礼领购价储红绿蓝黄围击败胜负满杀伤护补给帮团联览视参额么吗为为从冲锋变应该当争导师万亿厅广庄区纪录阵营伙" +
		"优势敌军隐觉拥爱丽触严讯错误测试证输钥锁断续凭单双边缘态状况独样岁齐饮饭馆兰华汉台湾弯恋灾灯炉烧热岛归档表阳阴极剧悦亲规" +
		"则范顺须页题类显颜愿响顶项预频饰余惊驱发闹面党龄龟";

	static Dictionary<char, char> m_TCtoSC = null;

	public static string TCtoSC(string Text)
	{
		// Null and empty input come back unchanged, and the map is not built.
		if (string.IsNullOrEmpty(Text))
		{
			return Text;
		}
		if (m_TCtoSC == null)
		{
			m_TCtoSC = new Dictionary<char, char>();
			for (int i = 0; i < TRADITIONAL.Length; ++i)
			{
				m_TCtoSC[TRADITIONAL[i]] = SIMPLIFIED[i];
			}
		}

		StringBuilder sb = new StringBuilder(Text.Length);
		foreach (char c in Text)
		{
			char sc;
			sb.Append(m_TCtoSC.TryGetValue(c, out sc) ? sc : c);
		}
		return sb.ToString();
	}
}
