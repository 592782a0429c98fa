/*
 * Keeps one static, case-insensitive table of named console commands and sends typed input to
 * them. RegCommand stores each handler under its lowercased name. CmdProc splits the input with
 * GetCmdWords in slash-prefixed mode, lowercases the first word only for the lookup, and calls the
 * handler with the whole word array. A command can be found only after it has been registered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region 提供Console用的介面

public static class ConsoleCommand
{

    /// <summary>
    /// 管理所有Command的資料結構
    /// </summary>
    private class CmdManageStruct
    {
        public String Name;//Command名
        public String Help;//Command解釋
        public CmdFunction Fun;//執行Command
    };

    /// <summary>
    /// The handler gets every split word, with the command name at index 0 exactly as typed; its
    /// return value becomes CmdProc's result.
    /// </summary>
    public delegate bool CmdFunction(string[] Argc);//執行Command所使用的函式指標

    /// <summary>
    /// 所有Command所成的List
    /// </summary>
    private static Dictionary<String, CmdManageStruct> m_Cmds = new Dictionary<string, CmdManageStruct>();

    /// <summary>
    /// 取得目前已註冊的Cmd數量
    /// </summary>
    public static int GetCmdCount()
    {       
        return m_Cmds.Count;
    }

    /// <summary>
    /// 註冊Cmd
    /// </summary>
    /// <param name="Cmd">CMD</param>
    /// <param name="Fun">執行的函式</param>
    /// <param name="Help">註解</param>
    public static void RegCommand(String Cmd, CmdFunction Fun, String Help)
    {
        // CmdProc lowercases the typed name the same way, so "Help", "HELP" and "help" all match;
        // a null Cmd throws here.
        String lcmd = Cmd.ToLower();//全部換成小寫
        CmdManageStruct cms = new CmdManageStruct();
        cms.Name = lcmd;
        cms.Fun = Fun;
        cms.Help = Help;

        // Dictionary.Add throws ArgumentException when the lowercased name is already registered.
        m_Cmds.Add(lcmd, cms);
    }

    /// <summary>
    /// 將字串拆解成字串陣列
    /// </summary>
    /// <param name="Str">指令字串</param>
    /// <param name="bGMCmd">是否為GM指令(以"/"開頭)?</param>
    /// <returns>拆解後的字串陣列</returns>
    public static String[] GetCmdWords(String Str,bool bGMCmd = false)
    {
        String CmdString = String.Empty ;

        //若為GM指令:以"/"開頭
        if (bGMCmd)
        {
            //字串長度至少為2(+"/"的長度):"/1"

            

            int SlaIndex = Str.IndexOf("/");
            // Rejects input shorter than two characters or whose first '/' is not at index 0: "/hp
            // 10" passes, while "a/hp" (slash at 1) and "/" are rejected.
            if (Str.Length < 2 || SlaIndex == -1 || SlaIndex>0) { return new string[0]; }

            // Removes the leading slash so the command name is the first word.
            CmdString = Str.Substring(1);
        }
        //一般指令
        else
        {
            CmdString = Str;
        }

        //以這些字元為分隔符號
        char[] cc = { ' ', ',', '.', ':', '\t', '\n' };
        //拆解字串
        String[] cmdw = CmdString.Split(cc, StringSplitOptions.RemoveEmptyEntries);
        //回傳
        if (cmdw.Length <= 0) { return new string[0]; }

        return cmdw;
    }

    /// <summary>
    /// 執行Cmd
    /// </summary>
    /// <param name="Str">CMD指令</param>
    /// <returns>是否執行成功?</returns>
    public static bool CmdProc(String Str)
    {
        //拆解CMD字串
        String[] cmds = GetCmdWords(Str,true);
        // Empty or separator-only input, such as "/ ,", ends here with false.
        if (cmds.Length <= 0) { return false; }

        //執行CMD
        String cmdName = cmds[0].ToLower();
        // An unregistered name gives false instead of throwing.
        if (!m_Cmds.ContainsKey(cmdName)) { return false; }
        CmdManageStruct cms = m_Cmds[cmdName];
        if (cms == null) { return false; }

        // "/Give 5,3" reaches the "give" handler with {"Give","5","3"}.
        return cms.Fun(cmds);

    }


}

#endregion
