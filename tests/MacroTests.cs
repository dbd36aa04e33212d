/*
 * Encodes macro steps into the packets sent on a profile switch, cuts a long name for the rename
 * report, and takes a macro through SQLManage's save, rename, update and delete. The packet tests
 * set CurrentSendMacro to MainWin and subscribe DownPacksMacro to MouseProfiledown_event, so each
 * acknowledgement fed in makes OutBuffClass send its next packet. The database test starts from
 * TestDb.Fresh.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using G90Pro.Cmd;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The macro tab's jobs as far as they run without WPF: MacroItemToBuff (a ListBox) and
    /// ListItemConvert (MainWindow.MyHID) can't load here, so their step encoding is reached through
    /// ListItemConvertArraly, which holds the same code.
    /// </summary>
    public class MacroTests
    {
        [Fact]
        public void ProfileSwitchSendsEveryStepKindInNumberedPackets()
        {
            var hid = new RecordingHid();
            var ob = new OutBuffClass { MacroID = 5, MacroName = "M" };
            hid.MouseProfiledown_event += ob.DownPacksMacro;
            // MainWin routes acknowledgements to MouseProfiledown_event, where DownPacksMacro is
            // subscribed.
            OutBuffClass.CurrentSendMacro = OutBuffClass.MacroSend.MainWin;
            var steps = new ObservableCollection<LayerItem>
            {
                new LayerItem { EventType = 2, KeyValue = 0x41, Delay = 300 },
                new LayerItem { EventType = 3, KeyValue = 0x41, Delay = 65535 },
                new LayerItem { EventType = 4, KeyValue = 1, Delay = 10 },
                new LayerItem { EventType = 5, KeyValue = 2, Delay = 10 },
                new LayerItem { EventType = 6, PointX = 300, PointY = -5, Delay = 1000 },
            };
            // Eight wheel steps alternate between types 8 and 9, each 4 bytes with the delay 20
            // written as 1, 0, 20.
            for (int i = 0; i < 8; i++) steps.Add(new LayerItem { EventType = 8 + i % 2, Delay = 20 });
            // Key 'A' is the mouse's key 4; a point is x, y low byte first; the delay is [1, hi, lo].
            byte[] records = new byte[] { 2, 4, 1, 1, 44, 3, 4, 1, 255, 255, 4, 1, 1, 0, 10, 5, 2, 1, 0, 10, 6, 44, 1, 251, 255, 1, 3, 232 }
                .Concat(Enumerable.Range(0, 8).SelectMany(i => new byte[] { (byte)(8 + i % 2), 1, 0, 20 })).ToArray();

            // Worked records: 300 = 0x012C gives 1, 1, 44 and 65535 gives 1, 255, 255; the point x
            // 300 is 44, 1 and y -5 is 251, 255 as a 16-bit value, and 1000 gives 1, 3, 232. The
            // five steps take 28 bytes and the wheel steps 32, making 60.
            ob.ListItemConvertArraly(steps);
            ob.PackPower(hid);
            // The header's acknowledgement (167) brings packet 1, and packet 1's acknowledgement
            // (168) brings packet 2.
            hid.Receive(4, 167, 5, 1);
            hid.Receive(4, 168, 5, 1);

            // [1, name (30 bytes)] and 60 record bytes: 91 bytes, packets 1 and 2 of 2.
            Assert.Equal(3, hid.Sent.Count);
            // Byte 4 is the packet number, byte 5 the count and byte 6 the bytes in that packet:
            // 56, then 91 - 56 = 35.
            Assert.Equal(new byte[] { 4, 168, 5, 33, 1, 2, 56 }, hid.Sent[1].Take(7));
            Assert.Equal(new byte[] { 4, 168, 5, 33, 2, 2, 35 }, hid.Sent[2].Take(7));
            // Joining both packets' payloads gives back the leading 1, the encoded name and the
            // records in order.
            Assert.Equal(new byte[] { 1 }.Concat(ConvertKey.Changecode("M")).Concat(records),
                hid.Sent[1].Skip(7).Take(56).Concat(hid.Sent[2].Skip(7).Take(35)));
        }

        [Fact]
        public void ProfileSwitchMacroOfExactlyTwoPacketsAnnouncesTwo()
        {
            var hid = new RecordingHid();
            var ob = new OutBuffClass { MacroID = 1, MacroName = "B" };
            hid.MouseProfiledown_event += ob.DownPacksMacro;
            OutBuffClass.CurrentSendMacro = OutBuffClass.MacroSend.MainWin;

            // [1, name (30 bytes)], 19 wheel steps and a click: 112 bytes.
            ob.ListItemConvertArraly(new ObservableCollection<LayerItem>(Enumerable.Range(0, 19)
                .Select(i => new LayerItem { EventType = 8, Delay = 1 }).Append(new LayerItem { EventType = 4, KeyValue = 1 })));
            // 31 + 19 * 4 + 5 = 112 = 2 * 56, so both packets are full and the count stays 2.
            ob.PackPower(hid);
            hid.Receive(4, 167, 1, 1);
            // Two acknowledgements bring the two packets, and no third one is sent.
            hid.Receive(4, 168, 1, 1);

            Assert.Equal(3, hid.Sent.Count);
            Assert.All(hid.Sent.Skip(1), p => Assert.Equal(new byte[] { 2, 56 }, p.Skip(5).Take(2)));
        }

        [Fact]
        public void ANameLongerThanTheMouseHoldsIsCutTo15Characters()
        {
            var hid = new RecordingHid();
            var ob = new OutBuffClass();
            ob.MessageBox_event += m => { };

            // The 21-character name is longer than the report holds.
            ob.UpdateMacroName(new Macro { MacroID = 3, MacroName = "Macro_1_Copy_1_Copy_2" }, hid, OutBuffClass.MsgType.NoMsg);

            // From byte 3 the report holds the first 15 characters as big-endian UTF-16 (30
            // bytes), then a 0.
            Assert.Equal(Encoding.BigEndianUnicode.GetBytes("Macro_1_Copy_1_").Concat(new byte[] { 0 }), hid.Sent[0].Skip(3).Take(31));
        }

        [Fact]
        public void MacroInfoKeepsAMacroThroughSaveRenameUpdateAndDelete()
        {
            // Starts from a fresh database, so profile P holds no macro yet.
            TestDb.Fresh();
            const string profile = "P";
            var macro = new Macro { Number = 2, MacroID = 7, MacroName = "Run", DelayType = true };
            var steps = new ObservableCollection<LayerItem>
            {
                new LayerItem { EventType = 6, PointX = -5, PointY = 300, Delay = 65535, MyContent = "Position" },
                new LayerItem { EventType = 2, KeyValue = 0x41, Delay = 10, MyContent = "A" },
            };

            // Apply's reply updates the row and, when none matches yet, inserts it.
            Assert.Equal(0, SQLManage.SaveMacroData(macro, steps, SQLManage.SaveMacroType.UpMacroItemData, profile));
            // UpMacroItemData changed no row, so MacroItemData inserts one; the step with x -5, y
            // 300 and delay 65535 must read back unchanged.
            Assert.Equal(1, SQLManage.SaveMacroData(macro, steps, SQLManage.SaveMacroType.MacroItemData, profile));
            Macro read = Assert.Single(SQLManage.SelectAllMacro(profile));
            Assert.Equal((2, 7, "Run", true), (read.Number, read.MacroID, read.MacroName, read.DelayType));
            Assert.Equal(steps.Select(s => (s.EventType, s.KeyValue, s.PointX, s.PointY, s.Delay, s.MyContent)),
                read.MacroItemData.MacroLayers.Select(s => (s.EventType, s.KeyValue, s.PointX, s.PointY, s.Delay, s.MyContent)));

            // A rename, then an Apply that finds the row under the new name.
            macro.MacroName = "Walk";
            // UpMacroNameData takes no steps (null) and renames the stored row; the following item
            // update finds it under Walk and replaces the steps with the one left, delay 10.
            Assert.Equal(1, SQLManage.SaveMacroData(macro, null, SQLManage.SaveMacroType.UpMacroNameData, profile));
            steps.RemoveAt(0);
            Assert.Equal(1, SQLManage.SaveMacroData(macro, steps, SQLManage.SaveMacroType.UpMacroItemData, profile));
            read = Assert.Single(SQLManage.SelectAllMacro(profile));
            Assert.Equal("Walk", read.MacroName);
            Assert.Equal(10, Assert.Single(read.MacroItemData.MacroLayers).Delay);

            // DelMacro also takes no steps and leaves no macro under P.
            Assert.Equal(1, SQLManage.SaveMacroData(macro, null, SQLManage.SaveMacroType.DelMacro, profile));
            Assert.Empty(SQLManage.SelectAllMacro(profile));
        }
    }
}
