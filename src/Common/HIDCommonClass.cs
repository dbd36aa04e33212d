using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using G90Pro.Cmd;
using G90Pro.MainTab;
using G90Pro.子界面;
using HidSharp;

namespace Common
{
    /// <summary>
    /// Talks to the mouse over USB HID (HidSharp). The mouse has two vendor interfaces with the
    /// same VID/PID: one takes 64-byte reports with report id 4 (settings and macros), the other
    /// 65-byte reports without a report id, byte 0 being 0 (the update command, and the only one
    /// the boot loader keeps, which is how update mode is told apart). The firmware version is the
    /// device's USB release number (bcdDevice), 0x11 for V1.1.
    ///
    /// Reports the mouse sends on the report-4 interface (64 bytes, [n] = byte at index n); a
    /// reply mirrors the request that asks for it:
    /// | [1] | answers / sent when              | layout                                                      |
    /// | 160 | read settings [4,160,1,1]        | two packets as OutBuffClass.Apply writes them:              |
    /// |     |                                  | [4,160,1,2,1,2,165, DPI level, DPI switch, DPI1_X..DPI8_Y,  |
    /// |     |                                  |  rate, height, angle, 165, light at 29 as LightSetting(r)]  |
    /// |     |                                  | [4,160,1,2,2,2,165, 9 keys x (KeyID, Byte1..Byte4) at 7]    |
    /// | 161 | the mouse's rate button          | [4,161,1,rate], the rate as RPSetting writes it: (byte)Hz   |
    /// | 162 | the mouse's DPI button           | [4,162,1,level]                                             |
    /// | 164 | the mouse's light switch         | [4,164,1, light at 3 as LightSetting(r, true)]              |
    /// | 167 | macro header [4,167,ID,len]      | [4,167,ID,status], status 1 = accepted                      |
    /// | 168 | macro packet [4,168,ID,...]      | [4,168,ID,status]                                           |
    /// | 169 | macro names [4,169,2]            | a report a macro: [4,169,2,count,number,ID,name(30) at 6],  |
    /// |     |                                  | name as ConvertKey.Changecode writes it; count 0: none      |
    /// | 169 | one macro [4,169,1,ID]           | [4,169,1,ID,packetNo,total,count,payload(count) at 7]: the  |
    /// |     |                                  | bytes PackPower stored, [1, name(30), records...]           |
    /// | 170 | delete [4,170,ID] (0 = all)      | [4,170,ID]                                                  |
    /// Settings writes (160 to 163) and renames (171) get no reply.
    /// Under Mono (no WPF) only the settings reply (KeySetting.KeyID reads MyXml), the macro
    /// names (MacroMain, Game) and StartFirmwareUpdate can't run; the rest touches no WPF type.
    /// </summary>
    public class HIDCommonClass
    {
        public delegate void InitUI(DeviceState MyDevice, bool Bootloader);
        public delegate void Main(DriverEntity en);
        public delegate void MouseLightSwitch(LightSetting Light_Switch);
        public delegate void DPIStateSyn(byte[] OutByte);
        public delegate void RPStateSyn(int hz);
        public delegate void MouseDown(int MacroID, int OffsetSuccess, HIDCommonClass MyHID);
        public delegate void MouseDataList(ArrayList MacroData);
        public delegate void MacroDel(byte ID);

        public event InitUI Init_event;
        public event Main Main_event;
        public event MouseLightSwitch MouseLightSwitch_event;
        public event DPIStateSyn DPIStateSyn_Event;
        public event RPStateSyn RPStateSyn_Event;
        public event MouseDown Mousedown_event;
        public event MouseDown MouseProfiledown_event;
        public event MouseDataList MouseDataList_event;
        public event MacroDel MacroDel_event;

        public enum MacroDelType
        {
            DelMacro,
            UpdateMacro
        }

        /// <summary>
        /// Set before a delete is sent: only DelMacro replies raise MacroDel_event.
        /// </summary>
        public MacroDelType CurrentDelType;

        public short MouseVID;
        public short MousePID;

