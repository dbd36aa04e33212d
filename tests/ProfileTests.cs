/*
 * Checks SQLManage's profile storage against a fresh copy of the shipped database for each test.
 * It covers the config row, the applied default profile and its decoded settings, what each save
 * type writes, profile add, rename, delete and switch, and the linked-program fields. Each
 * instance holds its own database path in a field and deletes the file in Dispose. Every result is
 * checked by reading back through SelectData or SelectAllMacro.
 */
using G90Pro.Cmd;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The profile jobs' SQLManage steps against a copy of the shipped database, read as the main
    /// window reads them. Export, import and the duplicate-name check go through MainWindow or set
    /// KeySetting.KeyID (MyXml, WPF), so they are followed by reading.
    /// </summary>
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own copy, which
        /// Dispose deletes afterwards.
        /// </summary>
        private readonly string db = TestDb.Fresh();

        public void Dispose() => File.Delete(db);

        /// <summary>
        /// ProfileSelectAll needs neither an entity nor a name and returns every profile row.
        /// </summary>
        private static DataRow[] All() =>
            SQLManage.SelectData(null, SQLManage.SaveType.ProfileSelectAll, null).Rows.Cast<DataRow>().ToArray();

        // Settings as the pages hold them, without setting KeyID (its setter reads MyXml).
        private static DriverEntity Entity()
        {
            // Nine keys with Byte1 from 0 to 8 and 21 zero colour bytes, matching the nine-entry
            // key list and the 21-byte colour buffer checked elsewhere.
            var en = new DriverEntity { Light_Setting = new LightSetting { ColorBuff = new byte[21] } };
            for (int i = 0; i < 9; i++)
                en.Key_List.Add(new KeySetting { Byte1 = (byte)i });
            return en;
        }

        /// <summary>
        /// The assert sits inside, so a failed insert stops the test at that step.
        /// </summary>
        private static void Add(string name, int number) => Assert.True(SQLManage.InsertProfile(Entity(), name, number));

        [Fact]
        public void ConfigGivesTheLogosTheKeyListAndTheIds()
        {
            DataRow cfg = SQLManage.ConfigRead().Rows[0];
            // Each logo and icon file named in the config row must exist under DataFile/Resources
            // beside the test binary.
            string res = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFile", "Resources");
            foreach (string column in new[] { "LOGO", "MainLOGO", "Icon" })
                Assert.True(File.Exists(Path.Combine(res, cfg[column].ToString())), column);
            // KeyList has nine comma-separated entries, as many as the keys Entity builds.
            Assert.Equal(9, cfg["KeyList"].ToString().Split(',').Length);
            // MainWindow.GetVID's reading of the placeholder.
            Assert.Equal(new short[] { 0, 0 }, cfg["VIDPID"].ToString().Split(',').Select(s => Convert.ToInt16(s, 16)));
        }

        [Fact]
        public void StartFindsTheAppliedDefaultProfileAndItsSettings()
        {
            // CreateGetProfileThread's reads, then DataTableToProfile's.
            DataRow applied = All().Single(r => Convert.ToBoolean(r["Apply"]));
            Assert.Equal("PROFILE1", applied["ProfileName"]);
            Assert.False(Convert.ToBoolean(applied["IsChooseLink"]));
            Assert.Equal(1, Convert.ToInt16(applied["Number"]));

            // DPIData is space-separated decimal, 2 5 7 8 in the shipped profile; Light is stored
            // as bytes, turned into a JSON string and then into a LightSetting.
            DataRow p = SQLManage.SelectData(null, SQLManage.SaveType.Profile, "PROFILE1").Rows[0];
            Assert.Equal(new short[] { 2, 5, 7, 8 }, p["DPIData"].ToString().Split(' ').Select(s => Convert.ToInt16(s)));
            Assert.Equal(0xB0, Convert.ToByte(p["LeftKey"]));
            LightSetting light = SQLManage.DeserializeJsonToObject<LightSetting>(SQLManage.DeSerializeDataToString((byte[])p["Light"]));
            Assert.Equal(21, light.ColorBuff.Length);
        }

        [Fact]
        public void OkSavesTheKeysAndDefaultSavesEverything()
        {
            DriverEntity en = Entity();
            en.DPI1_X = 9;
            // MainWin saves the key columns but not the DPI values: DPIData stays 2 5 7 8 even
            // though DPI1_X is 9.
            SQLManage.SaveData(en, SQLManage.SaveType.MainWin, "PROFILE1");
            DataRow p = SQLManage.SelectData(null, SQLManage.SaveType.Profile, "PROFILE1").Rows[0];
            Assert.Equal(new byte[] { 0, 1, 0 }, new[] { "LeftKey", "RightByte1", "MidKey" }.Select(c => Convert.ToByte(p[c])));
            Assert.Equal("2 5 7 8", p["DPIData"]);

            en.Light_Setting.ColorBuff[0] = 0xFA;
            // All writes everything: DPIData becomes 9 0 0 0 from DPI1_X and the unset levels, and
            // the changed colour comes back through the light JSON.
            SQLManage.SaveData(en, SQLManage.SaveType.All, "PROFILE1");
            p = SQLManage.SelectData(null, SQLManage.SaveType.Profile, "PROFILE1").Rows[0];
            Assert.Equal("9 0 0 0", p["DPIData"]);
            Assert.Equal(0xFA, SQLManage.DeserializeJsonToObject<LightSetting>(SQLManage.DeSerializeDataToString((byte[])p["Light"])).ColorBuff[0]);
        }

        [Fact]
        public void ProfileAddedRenamedAndDeletedReadsBackChanged()
        {
            // A new profile starts not applied and can own a macro saved under its name.
            Add("PROFILE2", 2);
            var macro = new Macro { Number = 1, MacroID = 3, MacroName = "M", MacroItemData = new MacroDatas() };
            Assert.Equal(1, SQLManage.SaveMacroData(macro, new ObservableCollection<LayerItem> { new LayerItem { KeyValue = 65, EventType = 2 } },
                SQLManage.SaveMacroType.MacroItemData, "PROFILE2"));
            DataRow added = All().Single(r => r["ProfileName"].ToString() == "PROFILE2");
            Assert.False(Convert.ToBoolean(added["Apply"]));

            // EditProfileName's three renames.
            Assert.Equal(1, SQLManage.UpdateProfileName(2, "Work", "PROFILE2"));
            // UpdateMacroName moves macros from the old profile name (second argument) to the new
            // one; here that is one row.
            Assert.Equal(1, SQLManage.UpdateMacroName("Work", "PROFILE2"));
            // Number 1 and the name Work belong to no single row, so nothing is renamed and 0
            // comes back.
            Assert.Equal(0, SQLManage.UpdateProfileName(1, "Other", "Work"));
            Assert.Equal(new[] { "PROFILE1", "Work" }, All().Select(r => r["ProfileName"].ToString()).OrderBy(n => n));
            // The macro is found under the new name with its step intact.
            Assert.Equal(65, SQLManage.SelectAllMacro("Work").Single().MacroItemData.MacroLayers[0].KeyValue);

            // ProfileDel removes the profile row and its macros.
            SQLManage.SaveData(null, SQLManage.SaveType.ProfileDel, "Work");
            Assert.Equal("PROFILE1", All().Single()["ProfileName"]);
            Assert.Empty(SQLManage.SelectAllMacro("Work"));
        }

        [Fact]
        public void SwitchMarksOnlyTheChosenProfileApplied()
        {
            Add("PROFILE2", 2);
            // Switching clears Apply on PROFILE1 and sets it on PROFILE2.
            SQLManage.SaveData(null, SQLManage.SaveType.ProfileSwicth, "PROFILE2");
            Assert.Equal(new[] { "PROFILE2" }, All().Where(r => Convert.ToBoolean(r["Apply"])).Select(r => r["ProfileName"].ToString()));

            // A name with no row leaves the applied profile as it was.
            SQLManage.SaveData(null, SQLManage.SaveType.ProfileSwicth, "missing");
            Assert.Equal(new[] { "PROFILE2" }, All().Where(r => Convert.ToBoolean(r["Apply"])).Select(r => r["ProfileName"].ToString()));
        }

        [Fact]
        public void LinkedProgramIsStoredAsThePollReadsItAndUnlinked()
        {
            // CheckApp's change to the selected row, then checkPro's reading of it.
            DataRowView row = SQLManage.SelectData(null, SQLManage.SaveType.ProfileSelectAll, null).DefaultView[0];
            // The changes go into the DataRowView of the first row, UpdateProfileAppCheck writes
            // them, and ProfileAppSwicth reads the fields back.
            row["IsChooseLink"] = true;
            row["linkName"] = "game.exe";
            row["PID"] = 0;
            Assert.True(SQLManage.UpdateProfileAppCheck(row));
            DataRow polled = SQLManage.SelectData(null, SQLManage.SaveType.ProfileAppSwicth, null).Rows[0];
            Assert.True(Convert.ToBoolean(polled["IsChooseLink"].ToString()));
            Assert.Equal("game.exe", polled["linkName"]);
            Assert.Equal(0, Convert.ToInt32(polled["PID"]));

            // NotCheckApp's.
            row["IsChooseLink"] = false;
            // Unlinking clears the flag and stores an empty name, which reads back as "".
            row["linkName"] = string.Empty;
            Assert.True(SQLManage.UpdateProfileAppCheck(row));
            Assert.Equal("", SQLManage.SelectData(null, SQLManage.SaveType.ProfileAppSwicth, null).Rows[0]["linkName"]);
        }
    }
}
