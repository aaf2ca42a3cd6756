using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Languages/English.txt as MainWindow.LoadLanguageElements reads it (';' comments, ID "text"): a
// control whose ID is missing stays blank, and a duplicated ID brings up a warning at every start.
public class LanguageFileTests
{
    [Fact]
    public void EnglishHoldsEachIdTheCodeReadsOnce()
    {
        string src = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "src");
        var ids = File.ReadLines(Path.Combine(src, "Languages", "English.txt"))
            .Where(l => l.Trim() != "" && l[0] != ';' && l.IndexOf(' ') > 0 && l.IndexOf('"') != l.LastIndexOf('"'))
            .Select(l => l.Substring(0, l.IndexOf(' '))).ToList();
        var read = Directory.GetFiles(src, "*.cs")
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Lang(?:New)?\.TryGetValue\(\s*""(\d+)""").Select(m => m.Groups[1].Value))
            .Distinct();
        Assert.Empty(read.Except(ids));
        Assert.Empty(ids.GroupBy(id => id).Where(g => g.Count() > 1).Select(g => g.Key));
    }
}
