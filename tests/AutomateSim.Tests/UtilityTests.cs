/*
 * Runs the built program as a child process with a temporary XDG_DATA_HOME and a German locale,
 * checking its output and the file it leaves, and calls the Utility parsers directly on temporary
 * files.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace BrilaTo
{
    public class UtilityTests
    {
        private static string runProgram(string dataHome, string option)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(typeof(Utility).Assembly.Location);
            start.ArgumentList.Add(option);
            start.Environment["XDG_DATA_HOME"] = dataHome;
            start.Environment["LANG"] = "de_DE.UTF-8";
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full pipe cannot stall the child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void StartCopiesEnglishFallbackAndPrintsTitles()
        {
            string dataHome = Directory.CreateTempSubdirectory().FullName;
            string languageFile = Path.Combine(dataHome, "en.ini");

            // Although LANG is German, the expected file is en.ini.
            Assert.Equal(languageFile + "\nAutomateSim: AutomateSim\n", runProgram(dataHome, "/verbose"));
            Assert.True(File.Exists(languageFile));
            // This run reuses the same directory, and the dashed silent switch must suppress all
            // output.
            Assert.Equal("", runProgram(dataHome, "-SILENT"));
        }

        [Fact]
        public void ParseIniFileFindsTitleIgnoringCase()
        {
            Assert.Equal("AutomateSim", Utility.parseIniFile("automatesim"));
            Assert.Equal("", Utility.parseIniFile("Missing"));
            Assert.Equal("Hello", Utility.getString("title=  \"Hello"));
        }

        [Fact]
        public void ParseIniFileForHeadersListsSectionsInOrder()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "# comment\n\n[First]\ntitle=One\n[Second]\n");

            Assert.Equal(new[] { "First", "Second" }, Utility.parseIniFileForHeaders(file));

            // A lone bracket line must be skipped, not reported as an empty header.
            File.WriteAllText(file, "[First]\n[\n[Second]\n");
            Assert.Equal(new[] { "First", "Second" }, Utility.parseIniFileForHeaders(file));

            // With 101 sections, index 100 must still be returned.
            File.WriteAllText(file, string.Concat(Enumerable.Range(0, 101).Select(i => "[S" + i + "]\n")));
            Assert.Equal("S100", Utility.parseIniFileForHeaders(file)[100]);

            File.Delete(file);
            // A deleted file must yield an empty list rather than throw.
            Assert.Empty(Utility.parseIniFileForHeaders(file));
        }
    }
}
