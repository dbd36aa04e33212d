/*
 * Drives HIDCommonClass and OutBuffClass without a device. RecordingHid keeps each outgoing report
 * in Sent, and Receive feeds in 64-byte replies that go through HandleReport and raise the events
 * the tests subscribe to. The macro tests chain the two objects by subscribing
 * OutBuffClass.DownMacro to the HID's acknowledgement event, so each acknowledgement fed in makes
 * OutBuffClass write its next report. The static CurrentSendMacro picks which event a reply
 * reaches, so every macro test sets it first. Other tests check the byte layouts of settings,
 * rename and firmware reports, and the flags that device-state changes set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Common;
using G90Pro.Cmd;
using Xunit;

namespace Tests
{
    /// <summary>
    /// HIDCommonClass with its writes recorded instead of sent, fed reports as the mouse sends them.
    /// </summary>
    class RecordingHid : HIDCommonClass
    {
        /// <summary>
        /// Each report is cloned before it is stored, so a caller that reuses its buffer for the
        /// next report can't change what was recorded.
        /// </summary>
        public List<byte[]> Sent = new List<byte[]>();
        /// <summary>
        /// When true, writes are still recorded but report failure, so tests can see that senders
        /// stop or stay silent after a failed write.
        /// </summary>
        public bool Fails;

        protected override bool WriteReport(byte[] report)
        {
            Sent.Add((byte[])report.Clone());
            return !Fails;
        }

        /// <summary>
        /// Pads the given leading bytes with zeros to a full 64-byte report, so a test writes only
        /// the bytes it checks, as in Receive(4, 161, 1, 232) for a rate reply.
        /// </summary>
        public void Receive(params byte[] start)
        {
            byte[] report = new byte[64];
            start.CopyTo(report, 0);
            HandleReport(report);
        }

        /// <summary>
        /// Found and Firmware expose the protected state and firmware calls to the tests.
        /// </summary>
        public void Found(DeviceState state, int version) => SetDeviceState(state, version);

        public bool Firmware(string fName, Action<int> progress) => SendFirmware(fName, progress);
    }

    public class HidTests
    {
        /// <summary>
        /// Builds count identical steps of event type 8 with delay 300, each encoding as the 4
        /// bytes 8, 1, 1, 44, since 300 = 0x012C.
        /// </summary>
        static ObservableCollection<LayerItem> Wheels(int count) =>
            new ObservableCollection<LayerItem>(Enumerable.Range(0, count).Select(i => new LayerItem { EventType = 8, Delay = 300 }));

        [Fact]
        public void MacroSaveSendsHeaderThenAPacketForEachAcknowledgement()
        {
            var hid = new RecordingHid();
            var ob = new OutBuffClass { MacroID = 7, MacroName = "A", CurrentMsgType = OutBuffClass.MsgType.Success };
            var messages = new List<OutBuffClass.MsgType>();
            ob.MessageBox_event += messages.Add;
            hid.Mousedown_event += ob.DownMacro;
            // CurrentSendMacro is static and shared by all tests; under MacroMain,
            // acknowledgements reach Mousedown_event, where DownMacro is subscribed.
            OutBuffClass.CurrentSendMacro = OutBuffClass.MacroSend.MacroMain;

            ob.ListItemConvertArraly(Wheels(1));
            ob.PackPower(hid);
            // [1, name (30 bytes), 8, 1, 1, 44] is 35 bytes; the header announces 35 + 5.
            Assert.Equal(new byte[] { 4, 167, 7, 0, 40 }, hid.Sent[0].Take(5));

            // Acknowledging the header (167, macro 7, status 1) makes DownMacro send the only data
            // packet: packet 1 of 1 carrying 35 bytes, then the 1 and the name "A" as big-endian
            // UTF-16 (0, 0x41).
            hid.Receive(4, 167, 7, 1);
            Assert.Equal(new byte[] { 4, 168, 7, 0, 1, 1, 35, 1, 0, 0x41 }, hid.Sent[1].Take(10));
            // Skipping the 7 header bytes and the 31 bytes of the 1 and the name lands on the
            // wheel record.
            Assert.Equal(new byte[] { 8, 1, 1, 44 }, hid.Sent[1].Skip(7 + 31).Take(4));

            // With no packets left, acknowledging the data packet sends nothing and raises the one
            // Success message.
            hid.Receive(4, 168, 7, 1);
            Assert.Equal(2, hid.Sent.Count);
            Assert.Equal(OutBuffClass.MsgType.Success, Assert.Single(messages));
        }

        [Fact]
        public void MacroOfExactlyTwoPacketsAnnouncesTwo()
        {
            var hid = new RecordingHid();
            var ob = new OutBuffClass { MacroID = 1, MacroName = "B" };
            ob.MessageBox_event += m => { };
            hid.Mousedown_event += ob.DownMacro;
            OutBuffClass.CurrentSendMacro = OutBuffClass.MacroSend.MacroMain;

            // 19 wheel steps at 4 bytes and a click at 5 give 81 record bytes; with the 31 bytes
            // of the 1 and the name that makes 112, exactly two full 56-byte packets.
            ob.ListItemConvertArraly(new ObservableCollection<LayerItem>(Wheels(19).Append(new LayerItem { EventType = 4, KeyValue = 1 })));
            ob.PackPower(hid);
            // Three acknowledgements come in, one for the header and one for each packet; the last
            // sends nothing, so Sent holds the header and two packets.
            for (int i = 0; i < 3; i++) hid.Receive(4, 168, 1, 1);

            Assert.Equal(3, hid.Sent.Count);
            // Byte 5 is the packet count and byte 6 the number of bytes in that packet; both
            // packets say 2 and 56.
            Assert.All(hid.Sent.Skip(1), p => Assert.Equal(new byte[] { 2, 56 }, p.Skip(5).Take(2)));
        }

        [Fact]
        public void AcknowledgementGoesToTheSenderOfTheMacroAndARefusalIsAnError()
        {
            var hid = new RecordingHid();
            var profile = new List<int>();
            var ob = new OutBuffClass();
            var messages = new List<OutBuffClass.MsgType>();
            ob.MessageBox_event += messages.Add;
            hid.Mousedown_event += ob.DownMacro;
            hid.MouseProfiledown_event += (id, ok, h) => profile.Add(id * 10 + ok);

            // Under MainWin an acknowledgement reaches MouseProfiledown_event instead of
            // DownMacro; id 3 with status 1 is recorded as 31.
            OutBuffClass.CurrentSendMacro = OutBuffClass.MacroSend.MainWin;
            hid.Receive(4, 168, 3, 1);
            OutBuffClass.CurrentSendMacro = OutBuffClass.MacroSend.MacroMain;
            // Under MacroMain a header refusal (status 0) makes DownMacro raise Error and send no
            // packet.
            hid.Receive(4, 167, 5, 0);

            Assert.Equal(new[] { 31 }, profile);
            Assert.Equal(OutBuffClass.MsgType.Error, Assert.Single(messages));
            Assert.Empty(hid.Sent);
        }

        [Fact]
        public void MacroReadGivesOnlyTheRecordsOfAllPackets()
        {
            var hid = new RecordingHid();
            ArrayList got = null;
            hid.MouseDataList_event += list => got = list;
            // The read request is 4, 169, 1, then the macro number 9.
            new OutBuffClass().GetMacroDataList(9, hid);
            Assert.Equal(new byte[] { 4, 169, 1, 9 }, hid.Sent[0].Take(4));

            // Six 5-byte key records; stored puts them after the leading 1 and the encoded name,
            // the layout the macro arrives in.
            byte[] records = Enumerable.Range(0, 6).SelectMany(i => new byte[] { 2, (byte)(4 + i), 1, 0, 50 }).ToArray();
            byte[] stored = new byte[] { 1 }.Concat(ConvertKey.Changecode("ab")).Concat(records).ToArray();
            // Packet 1 of 2 carries the first 56 stored bytes; the list event waits for the last
            // packet.
            hid.Receive(new byte[] { 4, 169, 1, 9, 1, 2, 56 }.Concat(stored.Take(56)).ToArray());
            Assert.Null(got);
            // Packet 2 carries the rest, with its length in byte 6; only now is the list raised,
            // holding the record bytes without the leading 1 and the name.
            hid.Receive(new byte[] { 4, 169, 1, 9, 2, 2, (byte)(stored.Length - 56) }.Concat(stored.Skip(56)).ToArray());

            Assert.Equal(records, got.Cast<byte>());
        }

        [Fact]
        public void DeleteReplyRaisesMacroDelOnlyForADeletedMacro()
        {
            var hid = new RecordingHid();
            var deleted = new List<byte>();
            hid.MacroDel_event += deleted.Add;

            // Only the third reply raises MacroDel_event: the first comes while CurrentDelType is
            // UpdateMacro and the second carries id 0.
            hid.CurrentDelType = HIDCommonClass.MacroDelType.UpdateMacro;
            hid.Receive(4, 170, 6);
            hid.CurrentDelType = HIDCommonClass.MacroDelType.DelMacro;
            hid.Receive(4, 170, 0);
            hid.Receive(4, 170, 6);

            Assert.Equal(new byte[] { 6 }, deleted);
        }

        [Fact]
        public void MouseButtonsReportRateDpiAndLight()
        {
            var hid = new RecordingHid();
            var rates = new List<int>();
            byte[] dpi = null;
            LightSetting light = null;
            hid.RPStateSyn_Event += rates.Add;
            hid.DPIStateSyn_Event += b => dpi = b;
            hid.MouseLightSwitch_event += l => light = l;

            // Rate replies carry the low byte of the rate, 1000 = 0x3E8 giving 232 and 500 = 0x1F4
            // giving 244, while 125 fits whole; each maps back to the full rate.
            hid.Receive(4, 161, 1, 232);
            hid.Receive(4, 161, 1, 244);
            hid.Receive(4, 161, 1, 125);
            // The array passed on for a DPI-level reply holds the level 3 at index 3, its place in
            // the report.
            hid.Receive(4, 162, 1, 3);
            // Light reply: mode 2 at byte 4, breathing frame 5 at byte 5, colour index 1 at byte
            // 8, and the colour buffer starting at byte 9 with 0xFF.
            hid.Receive(4, 164, 1, 2, 5, 6, 7, 1, 0xFF);

            Assert.Equal(new[] { 1000, 500, 125 }, rates);
            Assert.Equal(3, dpi[3]);
            Assert.Equal(new[] { 2, 5, 1 }, new[] { light.ModeIndex, light.BreatherFrame, light.ColorIndex });
            Assert.Equal(0xFF, light.ColorBuff[0]);
        }

        [Fact]
        public void DeviceStateSetsTheFlagsAndOffersAnUpdateBelowTheShippedVersion()
        {
            var hid = new RecordingHid();
            var init = new List<string>();
            hid.Init_event += (state, boot) => init.Add(state + " " + boot);

            // The first FindEnd stores 0x10 as FWver and leaves MyCurrentVer at 0; a later FindEnd
            // with 0x11 sets MyCurrentVer. Among these calls, Init_event's second argument is true
            // only for UpFW.
            hid.Found(DeviceState.FindEnd, 0x10);
            Assert.True(hid.myDeviceDetectedMouse && !hid.endthreadMouse && !hid.isMouseUpdate);
            Assert.Equal(new[] { 0x10, 0 }, new[] { hid.FWver, hid.MyCurrentVer });
            hid.Found(DeviceState.FindEnd, 0x11);
            Assert.Equal(0x11, hid.MyCurrentVer);
            // UpFW sets isMouseUpdate and endthreadMouse and clears myDeviceDetectedMouse; NoFind
            // then clears isMouseUpdate as well.
            hid.Found(DeviceState.UpFW, 0);
            Assert.True(hid.isMouseUpdate && hid.endthreadMouse && !hid.myDeviceDetectedMouse);
            hid.Found(DeviceState.NoFind, 0);
            Assert.True(!hid.isMouseUpdate && hid.endthreadMouse && !hid.myDeviceDetectedMouse);

            Assert.Equal(new[] { "FindEnd False", "FindEnd False", "UpFW True", "NoFind False" }, init);
        }

        [Fact]
        public void DeviceChangeBeforeTheSearchIsSetUpSearchesNothing()
        {
            var hid = new RecordingHid();
            var init = new List<DeviceState>();
            hid.Init_event += (state, boot) => init.Add(state);

            // 537 is WM_DEVICECHANGE and 0x8000 is DBT_DEVICEARRIVAL; the sleep gives any
            // background search time to raise Init_event, and with no search set up on this object
            // none is raised.
            hid.OnDeviceChange(System.Windows.Forms.Message.Create(IntPtr.Zero, 537, (IntPtr)0x8000, IntPtr.Zero));
            System.Threading.Thread.Sleep(2000);

            Assert.Empty(init);
        }

        [Fact]
        public void SettingsGoOutAsTwoPacketsAndTheRateAsItsLowByte()
        {
            var hid = new RecordingHid();
            // DPI level 2, DPI1_X 9, rate 1000 and nine keys with Byte1 from 1 to 9 put checkable
            // values at known offsets.
            var en = new DriverEntity { CurrentDPILv = 2, DPI1_X = 9, ReportRate = 1000, AngleSnap = 1 };
            en.Light_Setting = new LightSetting { ModeIndex = 3, ColorBuff = Enumerable.Range(1, 21).Select(i => (byte)i).ToArray() };
            for (byte i = 1; i <= 9; i++) en.Key_List.Add(new KeySetting { Byte1 = i });

            OutBuffClass.Apply(en, hid);
            OutBuffClass.RPSetting(en, hid);

            Assert.Equal(3, hid.Sent.Count);
            byte[] first = hid.Sent[0], keys = hid.Sent[1];
            // Packet 1 of 2: after 165 come the DPI level 2 and DPI1_X as high then low byte (0,
            // 9).
            Assert.Equal(new byte[] { 4, 160, 1, 2, 1, 2, 165, 2, 0, 9 }, first.Take(10));
            // The rate goes out as its low byte 232 at offset 25, and mode 3 follows the second
            // 165.
            Assert.Equal(new byte[] { 232, 0, 1, 165, 3 }, first.Skip(25).Take(5));
            // The 21 colour bytes fill offsets 34 to 54, the first being 1 and the last 21.
            Assert.Equal(new byte[] { 1, 21 }, new[] { first[34], first[54] });
            // Packet 2 of 2 holds the keys from offset 7 in 5-byte records, key ID then Byte1 to
            // Byte4; KeyID is unset, so the record reads 0, then Byte1 1.
            Assert.Equal(new byte[] { 4, 160, 1, 2, 2, 2, 165, 0, 1 }, keys.Take(9));
            // The ninth key's Byte1 sits at 7 + 8 * 5 + 1 = 48.
            Assert.Equal(9, keys[7 + 8 * 5 + 1]);
            // RPSetting sends the rate alone as report 161 with the same low byte.
            Assert.Equal(new byte[] { 4, 161, 1, 232 }, hid.Sent[2].Take(4));
        }

        [Fact]
        public void RenameTellsOnlyWhenTheWriteWentOut()
        {
            var hid = new RecordingHid { Fails = true };
            var ob = new OutBuffClass();
            var messages = new List<OutBuffClass.MsgType>();
            ob.MessageBox_event += messages.Add;
            var macro = new Macro { MacroID = 4, MacroName = "Hi" };

            // The failed write is still recorded in Sent but raises no message.
            ob.UpdateMacroName(macro, hid, OutBuffClass.MsgType.NoMsg);
            Assert.Empty(messages);
            hid.Fails = false;
            ob.UpdateMacroName(macro, hid, OutBuffClass.MsgType.NoMsg);

            Assert.Equal(OutBuffClass.MsgType.NoMsg, Assert.Single(messages));
            // The rename report is 171 and the macro id 4, then the name from byte 3 as big-endian
            // UTF-16.
            Assert.Equal(new byte[] { 4, 171, 4, 0, (byte)'H', 0, (byte)'i', 0 }, hid.Sent[1].Take(8));
        }

        [Fact]
        public void FirmwareFileGoesOutAsStartDataAndEndReports()
        {
            var hid = new RecordingHid();
            string file = Path.GetTempFileName();
            // 60 bytes make one full 56-byte data packet and one 4-byte packet.
            byte[] data = Enumerable.Range(0, 60).Select(i => (byte)(i + 10)).ToArray();
            File.WriteAllBytes(file, data);
            var progress = new List<int>();

            Assert.True(hid.Firmware(file, progress.Add));

            Assert.Equal(4, hid.Sent.Count);
            Assert.All(hid.Sent, r => Assert.Equal(65, r.Length));
            // Reports are 65 bytes with report ID 0 first; the start report gives the packet count
            // 2 and the file size 60 as four bytes, high byte first.
            Assert.Equal(new byte[] { 0, 0x0A, 0x01, 0, 2, 0, 0, 0, 60 }, hid.Sent[0].Take(9));
            Assert.Equal(new byte[] { 0, 0x0A, 0x02, 0, 1, 56 }.Concat(data.Take(56)), hid.Sent[1].Take(62));
            // The short last packet is zero-padded after its 4 data bytes.
            Assert.Equal(new byte[] { 0, 0x0A, 0x02, 0, 2, 4 }.Concat(data.Skip(56)).Concat(new byte[4]), hid.Sent[2].Take(14));
            // The end report carries the byte sum, high byte then low: 10 to 69 add up to 2370 =
            // 0x0942, sent as 9, 0x42.
            int sum = data.Sum(b => b);
            Assert.Equal(new byte[] { 0, 0x0A, 0x03, (byte)(sum >> 8), (byte)sum }, hid.Sent[3].Take(5));
            // Progress is reported as a percentage after each data packet, 50 then 100.
            Assert.Equal(new[] { 50, 100 }, progress);
            File.Delete(file);
        }

        [Fact]
        public void FirmwareTransferStopsAtAFailedWriteOrAMissingFile()
        {
            var hid = new RecordingHid { Fails = true };
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[100]);

            // With writes failing, the transfer stops after the start report.
            Assert.False(hid.Firmware(file, p => { }));
            Assert.Single(hid.Sent);
            // A missing file returns false before any report is written.
            Assert.False(hid.Firmware(file + ".none", p => { }));
            Assert.Single(hid.Sent);
            File.Delete(file);
        }
    }
}