        public bool myDeviceDetectedMouse = false;
        /// <summary>
        /// True while no mouse in normal mode is found.
        /// </summary>
        public bool endthreadMouse = true;
        public bool isMouseUpdate = false;

        /// <summary>
        /// The mouse's firmware version; MyCurrentVer is the same when it is at least the version
        /// of the firmware file the program ships (UpdateFW sends V1.1), else 0, which makes
        /// MainWindow offer the update.
        /// </summary>
        public int FWver;
        public int MyCurrentVer;
        const int ShippedFWver = 0x11;

        /// <summary>
        /// Default function of key slots 1 to 9, the IDs KeySetting.DefaultKey gives them.
        /// </summary>
        static readonly byte[] DefaultIDs = { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5, 0xB6, 0xBC, 0xBB };

        SynchronizationContext uiContext;
        readonly object searchLock = new object();
        string foundPaths;
        HidStream cfgStream;
        HidStream rawStream;
        byte[] settingsPacket1;
        readonly List<Macro> pendingNames = new List<Macro>();
        readonly ArrayList macroData = new ArrayList();
        bool firmwareSending;

        /// <summary>
        /// Writes one report: 65-byte ones (byte 0 = 0) to the interface without report ids,
        /// the others (report id 4) to the settings interface. False when it did not go out.
        /// </summary>
        public bool SendToDevice64(byte[] OutBuff)
        {
            return WriteReport(OutBuff);
        }

        /// <summary>
        /// Every write goes through here; a test overrides it to see the reports.
        /// </summary>
        protected virtual bool WriteReport(byte[] report)
        {
            HidStream stream = report.Length == 65 ? rawStream : cfgStream;
            if (stream == null) return false;
            try
            {
                lock (stream)
                    stream.Write(report);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Called once from the window's Loaded, on the UI thread: Init_event and the macro-name
        /// lists are handled on this thread from then on. Asks Windows to tell the window of HID
        /// plug and unplug, then searches for the mouse.
        /// </summary>
        public void ExitfindMyDeviceMouse(IntPtr hwnd)
        {
            uiContext = SynchronizationContext.Current;
            DEV_BROADCAST_DEVICEINTERFACE filter = new DEV_BROADCAST_DEVICEINTERFACE();
            filter.dbcc_size = Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE));
            filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            filter.dbcc_classguid = HidInterfaceGuid;
            RegisterDeviceNotification(hwnd, ref filter, 0);
            ThreadPool.QueueUserWorkItem(_ => Search());
        }

