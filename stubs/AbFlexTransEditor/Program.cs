// Stand-in for the maker's translation editor AbFlexTransEditor (not available), which the general
// settings start as "AbFlexTransEditor.exe default": opens the current language's .lang file from
// the Languages folder beside it in Notepad, so the user can edit the texts.
using System;
using System.Diagnostics;
using System.IO;
using AbSettings;

namespace AbFlexTransEditor
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", G.Language.Code + ".lang");
            Process.Start("notepad.exe", "\"" + file + "\"");
        }
    }
}
