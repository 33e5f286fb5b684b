/*
 * Turns command-line switches into static flags on Utility, then resolves a language file and,
 * unless silenced, prints each section header of that file beside the value parseIniFile returns
 * for the header.
 */
using System;

namespace BrilaTo
{
    class Program
    {
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                // Matching ignores case and accepts a dash in place of the slash, so "-SILENT"
                // becomes "/silent"; unrecognized arguments are ignored.
                string option = arg.ToLower();
                if (option.StartsWith("-"))
                    option = "/" + option.Substring(1);
                if (option == "/verbose")
                    Utility.verboseSwitch = true;
                else if (option == "/silent")
                    Utility.silentSwitch = true;
                else if (option == "/restore")
                    Utility.restoreSwitch = true;
                else if (option == "/active")
                    Utility.activeSwitch = true;
            }

            string languageFile = Utility.getLanguageFile();
            if (Utility.verboseSwitch)
                Console.WriteLine(languageFile);

            if (!Utility.silentSwitch)
            {
                foreach (string header in Utility.parseIniFileForHeaders(languageFile))
                    Console.WriteLine(header + ": " + Utility.parseIniFile(header));
            }
        }
    }
}
