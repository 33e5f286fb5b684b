using System;
using System.Text;
using System.Management;
using System.IO;
using System.Globalization;
using System.Reflection;

namespace BrilaTo
{
    /// <summary>
    /// Static helpers that read localized strings from an ini file taken from embedded resources.
    /// </summary>
    class Utility
    {
        static public bool verboseSwitch = false;
        static public bool silentSwitch = false;
        static public bool restoreSwitch = false;
        static public bool activeSwitch = false;
        
        /// <summary>
        /// Returns the value of the "title" key in the section named by header, matched without
        /// regard to case; returns empty when either is absent or reading fails.
        /// </summary>
        public static string parseIniFile(string header)
        {
            string line;
            string stringName = "title";
            string toSearch;
            string outString = "";
            // Called before the try, so a failure to extract the language file reaches the caller
            // instead of yielding an empty string.
            string languageFile = getLanguageFile();

            try
            {
                using (StreamReader sr = new StreamReader(languageFile, Encoding.Default))
                {
                    // Convert the header to all upper case so we can ignore case of headers within the file
                    header = header.ToUpper();

                    // Find the proper section header
                    while ((line = sr.ReadLine()) != null)
                    {
                        line = line.ToUpper();
                        if ((line != "") && (line[0] != '#'))
                        {
                            // A section matches only when the whole line is "[" + header + "]":
                            // header "MAIN" matches "[MAIN]" (6 - 2 = 4) but not "[MAINMENU]".
                            if (line[0] == '[')
                            {
                                // Found a section, compare it to our requested section                        
                                if (String.Compare(line, 1, header, 0, header.Length) == 0 && (line.Length - 2 == header.Length))
                                {
                                    // Looks like we found it, search for the requested string
                                    while ((line = sr.ReadLine()) != null)
                                    {
                                        toSearch = line.ToUpper();
                                        // Just in case we reach the end of the section, bail
                                        int endHeader = toSearch.IndexOf("]");
                                        // Any line containing ']' is taken as the next section, so
                                        // the key counts as missing.
                                        if (endHeader > -1)
                                        {
                                            return outString;
                                        }
                                        int index = toSearch.IndexOf("=");
                                        if (index > -1)
                                        {
                                            // The key must sit flush against '=': "title = x" has
                                            // "TITLE " before '=' and does not match.
                                            if (stringName.ToUpper() == toSearch.Substring(0, index))
                                            {
                                                // Passes the original line so the value keeps its
                                                // case.
                                                outString += getString(line);
                                                return outString;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    sr.Close();
                    return outString;
                }
            }
            catch
            {
                return outString;
            }
        }
        /// <summary>
        /// Returns section names in file order with brackets removed; on a read error, returns the
        /// names collected so far.
        /// </summary>
        public static string[] parseIniFileForHeaders(string file)
        {
            string[] headers = new string[100];
            int ind = 0;

            try
            {
                using (StreamReader sr = new StreamReader(file))
                {
                    string line;

                    // Find the proper section header
                    while ((line = sr.ReadLine()) != null)
                    {
                        if ((line != "")  && (line[0] != '#'))
                        {
                            // The length check keeps the substring length at zero or more; "[]"
                            // yields an empty name.
                            if (line[0] == '[' && line.Length > 1)
                            {
                                // Found a header, add it to our list
                                if (ind == headers.Length)
                                    Array.Resize(ref headers, ind * 2);
                                // The array doubles when full, e.g. 100 slots grow to 200.
                                headers[ind++] = line.Substring(1, line.Length-2); // Skip start & end brackets
                            }
                        }
                    }
                    sr.Close();

                    // Shrink the string array
                    string[] finheaders = new string[ind];
                    for (int i = 0; i < ind; i++)
                        finheaders[i] = headers[i];
                    return finheaders;
                }
            }
            catch
            {
                Array.Resize(ref headers, ind);
                return headers;
            }
        }
        /// <summary>
        /// Returns the text after the first '=', skipping leading spaces and one opening quote;
        /// "a=b=c" gives "b=c", and nothing after '=' gives "".
        /// </summary>
        public static string getString(string line)
        {
            string result = "";
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '=')
                {
                    i++;
                    while ((i < line.Length) && (line[i] == ' '))
                        i++; // Skip spaces and look for quote

                    if (i < line.Length)
                    {
                        if (line[i] == '"')
                            i++; // Skip beginning quote

                        while (i < line.Length)
                            result += Convert.ToString(line[i++]);
                    }
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Empty means the path has not been resolved yet in this process.
        /// </summary>
        private static string languageFile = "";

        public static string getLanguageFile()
        {
            /*
             * languageFile is a path in the local application data folder named after the current culture's
             * two letter ISO language code with an ".ini" extension. Some cultures override that name:
             *      zh-TW and zh-CHT cultures go to Chinese file cht.ini.
             *      zh-HK culture goes to Chinese file chk.ini.
             *      Other Chinese cultures go to chs.ini.
             *      Norwegian nb and nn cultures go to no.ini.
             *      pt-BR culture goes to brz.ini.
            */
            if (languageFile == "")
            {
                languageFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                CultureInfo info = CultureInfo.CurrentCulture;
                languageFile += Path.DirectorySeparatorChar + info.TwoLetterISOLanguageName + ".ini";
                if (info.TwoLetterISOLanguageName == "zh")
                {
                    if (info.Name == "zh-TW" || info.Name == "zh-CHT")
                        languageFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "cht.ini";
                    else if (info.Name == "zh-HK")
                        languageFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "chk.ini";
                    else
                        languageFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "chs.ini";
                }
                // These checks run after the generic name is built and replace it, so pt-BR gets
                // brz.ini instead of pt.ini.
                if (info.TwoLetterISOLanguageName == "nb" || info.TwoLetterISOLanguageName == "nn")
                    languageFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "no.ini";

                if (info.Name == "pt-BR")
                    languageFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "brz.ini";


                //Copy the language file from the exe's resources into the AppData\Local folder, falling back to en.ini
                //when no resource exists for the language.
	            Assembly thisExe;
	            thisExe = Assembly.GetExecutingAssembly();

                string locappdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string langFile = Path.GetFileName(languageFile);

 	            BinaryReader file;
	            try{
	                // A missing resource gives a null stream, and BinaryReader throws on null,
	                // which sends control to the en.ini fallback.
	                file = new BinaryReader(thisExe.GetManifestResourceStream("BrilaTo." + langFile));
	            }
	            catch{
                    // The path is reset here too, so the returned path names the file actually
                    // extracted.
                    languageFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    languageFile += Path.DirectorySeparatorChar + "en.ini";
                    langFile = Path.GetFileName(languageFile);
                    // Outside any catch: if the en.ini resource is also missing, the exception
                    // reaches the caller.
                    file = new BinaryReader(thisExe.GetManifestResourceStream("BrilaTo." + langFile));
	            }
                
                // FileMode.Create replaces any earlier copy, so the file is rewritten on the first
                // call in each process.
                FileStream resfile = new FileStream(locappdata + Path.DirectorySeparatorChar + langFile, FileMode.Create);
                BinaryWriter writer = new BinaryWriter(resfile);
    
                file.BaseStream.Position = 0;
                byte [] bytes;
                
                do{
                    // A read shorter than 1000 bytes ends the copy; a 2500-byte resource is read
                    // as 1000, 1000 and 500.
                    bytes = file.ReadBytes(1000);
                    writer.Write(bytes);
                }while(bytes.Length==1000);

                file.Close();
                resfile.Close();
                writer.Close();
            }

            return languageFile;
        }
    }
}
