/*
 * Finds every integer literal passed to the listed text calls in the .cs files under the src
 * folder above the test output. It then checks that each such id has a non-empty ID_ element in
 * both the Client_TC and Client_EN language files. Line comments are stripped first, so a
 * commented-out call does not count. A failure lists each missing id with the name of a file that
 * uses it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

public class LanguageTests
{
	// Calls whose integer literal arguments are language ids: StrID itself and the label, button, box and title setters that hand theirs on to it.
	static readonly Regex Call = new Regex(@"\b(StrID|SetLabel|SetButton|SetButton_withIgnoreLock|SetNotifyBox|SetOkCancelBox|Init_ByAutoClone|SetFunBtn|CreateSlotData)\s*\(");

	[Fact]
	public void EveryIdTheSourceNamesHasATextInEachLanguageFile()
	{
		// Walks up from the test output folder until a folder holding src is found. The language
		// files are read from Resources below that same folder.
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "src"))) root = Path.GetDirectoryName(root);

		var named = new SortedDictionary<int, string>();
		foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories))
		{
			if (file.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)) continue;
			string text = Regex.Replace(File.ReadAllText(file), @"//.*", "");
			// For each call, every top-level argument that parses as an integer above 1 is an id.
			// Ids 0 and 1 are never checked. When an id appears in several files, the last file
			// scanned is kept.
			foreach (Match m in Call.Matches(text))
				foreach (string arg in Arguments(text, m.Index + m.Length))
					if (int.TryParse(arg.Trim(), out int id) && id > 1) named[id] = Path.GetFileName(file);
		}

		foreach (string language in new[] { "Client_TC", "Client_EN" })
		{
			var doc = new XmlDocument();
			doc.Load(Path.Combine(root, "Resources", "Assetbundles", "Language", language + ".xml"));
			// An ID_ element with empty text counts as missing. A name with a non-numeric tail
			// makes int.Parse throw, which fails the test.
			var has = new HashSet<int>(doc.DocumentElement.ChildNodes.OfType<XmlElement>()
				.Where(e => e.Name.StartsWith("ID_") && e.InnerText.Length > 0).Select(e => int.Parse(e.Name.Substring(3))));
			var missing = named.Where(p => !has.Contains(p.Key)).Select(p => p.Key + " (" + p.Value + ")").ToList();
			Assert.True(missing.Count == 0, language + " lacks " + string.Join(", ", missing));
		}
	}

	// The top-level arguments of the call whose "(" ends just before start.
	static IEnumerable<string> Arguments(string text, int start)
	{
		// depth counts every open bracket of any kind. Commas count only at depth 0, and the first
		// closer seen at depth 0 ends the call. For "a, F(1, 2), 3)" this yields "a", " F(1, 2)"
		// and " 3".
		int depth = 0, from = start;
		for (int i = start; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '(' || c == '[' || c == '{') depth++;
			else if ((c == ')' || c == ']' || c == '}') && depth-- == 0) { yield return text.Substring(from, i - from); yield break; }
			else if (c == ',' && depth == 0) { yield return text.Substring(from, i - from); from = i + 1; }
		}
	}
}
