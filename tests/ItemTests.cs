using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Item_Creator
{
    /// <summary>
    /// Runs stubs/sqlserver.py on a free port; its scratch folder holds Config.txt and Log.txt too.
    /// </summary>
    public class StandIn : IDisposable
    {
        /// <summary>
        /// Ends with a slash because callers append file names directly.
        /// </summary>
        public string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
        Process Server;

        public StandIn()
        {
            string Script = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/sqlserver.py");
            // Port argument 0 leaves the choice to the script, which reports the port as its first
            // stdout line, read below.
            Server = Process.Start(new ProcessStartInfo("python3", Script + " 0 " + Folder) { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until the script prints its port, so the config is written only
            // after the port is known.
            File.WriteAllText(Folder + "Config.txt", "Login: 127.0.0.1," + Server.StandardOutput.ReadLine() + ";Integrated Security=False;User ID=sa;Password=x\nTeva: w00_Character\nApoline: w1_Character\n");
        }

        public void Dispose() => Server.Kill();
    }

    public class ItemTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the static LocalPath, World
        /// and SQLInformation that some tests change.
        /// </summary>
        public ItemTests(StandIn StandIn)
        {
            Files.LocalPath = StandIn.Folder;
            Main.World = "Teva";
            Files.SetupConfig();
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row; with no row it returns null,
        /// which Convert.ToInt64 turns into 0.
        /// </summary>
        static long Read(string Query)
        {
            using (SqlConnection con = new SqlConnection(Main.SQLInformation))
            {
                con.Open();
                return Convert.ToInt64(new SqlCommand(Query, con).ExecuteScalar());
            }
        }

        [Fact]
        public void ExistMakesFilesAndKeepsConfig()
        {
            // A fresh subfolder with no Config.txt, so Exist must create both files there.
            Files.LocalPath += "exist/";
            Directory.CreateDirectory(Files.LocalPath);
            Files.Exist();
            Assert.Equal("", File.ReadAllText(Files.LocalPath + "Log.txt"));
            Assert.Equal("w00_Character", Files.GetValue("Teva: "));
            File.WriteAllText(Files.LocalPath + "Config.txt", "Teva: mine");
            // A second Exist must leave the edited config as it is.
            Files.Exist();
            Assert.Equal("mine", Files.GetValue("Teva: "));
        }

        [Fact]
        public void SetupConfigPicksWorldAndLetsLoginWin()
        {
            Main.World = "Apoline";
            Files.SetupConfig();
            SqlConnectionStringBuilder Built = new SqlConnectionStringBuilder(Main.SQLInformation);
            Assert.Equal("w1_Character", Built.InitialCatalog);
            Assert.StartsWith("127.0.0.1,", Built.DataSource);
            Assert.False(Built.IntegratedSecurity);
        }

        [Fact]
        public void CreatesArmorItem()
        {
            Item.Create("101", 7, 3, 1, 2050);
            Item.InsertArmorStats("101", 5, 10, 11, 12, 13, 14);
            // Each test uses its own item key because the fixture's database is shared by every
            // test in the class.
            Assert.Equal(2050, Read("SELECT nItemID FROM tItem WHERE nItemKey = 101 AND nOwner = 7 AND nStorage = 3 AND nStorageType = 1 AND nFlags = 0"));
            Assert.Equal(16, Read("SELECT COUNT(*) FROM tItemData WHERE nItemKey = 101"));
            Assert.Equal(14, Read("SELECT nValue FROM tItemData WHERE nItemKey = 101 AND nDataID = 813"));
        }

        [Fact]
        public void WritesOtherStatFamilies()
        {
            Item.InsertShieldStats("102", 1, 2, 3, 4, 5, 6);
            Item.InsertWeaponStats("103", 1, 2, 3, 4, 5, 6);
            Item.InsertJewelStats("104", 1, 2, 3, 4, 5, 6);
            Assert.Equal(6, Read("SELECT nValue FROM tItemData WHERE nItemKey = 102 AND nDataID = 713"));
            Assert.Equal(65535, Read("SELECT nValue FROM tItemData WHERE nItemKey = 103 AND nDataID = 520"));
            Assert.Equal(1, Read("SELECT nValue FROM tItemData WHERE nItemKey = 104 AND nDataID = 418"));
        }

        [Fact]
        public void CreatesStack()
        {
            Item.Create("105", 7, 4, 0, 3001);
            Item.InsertAmountValue("105", 250);
            Assert.Equal(250, Read("SELECT nValue FROM tItemData WHERE nItemKey = 105 AND nDataID = 1"));
        }

        [Fact]
        public void SameItemKeyTwiceFails()
        {
            Item.Create("106", 7, 5, 0, 1);
            // The same key in a different slot still fails, and the SqlException message names
            // nItemKey.
            Assert.Contains("nItemKey", Assert.Throws<SqlException>(() => Item.Create("106", 7, 6, 0, 1)).Message);
        }

        [Fact]
        public void LogWritesTimedLine()
        {
            Files.Log("Created item");
            // Log starts each line with a bracketed time of two-digit hours, minutes and seconds.
            Assert.Matches(@"^\[\d\d:\d\d:\d\d\] Created item$", File.ReadAllLines(Files.LocalPath + "Log.txt")[0]);
        }
    }
}
