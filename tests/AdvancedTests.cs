/*
 * Checks two outputs of the same DriverEntity settings. The first is the reports OutBuffClass
 * sends to a RecordingHid, compared byte by byte at fixed offsets. The second is the profile
 * columns SQLManage.SaveData writes, read back through SelectData. Entity() builds a new entity
 * for every use, so no call sees changes another made to it. The save test starts from
 * TestDb.Fresh, so the profile's shipped values are known before the saves overwrite them.
 */
using System;
using System.Data;
using System.Linq;
using G90Pro.Cmd;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The lighting page's and the advanced dialogs' saves below their windows: the reports they
    /// send and the profile columns they write (the rate report is in HidTests).
    /// </summary>
    public class AdvancedTests
    {
        static DriverEntity Entity()
        {
            var en = new DriverEntity
            {
                CurrentDPILv = 2, DPISwitch = 7, DPI1_X = 2, DPI2_X = 5, DPI3_X = 9, DPI4_X = 0, ReportRate = 500, AngleSnap = 1,
                WheelSpeed = 7, WheelPage = 1, DoubleClick = 620, MousePoint = 14, MouseSpeedaccuracy = 1
            };
            // ColorBuff holds 21 distinct bytes, 100 through 120, so a byte's value shows its
            // place in the buffer.
            en.Light_Setting = new LightSetting { ModeIndex = 4, BreatherFrame = 2, LightBreather = 3, ColorIndex = 0x15, ColorBuff = Enumerable.Range(100, 21).Select(i => (byte)i).ToArray() };
            return en;
        }

        [Fact]
        public void DpiAndLightGoOutInOneSettingsReportAndAngleSnapInItsOwn()
        {
            var hid = new RecordingHid();
            new OutBuffClass().ApplyAdvanced(Entity(), hid);
            OutBuffClass.JDSetting(Entity(), hid);

            // Exactly two reports are expected: the combined settings report first, then
            // JDSetting's angle-snap report.
            Assert.Equal(2, hid.Sent.Count);
            byte[] r = hid.Sent[0];
            Assert.Equal(new byte[] { 4, 160, 1, 2, 1, 2, 165, 2, 7, 2, 0, 5, 0, 9, 0, 0 }, r.Take(16));
            Assert.Equal(new byte[] { 244, 0, 1, 165, 4, 2, 3, 0, 0x15, 100 }, r.Skip(25).Take(10));
            // The slice from 25 puts the value 100 at offset 34, so ColorBuff's 21 bytes fill
            // offsets 34 to 54 and its last byte, 120, lands at 54, followed by 0.
            Assert.Equal(new byte[] { 120, 0 }, r.Skip(54).Take(2));
            Assert.Equal(new byte[] { 4, 163, 1, 1, 0 }, hid.Sent[1].Take(5));
        }

        [Fact]
        public void EachDialogSaveWritesItsColumnsOfTheProfile()
        {
            TestDb.Fresh();
            const string name = "PROFILE1";
            // The shipped profile holds the rate as RPSetting's buttons do: in Hz.
            Assert.Equal(250, Convert.ToInt32(SQLManage.SelectData(null, SQLManage.SaveType.Profile, name).Rows[0]["Reportrate"]));

            DriverEntity en = Entity();
            foreach (var save in new[] { SQLManage.SaveType.DPI, SQLManage.SaveType.RP, SQLManage.SaveType.Roller, SQLManage.SaveType.MouseClick,
                                         SQLManage.SaveType.MousePoint, SQLManage.SaveType.MouseJdu, SQLManage.SaveType.Light })
                SQLManage.SaveData(en, save, name);

            DataRow row = SQLManage.SelectData(null, SQLManage.SaveType.Profile, name).Rows[0];
            // DPI1_X to DPI4_X are stored as one space-separated string.
            Assert.Equal("2 5 9 0", row["DPIData"]);
            // Reportrate now reads 500, the entity's ReportRate, where the fresh profile held 250,
            // so the RP save is what wrote it.
            Assert.Equal(new[] { 7, 2, 500, 1 }, new[] { "DPISwicth", "DPILevel", "Reportrate", "PointLines" }.Select(c => Convert.ToInt32(row[c])));
            // What the wheel, double-click and pointer dialogs read back when they open.
            Assert.Equal(new object[] { 7L, 1L }, SQLManage.SelectData(null, SQLManage.SaveType.Roller, name).Rows[0].ItemArray);
            Assert.Equal(620, Convert.ToInt32(SQLManage.SelectData(null, SQLManage.SaveType.MouseClick, name).Rows[0][0]));
            // These tables come back as 64-bit integers, hence 14L and 1L, which are MousePoint
            // and MouseSpeedaccuracy.
            Assert.Equal(new object[] { 14L, 1L }, SQLManage.SelectData(null, SQLManage.SaveType.MousePoint, name).Rows[0].ItemArray);
            // The Light column is a byte blob: DeSerializeDataToString turns it into JSON text,
            // which is then read back into a LightSetting.
            LightSetting light = SQLManage.DeserializeJsonToObject<LightSetting>(SQLManage.DeSerializeDataToString((byte[])row["Light"]));
            Assert.Equal(new[] { 4, 2, 3, 0x15 }, new[] { light.ModeIndex, light.BreatherFrame, light.LightBreather, light.ColorIndex });
            Assert.Equal(en.Light_Setting.ColorBuff, light.ColorBuff);
        }
    }
}
