/*
 * Keeps a plain-text config and log beside the running executable and turns the config into a SQL
 * Server connection string. Exist seeds both files when they are missing, so it has to run before
 * GetValue or SetupConfig, because the StreamReader in GetValue throws if Config.txt does not
 * exist. SetupConfig reads two keys through GetValue and stores the result in Main.SQLInformation.
 */
using System;
using System.IO;
using System.Linq;

namespace Item_Creator
{
    class Files
    {
        /// <summary>
        /// Directory of the executable plus a trailing backslash, so file names can be appended
        /// directly.
        /// </summary>
        public static string LocalPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\";
        public static void Exist()
        {
            if (!File.Exists(LocalPath + "Log.txt"))
            {
                File.Create(LocalPath + "Log.txt").Dispose();
            }
            // Defaults are written only when Config.txt is absent, so an edited file is never
            // overwritten.
            if (!File.Exists(LocalPath + "Config.txt"))
            {
                using (FileStream file = new FileStream(LocalPath + "Config.txt", FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter Line = new StreamWriter(file))
                    {
                        Line.WriteLine("Login: .\\SQLEXPRESS");
                        Line.WriteLine("Teva: w00_Character");
                        Line.WriteLine("Apoline: w1_Character");
                    }
                }
            }
        }

        public static void Log(string Information)
        {
            using (FileStream file = new FileStream(LocalPath + "Log.txt", FileMode.Append, FileAccess.Write))
            {
                using (StreamWriter Line = new StreamWriter(file))
                {
                    Line.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + Information);
                }
            }
        }

        /// <summary>
        /// Builds Main.SQLInformation for Main.World; keywords after the server name in the Login
        /// value come last, so they win over the default Windows authentication.
        /// </summary>
        public static void SetupConfig()
        {
            Main.SQLInformation = "Integrated Security=True;Initial Catalog=" + GetValue(Main.World + ": ") + ";Data Source=" + GetValue("Login: ");
        }

        public static string GetValue(string Value)
        {
            using (StreamReader file = new StreamReader(LocalPath + "Config.txt"))
            {
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    // Takes the first line containing the key anywhere and removes every
                    // occurrence of it: the line "Login: .\SQLEXPRESS" with key "Login: " gives
                    // ".\SQLEXPRESS".
                    if (line.Contains(Value))
                    {
                        return line.Replace(Value, "");
                    }
                }
            }
            // With no matching line the key text itself is returned, so SetupConfig would embed
            // "Login: " rather than throw.
            return Value;
        }
    }
}