        /// <summary>
        /// WM_DEVICECHANGE: on arrival, removal or a changed device tree the search runs again,
        /// after a short wait so HidSharp's own list has caught up; none before ExitfindMyDeviceMouse.
        /// </summary>
        public void OnDeviceChange(System.Windows.Forms.Message m)
        {
            if (uiContext == null) return;
            int change = m.WParam.ToInt32();
            if (change == DBT_DEVICEARRIVAL || change == DBT_DEVICEREMOVECOMPLETE || change == DBT_DEVNODES_CHANGED)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    Thread.Sleep(300);
                    Search();
                });
            }
        }

        /// <summary>
        /// Opens the mouse's interfaces and starts the reader; only a change of what is found, or
        /// an open that failed, raises Init_event again.
        /// </summary>
        void Search()
        {
            lock (searchLock)
            {
                HidDevice cfg = null, raw = null;
                foreach (HidDevice d in DeviceList.Local.GetHidDevices((ushort)MouseVID, (ushort)MousePID))
                {
                    int length = OutputLength(d);
                    if (length == 64 && cfg == null) cfg = d;
                    if (length == 65 && raw == null) raw = d;
                }
                string paths = (cfg == null ? "" : cfg.DevicePath) + "|" + (raw == null ? "" : raw.DevicePath);
                if (paths == foundPaths) return;

                CloseStreams();
                HidStream stream;
                if (cfg != null && cfg.TryOpen(out stream)) cfgStream = stream;
                if (raw != null && raw.TryOpen(out stream)) rawStream = stream;
                foundPaths = (cfg != null && cfgStream == null) || (raw != null && rawStream == null) ? null : paths;
                if (cfgStream != null)
                {
                    HidStream reading = cfgStream;
                    reading.ReadTimeout = Timeout.Infinite;
                    Thread reader = new Thread(() => ReadLoop(reading));
                    reader.IsBackground = true;
                    reader.Start();
                }

                DeviceState state = cfg != null ? DeviceState.FindEnd : raw != null ? DeviceState.UpFW : DeviceState.NoFind;
                SetDeviceState(state, state == DeviceState.NoFind ? 0 : (cfg ?? raw).ReleaseNumberBcd);
                if (state == DeviceState.UpFW && uiContext != null)
                    uiContext.Post(_ => StartFirmwareUpdate(), null);
            }
        }

        static int OutputLength(HidDevice d)
        {
            try
            {
                return d.GetMaxOutputReportLength();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        void CloseStreams()
        {
            if (cfgStream != null) cfgStream.Close();
            if (rawStream != null) rawStream.Close();
            cfgStream = null;
            rawStream = null;
        }

        /// <summary>
        /// Ends when the stream is closed or the mouse is unplugged.
        /// </summary>
        void ReadLoop(HidStream stream)
        {
            byte[] buffer = new byte[stream.Device.GetMaxInputReportLength()];
            while (true)
            {
                int count;
                try
                {
                    count = stream.Read(buffer, 0, buffer.Length);
                }
                catch (Exception)
                {
                    return;
                }
                if (count > 0)
                {
                    byte[] report = new byte[count];
                    Array.Copy(buffer, report, count);
                    HandleReport(report);
                }
            }
        }

        /// <summary>
        /// Sets the flags the windows read for what was found and raises Init_event.
        /// </summary>
        protected void SetDeviceState(DeviceState state, int version)
        {
            myDeviceDetectedMouse = state == DeviceState.FindEnd;
            endthreadMouse = state != DeviceState.FindEnd;
            isMouseUpdate = state == DeviceState.UpFW;
            FWver = version;
            MyCurrentVer = state == DeviceState.FindEnd && version >= ShippedFWver ? version : 0;
            bool bootloader = isMouseUpdate;
            if (Init_event == null) return;
            if (uiContext == null)
                Init_event(state, bootloader);
            else
                uiContext.Post(_ => Init_event(state, bootloader), null);
        }

        /// <summary>
        /// Turns one report from the mouse into the event or field it stands for (layouts at the
        /// top of the class).
        /// </summary>
        protected void HandleReport(byte[] r)
        {
            if (r.Length < 4 || r[0] != 4) return;
            switch (r[1])
            {
                case 160:
                    Settings(r);
                    break;
                case 161:
                    if (RPStateSyn_Event != null) RPStateSyn_Event(RateHz(r[3]));
                    break;
                case 162:
                    if (DPIStateSyn_Event != null) DPIStateSyn_Event(r);
                    break;
                case 164:
                    if (MouseLightSwitch_event != null) MouseLightSwitch_event(new LightSetting(r, true));
                    break;
                case 167:
                case 168:
                    MouseDown down = OutBuffClass.CurrentSendMacro == OutBuffClass.MacroSend.MacroMain ? Mousedown_event : MouseProfiledown_event;
                    if (down != null) down(r[2], r[3], this);
                    break;
                case 169:
                    if (r[2] == 2) MacroName(r); else MacroDataPacket(r);
                    break;
                case 170:
                    // ID 0 is the clear-all of a profile switch, not the delete of one macro.
                    if (CurrentDelType == MacroDelType.DelMacro && r[2] != 0 && MacroDel_event != null)
                        MacroDel_event(r[2]);
                    break;
            }
        }

        /// <summary>
        /// RPSetting and Apply send the rate as (byte)Hz: 125, 250, 244 (500) and 232 (1000).
        /// </summary>
        static int RateHz(byte rate)
        {
            foreach (int hz in new[] { 125, 250, 500, 1000 })
                if ((byte)hz == rate) return hz;
            return rate;
        }

        void Settings(byte[] r)
        {
            if (r[4] == 1)
            {
                settingsPacket1 = r;
            }
            else if (settingsPacket1 != null)
            {
                DriverEntity en = BuildEntity(settingsPacket1, r);
                settingsPacket1 = null;
                if (Main_event != null) Main_event(en);
            }
        }

        /// <summary>
        /// KeySetting.KeyID's setter reads MyXml (WPF), so this runs only in the program. The
        /// bytes of a key are set before KeyID, as KeySetting asks.
        /// </summary>
        static DriverEntity BuildEntity(byte[] p1, byte[] p2)
        {
            DriverEntity en = new DriverEntity();
            en.CurrentDPILv = p1[7];
            en.DPISwitch = p1[8];
            en.DPI1_X = p1[9];
            en.DPI1_Y = p1[10];
            en.DPI2_X = p1[11];
            en.DPI2_Y = p1[12];
            en.DPI3_X = p1[13];
            en.DPI3_Y = p1[14];
            en.DPI4_X = p1[15];
            en.DPI4_Y = p1[16];
            en.DPI5_X = p1[17];
            en.DPI5_Y = p1[18];
            en.DPI6_X = p1[19];
            en.DPI6_Y = p1[20];
            en.DPI7_X = p1[21];
            en.DPI7_Y = p1[22];
            en.DPI8_X = p1[23];
            en.DPI8_Y = p1[24];
            en.ReportRate = RateHz(p1[25]);
            en.Height = p1[26];
            en.AngleSnap = p1[27];
            en.Light_Setting = new LightSetting(p1);
            for (int i = 0; i < DefaultIDs.Length; i++)
            {
                int at = 7 + i * 5;
                en.Key_List.Add(new KeySetting
                {
                    KeyIndex = (byte)(i + 1),
                    DefaultID = DefaultIDs[i],
                    Byte1 = p2[at + 1],
                    Byte2 = p2[at + 2],
                    Byte3 = p2[at + 3],
                    Byte4 = p2[at + 4],
                    KeyID = p2[at]
                });
            }
            return en;
        }

        /// <summary>
        /// Collects the names; after the last one the lists are refilled on the UI thread and
        /// the settings are read, so that Main_event finds the names it shows.
        /// </summary>
        void MacroName(byte[] r)
        {
            if (r[4] <= 1) pendingNames.Clear();
            if (r[3] > 0)
                pendingNames.Add(new Macro { Number = r[4], MacroID = r[5], MacroName = DecodeName(r, 6) });
            if (r[4] < r[3]) return;
            List<Macro> names = new List<Macro>(pendingNames);
            pendingNames.Clear();
            if (uiContext == null) StoreMacroNames(names); else uiContext.Send(_ => StoreMacroNames(names), null);
            new OutBuffClass().GetSynchronizationBuff(this);
        }

        /// <summary>
        /// Every macro on the mouse is listed; those that are game macros of the profile are also
        /// kept in TempGameMacro.
        /// </summary>
        static void StoreMacroNames(List<Macro> names)
        {
            MacroMain.MarcoNames.Clear();
            MacroMain.TempGameMacro.Clear();
            foreach (Macro m in names)
            {
                MacroMain.MarcoNames.Add(m);
                if (Game.GameMacroList.Any(g => g.MacroID == m.MacroID))
                    MacroMain.TempGameMacro.Add(m.MacroID);
            }
        }

        /// <summary>
        /// The reverse of ConvertKey.Changecode: UTF-16, high byte first, up to 15 characters.
        /// </summary>
        static string DecodeName(byte[] r, int at)
        {
            StringBuilder name = new StringBuilder();
            for (int i = at; i + 1 < at + 30 && i + 1 < r.Length; i += 2)
            {
                char c = (char)((r[i] << 8) | r[i + 1]);
                if (c == 0) break;
                name.Append(c);
            }
            return name.ToString();
        }

        /// <summary>
        /// Joins the packets of one macro and passes on its records without the [1, name] prefix
        /// that PackPower put in front.
        /// </summary>
        void MacroDataPacket(byte[] r)
        {
            if (r[4] <= 1) macroData.Clear();
            for (int i = 0; i < r[6] && 7 + i < r.Length; i++)
                macroData.Add(r[7 + i]);
            if (r[4] < r[5]) return;
            int prefix = Math.Min(31, macroData.Count);
            ArrayList records = new ArrayList(macroData.GetRange(prefix, macroData.Count - prefix));
            macroData.Clear();
            if (MouseDataList_event != null) MouseDataList_event(records);
        }

        /// <summary>
        /// Firmware transfer to the boot loader, 65-byte reports without report id (byte 0 = 0):
        /// | start | [0,0x0A,0x01, packets hi, packets lo, file length (4 bytes, high first)]       |
        /// | data  | [0,0x0A,0x02, packet no hi, lo (from 1), count, count file bytes (at most 56) at 6] |
        /// | end   | [0,0x0A,0x03, sum of the file's bytes hi, lo (16 bits)]                        |
        /// After the end report the mouse restarts with the new firmware. progress gets 0..100
        /// after each data packet. False when the file can't be read or a write fails; nothing
        /// more is sent then.
        /// </summary>
        protected bool SendFirmware(string fName, Action<int> progress)
        {
            byte[] file;
            try
            {
                file = File.ReadAllBytes(fName);
            }
            catch (Exception)
            {
                return false;
            }
            int packets = (file.Length + 55) / 56;
            byte[] start = new byte[65];
            start[1] = 0x0A;
            start[2] = 0x01;
            start[3] = (byte)(packets >> 8);
            start[4] = (byte)packets;
            start[5] = (byte)(file.Length >> 24);
            start[6] = (byte)(file.Length >> 16);
            start[7] = (byte)(file.Length >> 8);
            start[8] = (byte)file.Length;
            if (!SendToDevice64(start)) return false;
            int sum = 0;
            for (int p = 0; p < packets; p++)
            {
                byte[] data = new byte[65];
                int count = Math.Min(56, file.Length - p * 56);
                data[1] = 0x0A;
                data[2] = 0x02;
                data[3] = (byte)((p + 1) >> 8);
                data[4] = (byte)(p + 1);
                data[5] = (byte)count;
                Array.Copy(file, p * 56, data, 6, count);
                for (int i = 0; i < count; i++) sum += data[6 + i];
                if (!SendToDevice64(data)) return false;
                progress((p + 1) * 100 / packets);
            }
            byte[] end = new byte[65];
            end[1] = 0x0A;
            end[2] = 0x03;
            end[3] = (byte)(sum >> 8);
            end[4] = (byte)sum;
            return SendToDevice64(end);
        }

        /// <summary>
        /// On the UI thread, when the mouse is in update mode: sends the file of the open UpdateFW
        /// window whose update was started (fName set). Success closes the window, which ends the
        /// program; a failure calls its Error() so the user can try again.
        /// </summary>
        public void StartFirmwareUpdate()
        {
            UpdateFW window = System.Windows.Application.Current.Windows.OfType<UpdateFW>().FirstOrDefault(w => w.fName != string.Empty);
            if (window == null || firmwareSending) return;
            firmwareSending = true;
            window.progressBarCount.Value = 0;
            window.progressBarCount.Visibility = System.Windows.Visibility.Visible;
            string fName = window.fName;
            Thread sender = new Thread(() =>
            {
                bool sent = SendFirmware(fName, p => window.Dispatcher.Invoke(new Action(() => window.progressBarCount.Value = p)));
                firmwareSending = false;
                window.Dispatcher.Invoke(new Action(() =>
                {
                    if (sent) window.Close(); else window.Error();
                }));
            });
            sender.IsBackground = true;
            sender.Start();
        }

        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        const int DBT_DEVNODES_CHANGED = 0x0007;
        const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        static readonly Guid HidInterfaceGuid = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public char dbcc_name;
        }

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, ref DEV_BROADCAST_DEVICEINTERFACE filter, int flags);
    }
}
