/*
 * Holds static lookup tables shared across the game: two-string text pairs and four attribute
 * display names. Every member is a public static array filled when the class is first used, and
 * nothing here is computed.
 */
using UnityEngine;

public class GlobalData {

    /// <summary>
    /// Each inner array holds two strings, and in several the second string is empty. Some phrases
    /// appear before shorter phrases they contain, such as 在政治上 before 政治 and 偷米 before 偷.
    /// </summary>
    public static string[][] ReplaceTexts = new string [][] { new string [] {"宗教", "教会"},
		new string [] {"人民", "民众"},
		new string [] {"血腥", "鲜血"},
		new string [] {"政治家", "政客"},
		new string [] {"政府", "国家"},
		new string [] {"杀人", "行凶"},
		new string [] {"在政治上", ""},
		new string [] {"政治", ""},
		new string [] {"游行", "反对"},
		new string [] {"示威", "反对"},
		new string [] {"恐怖分子", "暴乱份子"},
		new string [] {"恐怖份子", "暴乱份子"},
		new string [] {"抢劫", "劫掠"},
		new string [] {"内战", "战乱"},
		new string [] {"偷窃", "搜索"},
        new string [] {"战俘", "俘虏"},
		new string [] {"窥探", "侦查"},
		new string [] {"破坏", "撞击"},
		new string [] {"翻窗", "翻越"},
		new string [] {"撬锁", "开锁"},
		new string [] {"窃贼", "拾荒者"},
		new string [] {"屠夫", "肉贩"},
		new string [] {"偷米", "取米"},
	    new string [] {"偷柴", "取柴"},
		new string [] {"偷窃", "获取"},
		new string [] {"偷", "取"},
		new string [] {"逃亡", "逃难"},
		new string [] {"乞讨", "请求帮助"},
		new string [] {"叛军", "乱军"},
		new string [] {"中东地区", "战乱地区"},
		new string [] {"欧洲", "他乡"},
		new string [] {"教育部", "部门"},
		new string [] {"掩埋", "掩盖"}
    };



    /// <summary>
    /// Uses the same two-string layout as ReplaceTexts, with a single entry whose second string is
    /// empty.
    /// </summary>
    public static string[][] MustReplaceTexts = new string [][] { new string [] {"动词", ""} };

    /// <summary>
    /// Lists four names in a fixed order, so any index outside 0 to 3 throws.
    /// </summary>
    public static string[] attriName = new string[] { "力量", "敏捷", "智力", "体质" };
	
}
