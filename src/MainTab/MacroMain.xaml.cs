/*
 * Code-behind for the macro tab: it keeps the profile's macros in MarcoNames, shows the steps of
 * the selected macro from MacroLayers, and records new steps from a global keyboard hook and from
 * mouse buttons and wheel turns on the btnMouseInput pad. Selecting a macro clears MacroLayers and
 * asks the device for its data on a background thread, and MacroDataListBind decodes the returned
 * byte list into steps on the UI thread. Add, copy, apply, rename, import and delete each send a
 * command through myOutBuff and state which reply type they expect. myOutBuff_MessageBox_event
 * handles each reply type, marking the macro as saved and writing it through SQLManage. Recording
 * goes Start or Insert, then key and mouse steps, then Stop, and CompDelay turns the time between
 * steps into each step's Delay.
 */
using G90Pro.Cmd;
using G90Pro.子界面;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;

namespace G90Pro.MainTab
{
    /// <summary>
    /// MacroMain.xaml 的交互逻辑
    /// </summary>
    public partial class MacroMain : System.Windows.Controls.UserControl
    {
        public static List<int> TempGameMacro = new List<int>();

        /// <summary>
        /// The macro whose delete was sent to the device by the delete button; Del later removes
        /// this field's macro from the list and from storage.
        /// </summary>
        public Macro DelMacro;

        /// <summary>
        /// True while a row's inline rename box is open; while it is set, SelectionChanged does not
        /// reload steps and MacroDataListBind does not bind device data.
        /// </summary>
        public bool IsEditMacroName = false;
        /// <summary>
        /// Set when Return finishes an inline rename so that the NoMsg reply uses TempMacroName
        /// instead of the selected item; the reply handler clears it again.
        /// </summary>
        public bool EnterUpdateName = false;

        /// <summary>
        /// Fixed step delay in milliseconds, parsed from comDelay when Start or Insert begins;
        /// CompDelay uses it when MacroDelay is unchecked.
        /// </summary>
        public int ComDelayTime;
        /// <summary>
        /// The last recorded step whose delay is still open; null means the next recorded step only
        /// starts the clock.
        /// </summary>
        public LayerItem TempLayerItem;
        /// <summary>
        /// Time at which TempLayerItem was recorded, the start point for the timed delay of that
        /// step.
        /// </summary>
        private DateTime LastStepTime;
        /// <summary>
        /// The macro being renamed, through the dialog or the inline box; the NoMsg reply reads it
        /// when EnterUpdateName is set.
        /// </summary>
        public Macro TempMacroName;
        /// <summary>
        /// The last copy made by the copy button, kept so that an Error reply can take it out of
        /// the list again.
        /// </summary>
        public Macro Copy;
        /// <summary>
        /// Edit button of the row under inline rename; it is hidden while the box is shown and
        /// shown again when the rename ends.
        /// </summary>
        public BrivoLor.imageButton TempImgbuttonEdit;
        /// <summary>
        /// Text box of the row under inline rename, found by name inside that row's Grid.
        /// </summary>
        public System.Windows.Controls.TextBox TempTxtEdit;

        /// <summary>
        /// Position where the next step goes in insert mode; it grows by one per step, so a run of
        /// inserted steps keeps the order they were made in.
        /// </summary>
        public int InsertMacroIndex;
        /// <summary>
        /// True while Insert is recording; every step builder checks it to choose between Insert at
        /// InsertMacroIndex and Add at the end.
        /// </summary>
        public bool Is_InsertMacro = false;

        /// <summary>
        /// Static list of the profile's macros; the name list never binds it directly but binds a
        /// copy ordered by Number, so each change here is followed by a new ItemsSource.
        /// </summary>
        public static ObservableCollection<Cmd.Macro> MarcoNames = new ObservableCollection<Cmd.Macro>();
        /// <summary>
        /// Static list of the steps of the selected macro; recording, the edit dialog, device reads
        /// and imports all write into it, and ApplyMacro sends what the step list shows.
        /// </summary>
        public static ObservableCollection<Cmd.LayerItem> MacroLayers = new ObservableCollection<Cmd.LayerItem>();
        /// <summary>
        /// Sends macro commands to the device and raises MessageBox_event with the type of each
        /// reply, which RegeditEvent links to myOutBuff_MessageBox_event.
        /// </summary>
        public Cmd.OutBuffClass myOutBuff = new OutBuffClass();

        public ObservableCollection<string> KeysList = new ObservableCollection<string>();

        /// <summary>
        /// Position of the macro in the name list when its delete was requested; Del uses it to
        /// choose which row to select after removal.
        /// </summary>
        private int Index = new int();

        /// <summary>
        /// Keyboard hook created once by InitHook and installed only while Start or Insert is
        /// recording.
        /// </summary>
        private KeyboardHookLib _keyboardHook = null;

        /// <summary>
        /// The reply handler is linked before the hook and delay list are set up, so replies to any
        /// command sent later reach myOutBuff_MessageBox_event.
        /// </summary>
        public MacroMain()
        {
            this.InitializeComponent();
            RegeditEvent();
            InitHook();
            InitDelay();
        }

        /// <summary>
        /// Applies the current language texts first and then the shared font and margins.
        /// </summary>
        public void MacroFontSetting()
        {
            FontTextSetting();
            MyFontStyle();
        }

        /// <summary>
        /// Each label and button takes its text from MyXml.liCurrentLan at a fixed index, so
        /// changing an index here changes which text the control shows.
        /// </summary>
        public void FontTextSetting()
        {
            this.btnMouseInput.Text = MyXml.liCurrentLan[110];
            this.labNo.Text = MyXml.liCurrentLan[106];
            this.labCode.Text = MyXml.liCurrentLan[107];
            this.labDelay.Text = MyXml.liCurrentLan[109];
            this.btnStart.Text = MyXml.liCurrentLan[112];
            this.btnInsert.Text = MyXml.liCurrentLan[113];
            this.btnStop.Text = MyXml.liCurrentLan[114];
            this.btnClear.Text = MyXml.liCurrentLan[115];
            this.btnDel.Text = MyXml.liCurrentLan[116];
            this.btnItemUp.Text = MyXml.liCurrentLan[117];
            this.btnitemDown.Text = MyXml.liCurrentLan[118];
            this.btnitemPoint.Text = MyXml.liCurrentLan[119];
            this.btnOut.Text = MyXml.liCurrentLan[12];
            this.btnInput.Text = MyXml.liCurrentLan[13];
            this.btnCancel.Text = MyXml.liCurrentLan[75];
            this.btnApplyMacro.Text = MyXml.liCurrentLan[120];
            this.labRecord.Text = MyXml.liCurrentLan[105];
            this.labMacroDelaySp.Text = MyXml.liCurrentLan[108];
            this.labCP.Text = MyXml.liCurrentLan[111];
        }

        public void MyFontStyle()
        {
            // The delay check box and its label take their margins from MyXml; every other control
            // here only receives the shared font family.
            MacroDelay.Margin = MyXml.MacroCheckThicness;
            labMacroDelaySp.Margin = MyXml.MacroCheckStrThicness;
            btnMouseInput.FontFamily = MyXml.myFontFamily;
            labNo.FontFamily = MyXml.myFontFamily;
            labCode.FontFamily = MyXml.myFontFamily;
            labDelay.FontFamily = MyXml.myFontFamily;
            btnStart.FontFamily = MyXml.myFontFamily;
            btnInsert.FontFamily = MyXml.myFontFamily;
            btnStop.FontFamily = MyXml.myFontFamily;
            btnClear.FontFamily = MyXml.myFontFamily;
            btnDel.FontFamily = MyXml.myFontFamily;
            btnItemUp.FontFamily = MyXml.myFontFamily;
            btnitemDown.FontFamily = MyXml.myFontFamily;
            btnitemPoint.FontFamily = MyXml.myFontFamily;
            btnOut.FontFamily = MyXml.myFontFamily;
            btnInput.FontFamily = MyXml.myFontFamily;
            btnCancel.FontFamily = MyXml.myFontFamily;
            btnApplyMacro.FontFamily = MyXml.myFontFamily;
            labRecord.FontFamily = MyXml.myFontFamily;
            labMacroDelaySp.FontFamily = MyXml.myFontFamily;
            labCP.FontFamily = MyXml.myFontFamily;
        }

        /// <summary>
        /// Fills the fixed delay list with 99 entries from 10ms to 990ms in steps of 10; for
        /// example i = 12 gives n = 120 and the entry "120ms".
        /// </summary>
        public void InitDelay()
        {
            List<string> ListDelay = new List<string>();
            for (int i = 1; i < 100; i++)
            {
                int n = i * 10;
                // Start and Insert parse the delay by cutting the last two characters off the
                // selected text, so each entry must end in exactly "ms".
                string str = n + "ms";
                ListDelay.Add(str);
            }
            comDelay.ItemsSource = ListDelay;
            // SelectedItem matches the list by string equality, so the default must be written
            // exactly as an entry.
            comDelay.SelectedItem = "10ms";
        }

        public void InitHook()
        {
            // The hook stays uninstalled until Start or Insert calls InstallHook with OnKeyPress.
            _keyboardHook = new KeyboardHookLib { };
        }

        /// <summary>
        /// Binds the name list ordered by Number and selects the first row, which raises
        /// SelectionChanged and loads that macro's steps from the device; with no macros it clears
        /// both lists.
        /// </summary>
        public void AddMacroNameListData()
        {
            if (MarcoNames.Count > 0)
            {
                // The list shows MacroName and uses MacroID as its value.
                MyMacroNameList.DisplayMemberPath = "MacroName";//控制ListBox想要显示的值
                MyMacroNameList.SelectedValuePath = "MacroID";//控制ListBox的值
                // OrderBy yields a query, not an observable collection, so the list does not
                // follow later changes to MarcoNames by itself and each change in this file sets
                // ItemsSource again.
                MyMacroNameList.ItemsSource = MarcoNames.OrderBy(p => p.Number);
                MyMacroNameList.SelectedIndex = 0;
            }
            else
            {
                MyMacroNameList.ItemsSource = null;
                MyMacroDataList.ItemsSource = null;
            }

            // The button states follow the number of rows the list now holds.
            ButtonEnabled();
        }

        /// <summary>
        /// Enables every action that needs a macro only when the name list has rows; the add and
        /// import buttons are not touched, so a first macro can still be created or imported.
        /// </summary>
        public void ButtonEnabled()
        {
            bool IsEnabled = false;
            if (MyMacroNameList.Items.Count > 0)
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
            }
            btnitemPoint.IsEnabled = IsEnabled;
            btnApplyMacro.IsEnabled = IsEnabled;
            btnCopyMacro.IsEnabled = IsEnabled;
            btnMacroDel.IsEnabled = IsEnabled;
            btnOut.IsEnabled = IsEnabled;
            btnStart.IsEnabled = IsEnabled;
            btnInsert.IsEnabled = IsEnabled;
            btnStop.IsEnabled = IsEnabled;
            btnItemUp.IsEnabled = IsEnabled;
            btnitemDown.IsEnabled = IsEnabled;
            btnDel.IsEnabled = IsEnabled;
        }

        /// <summary>
        /// Switches copy, add and delete together, writing only those whose state differs; the copy
        /// button turns them off until the Error reply, a new-macro copy or MacroDataListBind turns
        /// them on again.
        /// </summary>
        public void CopyEnabled(bool IsEnabled)
        {
            if (IsEnabled != btnCopyMacro.IsEnabled)
                btnCopyMacro.IsEnabled = IsEnabled;

            if (IsEnabled != btnMacroAdd.IsEnabled)
                btnMacroAdd.IsEnabled = IsEnabled;

            if (IsEnabled != btnMacroDel.IsEnabled)
                btnMacroDel.IsEnabled = IsEnabled;
        }

        /// <summary>
        /// Creates a macro with the lowest free name index, Number and MacroID, adds and selects
        /// it, then stops any recording so its pending delay is closed.
        /// </summary>
        private void btnMacroAdd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int MacroNameIndex = AddMacroName();
            int ID = AddMacroID();
            // IsNewMacro true makes ApplyMacro send command type 1; MacroType 0 is set the same
            // way for copies.
            Macro macro = new Macro
            {
                MacroName = MyXml.liCurrentLan[135] + "_" + MacroNameIndex,
                Number = CopyNumber(1),
                MacroID = ID,
                MacroType = 0,
                IsNewMacro = true
            };
            // AddMacro selects the new macro, so SelectedItem below is this macro when the device
            // commands are built.
            AddMacro(macro);
            ButtonEnabled();
            btnStop_PreviewMouseLeftButtonUp(null, null);
            // The device slot for this ID is cleared without resetting keys, then the macro is
            // sent with the steps the step list shows at this point.
            myOutBuff.DelMacroNoDefault((MyMacroNameList.SelectedItem as Macro).MacroID, MainWindow.MyHID);
            // NoMsg makes the reply handler copy the name onto keys bound to this ID and save the
            // name.
            ApplyMacro((MyMacroNameList.SelectedItem as Macro), OutBuffClass.MsgType.NoMsg);
        }

        /// <summary>
        /// Copies the selected macro with a free "_Copy_n" name, the lowest free Number and
        /// MacroID, the source's DelayType and a MacroItemData built from the steps now in
        /// MacroLayers.
        /// </summary>
        private void btnCopyMacro_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroNameList.SelectedItem != null)
            {
                // Copy, add and delete stay off while the copy is pending so that no second copy
                // or delete runs before the reply.
                CopyEnabled(false);
                Macro SourceMacro = MyMacroNameList.SelectedItem as Macro;
                Copy = new Macro
                {
                    MacroName = CopyMacroName(SourceMacro.MacroName),
                    Number = CopyNumber(SourceMacro.Number),
                    MacroID = AddMacroID(),
                    MacroType = 0,
                    IsNewMacro = SourceMacro.IsNewMacro,
                    DelayType = SourceMacro.DelayType,
                    MacroItemData = new MacroDatas(MacroLayers),
                };

                // A source already saved on the device is sent as the copy at once with CopyMsg;
                // the CopyMsg reply marks the copy saved, stores its steps and selects it.
                if (SourceMacro.IsNewMacro == false)
                    CopyMacro(Copy, OutBuffClass.MsgType.CopyMsg);
                else
                {
                    // A source that is still new is not sent, so the buttons are turned on again
                    // here; the copy keeps IsNewMacro true and is sent when it is applied.
                    CopyEnabled(true);
                }

                // The copy enters the name list here; CopyMacro(Macro) selects it only when it is
                // still new.
                CopyMacro(Copy);
            }
        }

        /// <summary>
        /// 复制宏命名
        /// </summary>
        /// <param name="MacroName"></param>
        /// <returns></returns>
        public string CopyMacroName(string MacroName)
        {
            bool IsFree = false;
            string MacroNameStr =string.Empty ;
            string NewMacroName = string.Empty;
            if (!MacroName.Contains("_Copy"))
            {
                NewMacroName = MacroName + "_Copy_";
            }
            else
            {
                int copyIndex = MacroName.IndexOf("_Copy");
            NewMacroName = MacroName.Substring(0, copyIndex)+ "_Copy_";
            }
            for (int i = 1; i <= 100; i++)
            {
                IsFree = true;
                MacroNameStr = NewMacroName + i;
                // The name is free only when no macro in MarcoNames has exactly that name; the
                // inner loop checks all of them.
                foreach (Macro item in MarcoNames)
                {
                    if (MacroNameStr == item.MacroName)
                    {
                        IsFree = false;
                    }
                }

                if (IsFree == true)
                {
                    break;
                }
            }

            // If every number up to 100 is taken, the name ending in 100 is returned as is.
            return MacroNameStr;
        }

        /// <summary>
        /// 复制宏编号
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public int CopyNumber(int Number)
        {
            bool IsFree = false;

            int NumberIndex = 0;

            for (int i = 1; i <= 100; i++)
            {
                IsFree = true;
                NumberIndex = i;
                foreach (Macro item in MarcoNames)
                {
                    if (NumberIndex == item.Number)
                    {
                        IsFree = false;
                    }
                }
                if (IsFree == true)
                {
                    break;
                }
            }

            return NumberIndex;
        }

        /// <summary>
        /// Adds a macro, shows its DelayType in the check box, rebinds the ordered list, selects
        /// the macro and scrolls to it.
        /// </summary>
        public void AddMacro(Macro m)
        {
            MarcoNames.Add(m);
           
            // Setting IsChecked raises Checked or Unchecked, and CheckDelay writes the value into
            // whichever macro is selected at that moment.
            MacroDelay.IsChecked = m.DelayType;
            MyMacroNameList.DisplayMemberPath = "MacroName";//控制ListBox想要显示的值
            MyMacroNameList.SelectedValuePath = "MacroID";
            MyMacroNameList.ItemsSource = MarcoNames.OrderBy(p => p.Number);
            // Selecting the macro raises SelectionChanged, which clears MacroLayers and asks the
            // device for the new macro's steps.
            MyMacroNameList.SelectedItem = m;
            if (MyMacroNameList.SelectedItem != null || MyMacroNameList.Items.Count > 0)
            {
                btnCopyMacro.IsEnabled = true;
                btnMacroDel.IsEnabled = true;
            }
            MyMacroNameList.ScrollIntoView(m);
        }

        /// <summary>
        /// Adds a copy to the list and rebinds it; a copy of a saved macro is not selected here but
        /// by MacroNameFindItem when its CopyMsg reply arrives.
        /// </summary>
        public void CopyMacro(Macro m)
        {
            MarcoNames.Add(m);
            MyMacroNameList.DisplayMemberPath = "MacroName";//控制ListBox想要显示的值
            MyMacroNameList.SelectedValuePath = "MacroID";
            MyMacroNameList.ItemsSource = MarcoNames.OrderBy(p => p.Number);

            if (m.IsNewMacro)
                MyMacroNameList.SelectedItem = m;

            MyMacroNameList.ScrollIntoView(m);
        }

        /// <summary>
        /// Returns the lowest MacroID from 1 to 100 not used by any macro or game macro of the
        /// profile (it reaches the mouse under its ID only when a key uses it). If every value is
        /// taken, ID keeps its starting value of 1.
        /// </summary>
        public int AddMacroID()
        {
            int ID = 1;
            bool IsFree = true;
            for (int i = 1; i <= 100; i++)
            {
                // An ID taken by a game macro in Game.GameMacroList counts as used, so an ID is
                // free only when neither list uses it.
                IsFree = !Game.GameMacroList.Any(g => g.MacroID == i);
                foreach (Macro item in MarcoNames)
                {
                    if (i == item.MacroID)
                    {
                        IsFree = false;
                        break;
                    }
                }

                if (IsFree == true)
                {
                    ID = i;
                    break;
                }
            }
            return ID;
        }

        /// <summary>
        /// Returns n for the lowest name of the form language text plus "_" plus n, with n from 1
        /// to 100, that no macro uses; all taken gives 100.
        /// </summary>
        public int AddMacroName()
        {
            int MacroNameIndex = 0;
            bool IsFree = true;

            string MacroNameStr = MyXml.liCurrentLan[135] + "_";
            string TempStr = string.Empty;
            for (int i = 1; i <= 100; i++)
            {
                IsFree = true;

                TempStr = MacroNameStr + i;
                MacroNameIndex = i;

                foreach (Macro item in MarcoNames)
                {
                    if (TempStr == item.MacroName)
                    {
                        IsFree = false;
                    }
                }

                if (IsFree == true)
                {
                    break;
                }
            }

            return MacroNameIndex;
        }

        /// <summary>
        /// Remembers the selected macro and its row and asks the device to delete it; the list
        /// itself changes only in Del.
        /// </summary>
        private void btnMacroDel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroNameList.Items.Count == 0 || MyMacroNameList.SelectedItem == null) return;
            DelMacro = (Macro)(MyMacroNameList.SelectedItem);
            Index = MyMacroNameList.SelectedIndex;
            myOutBuff.DelMacro(DelMacro.MacroID, MainWindow.MyHID);
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher: removes DelMacro, resets keys bound to it,
        /// saves the removal and the main settings, then rebinds and picks a row.
        /// </summary>
        public void Del(byte ID)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                MarcoNames.Remove(DelMacro);
                // Keys that used this macro return to their default before the settings are saved,
                // so saved settings point at no removed ID.
                DefaultKeyEntityID(DelMacro.MacroID);
                SQLManage.SaveMacroData(DelMacro, null, SQLManage.SaveMacroType.DelMacro, MainWindow.CurrentProfile);
                SQLManage.SaveData(MainWindow.MyDirEntity, SQLManage.SaveType.MainWin, MainWindow.CurrentProfile);
                MyMacroNameList.ItemsSource = MarcoNames.OrderBy(p => p.Number);
                // Deleting the first row selects the new first row; otherwise the row before the
                // deleted one is selected, e.g. deleting row 3 of 5 leaves 4 rows and selects row
                // 2.
                if (Index == 0 && MyMacroNameList.Items.Count > 0)
                {
                    MyMacroNameList.SelectedIndex = 0;
                }
                else if (Index <= MyMacroNameList.Items.Count)
                {
                    MyMacroNameList.SelectedIndex = Index - 1;
                }

                if (MyMacroNameList.Items.Count == 0)
                    MyMacroDataList.ItemsSource = null;

                ButtonEnabled();
            }));
        }

        /// <summary>
        /// Finds the key with KeyID 240, 241 or 242 whose Byte1 equals the macro ID, marks it
        /// default, zeroes its four bytes and sends the settings; the loop stops after the first
        /// match, so only one key is reset.
        /// </summary>
        public void DefaultKeyEntityID(int MacroID)
        {
            foreach (Cmd.KeySetting item in MainWindow.MyDirEntity.Key_List)
            {
                if (item.KeyID == 240 || item.KeyID == 241 || item.KeyID == 242)
                {
                    if (item.Byte1 == MacroID)
                    {
                        item.DefaultKey = true;
                        item.Byte1 = 0;
                        item.Byte2 = 0;
                        item.Byte3 = 0;
                        item.Byte4 = 0;
                        OutBuffClass.Apply(MainWindow.MyDirEntity, MainWindow.MyHID);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hook callback for every key event during recording; handle is set to false in each case,
        /// and the key is recorded only while fewer than 80 steps exist.
        /// </summary>
        public void OnKeyPress(KeyboardHookLib.HookStruct hookStruct, out bool handle, KeyboardHookLib.KeyAction MyKey)
        {
            handle = false;
            Keys key = (Keys)hookStruct.vkCode;

            if (progressBarCount.Value<80)
            {
                // Each of the two calls checks the action itself, so one event adds at most one
                // step, a down or an up.
                KeyBoradDown(key, MyKey);
                KeyBoradUp(key, MyKey);
            }
            else
            {
                // The event that finds 80 steps is not recorded; it ends recording and uninstalls
                // the hook, but the last step's delay is not closed by CompDelay.
                MacroStop();
            }
        }

        /// <summary>
        /// Sets the delay of the previous step to the time until this step, so a step's Delay is
        /// the wait that follows it. The first call only starts the clock. Passing null closes the
        /// last step's delay and ends the recording, so a later null (Apply, another Stop) changes
        /// nothing.
        /// </summary>
        public void CompDelay(LayerItem item)
        {
            if (TempLayerItem == null)
            {
                LastStepTime = DateTime.Now;
                TempLayerItem = item;
            }
            else
            {
                // Timed mode measures the real wait: a step 250 ms after the previous one gives
                // 2,500,000 ticks, divided by 10,000 ticks per millisecond, so the previous step
                // gets 250.
                if (MacroDelay.IsChecked.GetValueOrDefault() == true)
                    TempLayerItem.Delay = (int)((DateTime.Now.Ticks - LastStepTime.Ticks) / TimeSpan.TicksPerMillisecond);
                else
                    TempLayerItem.Delay = ComDelayTime;

                TempLayerItem = item;

                // The clock restarts at the new step, so each delay covers only the gap to the
                // next step.
                LastStepTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Casts the key to a byte, which keeps only the low eight bits, and reads column "CODE_"
        /// plus that byte as two upper-case hex digits from the first row of MyKeyData; Keys.A, 65,
        /// reads column "CODE_41".
        /// </summary>
        public static string KeyConventKeyStr(Keys KeyValue)
        {
            int KeyInt = (byte)KeyValue;
            return MainWindow.MyKeyData.Rows[0]["CODE_" + KeyInt.ToString("X2")].ToString();
        }

        /// <summary>
        /// Records a key press as EventType 2 with KeyValue set to the key's low byte and Num set
        /// to the step count plus one; Delay starts at 0 until CompDelay closes it.
        /// </summary>
        public void KeyBoradDown(Keys DownKey, KeyboardHookLib.KeyAction MyKey)
        {
            if (MyKey == KeyboardHookLib.KeyAction.KeyDown)
            {
                if (Is_InsertMacro)
                {
                    LayerItem item = new LayerItem
                    {
                        KeyValue = (byte)DownKey,
                        Content = DownKey.ToString(),
                        MyContent = KeyConventKeyStr(DownKey),
                        EventType = 2,
                        Num = ((int)progressBarCount.Value) + 1,
                        Delay = 0
                    };
                    // Insert mode puts the step at InsertMacroIndex and moves the index on, so the
                    // next step lands after this one.
                    MacroLayers.Insert(InsertMacroIndex, item);
                    CompDelay(item);
                    MyMacroDataList.SelectedIndex = InsertMacroIndex;
                    InsertMacroIndex++;
                }
                else
                {
                    LayerItem item = new LayerItem
                    {
                        KeyValue = (byte)DownKey,
                        Content = DownKey.ToString(),
                        MyContent = KeyConventKeyStr(DownKey),
                        EventType = 2,
                        Num = ((int)progressBarCount.Value) + 1,
                        Delay = 0
                    };
                    // Start mode appends the step at the end and selects it.
                    MacroLayers.Add(item);
                    CompDelay(item);
                    MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                }
                // ItemBind raises the count and rebinds the list, so it runs after the step is
                // already in MacroLayers.
                ItemBind();
            }
        }

        /// <summary>
        /// Records a key release as EventType 3, built the same way as a press.
        /// </summary>
        public void KeyBoradUp(Keys UpKey, KeyboardHookLib.KeyAction MyKey)
        {
            if (MyKey == KeyboardHookLib.KeyAction.KeyUp)
            {
                if (Is_InsertMacro)
                {
                    LayerItem item = new LayerItem
                    {
                        KeyValue = (byte)UpKey,
                        Content = UpKey.ToString(),
                        MyContent = KeyConventKeyStr(UpKey),
                        EventType = 3,
                        Num = ((int)progressBarCount.Value) + 1,
                        Delay = 0,
                    };
                    MacroLayers.Insert(InsertMacroIndex, item);
                    CompDelay(item);
                    MyMacroDataList.SelectedIndex = InsertMacroIndex;
                    InsertMacroIndex++;
                }
                else
                {
                    LayerItem item = new LayerItem
                    {
                        KeyValue = (byte)UpKey,
                        Content = UpKey.ToString(),
                        MyContent = KeyConventKeyStr(UpKey),
                        EventType = 3,
                        Num = ((int)progressBarCount.Value) + 1,
                        Delay = 0,
                    };
                    MacroLayers.Add(item);
                    CompDelay(item);
                    MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                }
                ItemBind();
            }
        }

        /// <summary>
        /// Records a press or release of the left, middle or right button on the pad, only while
        /// Start or Insert is active; other buttons and clicks outside recording add nothing.
        /// </summary>
        private void ButtonMacro(string action, MouseButtonEventArgs e)
        {
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                case MouseButton.Middle:
                case MouseButton.Right:
                    if (btnStart.StartButton == true || btnInsert.StartButton == true)
                    {
                        int KeyValue = 0;
                        int EventType = 0;
                        string MyContent = string.Empty;
                        // Left is KeyValue 1, right 2 and middle 3, the same codes
                        // ConvertMacroData reads and the edit dialog handler maps through
                        // BtnName[KeyValue - 1].
                        switch (e.ChangedButton)
                        {
                            case MouseButton.Left:
                                MyContent = MyXml.liCurrentLan[1];
                                KeyValue = 1;
                                break;

                            case MouseButton.Middle:
                                MyContent = MyXml.liCurrentLan[3];
                                KeyValue = 3;
                                break;

                            case MouseButton.Right:
                                MyContent = MyXml.liCurrentLan[2];
                                KeyValue = 2;
                                break;
                        }

                        // The press handler passes its own prefix, so any action string containing
                        // it becomes EventType 4 and the release handler's string becomes 5.
                        if (action.Contains("按下:"))
                            EventType = 4;
                        else
                            EventType = 5;

                        if (Is_InsertMacro)
                        {
                            // Delay 10 stands only until CompDelay sets this step's delay at the
                            // next step or at Stop.
                            LayerItem item = new LayerItem
                            {
                                KeyValue = KeyValue,
                                Content = e.ChangedButton.ToString(),
                                MyContent = MyContent,
                                EventType = EventType,
                                Num = ((int)progressBarCount.Value) + 1,
                                Delay = 10
                            };
                            // Unlike key steps, a button step closes the previous step's delay
                            // before it is inserted; the delay value is the same either way.
                            CompDelay(item);
                            MacroLayers.Insert(InsertMacroIndex, item);
                            MyMacroDataList.SelectedIndex = InsertMacroIndex;
                            InsertMacroIndex++;
                        }
                        else
                        {
                            LayerItem item = new LayerItem
                            {
                                KeyValue = KeyValue,
                                Content = e.ChangedButton.ToString(),
                                MyContent = MyContent,
                                EventType = EventType,
                                Num = ((int)progressBarCount.Value) + 1,
                                Delay = 10
                            };
                            CompDelay(item);
                            MacroLayers.Add(item);
                            MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                        }
                        ItemBind();
                    }
                    break;
            }
            // Every button event on the pad is marked handled, so the press does not travel
            // further in the visual tree.
            e.Handled = true;
        }

        /// <summary>
        /// Raises the step count, rebinds MacroLayers and scrolls to its last step; callers add a
        /// step first, so the list is never empty here.
        /// </summary>
        public void ItemBind()
        {
            // The new count shows as n/80 through progressBarCount_ValueChanged and is the limit
            // OnKeyPress checks.
            progressBarCount.Value += 1;
            MyMacroDataList.ItemsSource = MacroLayers;
            MyMacroDataList.ScrollIntoView(MacroLayers[MacroLayers.Count - 1]);
        }

        private void btnStart_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press is consumed here; recording starts on the release handler.
            e.Handled = true;
        }

        /// <summary>
        /// Starts a fresh recording: clears all steps and the pending step, locks editing buttons
        /// and the delay list, and installs the hook.
        /// </summary>
        private void btnStart_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Focus moves to a read-only box, so typed keys are recorded by the hook without also
            // being typed into an editable control.
            txtime.Focus();
            txtime.IsReadOnly = true;

            progressBarCount.Value = 0;
            btnStart.StartButton = true;
            btnStop.StartButton = false;
            btnDel.IsEnable = false;
            btnitemDown.IsEnable = false;
            btnItemUp.IsEnable = false;
            btnInsert.IsEnable = false;
            Is_InsertMacro = false;
            MacroLayers.Clear();
            // With no pending step, the first recorded event only starts the delay clock.
            TempLayerItem = null;
            comDelay.IsEnabled = false;

            // The entry text without its two-letter suffix is the number, e.g. "120ms" gives "120"
            // and ComDelayTime 120.
            ComDelayTime = Convert.ToInt16(comDelay.Text.Substring(0, comDelay.Text.Length - 2));

            MyMacroDataList.ItemsSource = MacroLayers;
            _keyboardHook.InstallHook(OnKeyPress);
        }

        /// <summary>
        /// Ends recording: restores the buttons and delay list and uninstalls the hook; it does not
        /// close the pending delay, which btnStop does first.
        /// </summary>
        public void MacroStop()
        {
            comDelay.IsEnabled = true;

            btnStart.StartButton = false;
            btnInsert.StartButton = false;
            btnStop.StartButton = true;
            btnStart.IsEnable = true;
            btnInsert.IsEnable = true;
            btnDel.IsEnable = true;
            btnItemUp.IsEnable = true;
            btnitemDown.IsEnable = true;
            btnClear.IsEnable = true;
            if (_keyboardHook != null)
                _keyboardHook.UninstallHook();

            // Apply is turned on only when there are steps and a macro to send them to.
            if (MyMacroDataList.Items.Count > 0 && MyMacroNameList.SelectedItem != null)
                btnApplyMacro.IsEnabled = true;
        }

        /// <summary>
        /// Renumbers the steps shown as 1 to n and sets the counter to n, used after a step is
        /// deleted.
        /// </summary>
        public void SetNumber()
        {
            for (int i = 0; i < MyMacroDataList.Items.Count; i++)
            {
                (MyMacroDataList.Items[i] as LayerItem).Num = i + 1;
            }

            progressBarCount.Value = MyMacroDataList.Items.Count;
        }

        private void btnStop_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The pending step gets its delay before the hook goes away; null also clears
            // TempLayerItem, so a second Stop leaves all delays as they are.
            CompDelay(null);
            MacroStop();
        }

        /// <summary>
        /// Removes all steps and sets the count to 0; the macro on the device keeps its steps until
        /// Apply sends the empty list.
        /// </summary>
        private void btnClear_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroLayers.Clear();
            progressBarCount.Value = 0;
            MyMacroDataList.ItemsSource = MacroLayers;
        }

        /// <summary>
        /// Deletes the selected step, selects the one before it and renumbers; deleting the first
        /// step leaves index -1, so no step is selected.
        /// </summary>
        private void btnDel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroDataList.SelectedItem != null)
            {
                int ItemIndex = MyMacroDataList.SelectedIndex;
                MacroLayers.Remove(MyMacroDataList.SelectedItem as LayerItem);
                MyMacroDataList.ItemsSource = MacroLayers; ;
                MyMacroDataList.SelectedIndex = ItemIndex - 1;
                SetNumber();
                if (ItemIndex > 0)
                {
                    MyMacroDataList.ScrollIntoView(MyMacroDataList.Items[ItemIndex - 1]);
                }
            }
        }

        /// <summary>
        /// Moves the selected step up by swapping it with the one above and keeps it selected;
        /// selecting the third step swaps indexes 1 and 2 and selects index 1.
        /// </summary>
        private void imageButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroDataList.SelectedItem != null && MyMacroDataList.SelectedIndex > 0)
            {
                int Up = MyMacroDataList.SelectedIndex - 1;
                int Down = MyMacroDataList.SelectedIndex;
                LayerItem Swap = MacroLayers[Up];
                MacroLayers[Up] = MacroLayers[Down];
                MacroLayers[Down] = Swap;
                MyMacroDataList.ItemsSource = MacroLayers;
                MyMacroDataList.SelectedItem = MacroLayers[Up];
                MyMacroDataList.ScrollIntoView(MyMacroDataList.SelectedItem);
            }
        }

        /// <summary>
        /// Moves the selected step down by swapping it with the one below, if it is not already
        /// last, and keeps it selected.
        /// </summary>
        private void btnitemDown_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroDataList.SelectedItem != null && MyMacroDataList.SelectedIndex < MyMacroDataList.Items.Count - 1)
            {
                int Up = MyMacroDataList.SelectedIndex;
                int Down = MyMacroDataList.SelectedIndex + 1;
                LayerItem Swap = MacroLayers[Down];
                MacroLayers[Down] = MacroLayers[Up];
                MacroLayers[Up] = Swap;
                MyMacroDataList.ItemsSource = MacroLayers;
                MyMacroDataList.SelectedItem = MacroLayers[Down];
                MyMacroDataList.ScrollIntoView(MyMacroDataList.SelectedItem);
            }
        }

        /// <summary>
        /// Insert mode adds new steps before the selected step, or at 0 when none is selected.
        /// Unlike Start, it keeps the existing steps and the count.
        /// </summary>
        private void imageButton_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroDataList.SelectedItem == null || MyMacroDataList.Items.Count == 0)
            {
                InsertMacroIndex = 0;
            }
            else
            {
                InsertMacroIndex = MyMacroDataList.SelectedIndex; //移动过光标，所以要获取索引
            }

            txtime.Focus();
            txtime.IsReadOnly = true;
            btnStart.IsEnable = false;
            btnDel.IsEnable = false;
            btnitemDown.IsEnable = false;
            btnItemUp.IsEnable = false;
            btnInsert.StartButton = true;
            btnStop.StartButton = false;
            btnClear.IsEnable = false;
            Is_InsertMacro = true;
            comDelay.IsEnabled = false;
            // Insert parses the fixed delay the same way Start does, from the selected entry
            // without its "ms" suffix.
            ComDelayTime = Convert.ToInt16(comDelay.Text.Substring(0, comDelay.Text.Length - 2));
            // The hook routes keys to OnKeyPress, which uses Is_InsertMacro to place each step at
            // InsertMacroIndex.
            _keyboardHook.InstallHook(OnKeyPress);
        }

        private void progressBarCount_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows the count against the limit of 80 that OnKeyPress enforces.
            this.txtMacroCount.Text = this.progressBarCount.Value + "/80";
        }

        private void btnMouseInput_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press on the pad is recorded as a button press.
            ButtonMacro("按下:", e);
        }

        private void btnMouseInput_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release on the pad is recorded as a button release.
            ButtonMacro("抬起:", e);
        }

        /// <summary>
        /// Opens the edit dialog for the double-clicked step, copies back its delay, type and code,
        /// and rebuilds the shown text from the new type.
        /// </summary>
        private void MyMacroDataList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroDataList.SelectedItem != null)
            {
                LayerItem myEditEntity = MyMacroDataList.SelectedItem as LayerItem;
                MacroEdit M = new MacroEdit(myEditEntity);
                M.Owner = (MainWindow)System.Windows.Application.Current.MainWindow;

                if (M.ShowDialog() == true)
                {
                    myEditEntity.Delay = M.Delay;
                    myEditEntity.EventType = M.EventType;
                    myEditEntity.KeyValue = M.KeyValue;
                    // The order of BtnName gives KeyValue 1 the left text, 2 the right and 3 the
                    // middle, matching ButtonMacro.
                    List<string> BtnName = new List<string> { MyXml.liCurrentLan[1], MyXml.liCurrentLan[2], MyXml.liCurrentLan[3] };
                    switch (myEditEntity.EventType)
                    {
                        // Key types 2 and 3 rebuild the text from the key code table; types not
                        // listed keep their old text.
                        case 2:
                            {
                                myEditEntity.MyContent = KeyConventKeyStr((Keys)myEditEntity.KeyValue);
                            }
                            break;
                        case 3:
                            {
                                myEditEntity.MyContent = KeyConventKeyStr((Keys)myEditEntity.KeyValue);
                            }
                            break;
                        case 4:
                            {
                                myEditEntity.MyContent = BtnName[myEditEntity.KeyValue - 1];
                            }
                            break;
                        case 5:
                            {
                                myEditEntity.MyContent = BtnName[myEditEntity.KeyValue - 1];
                            }
                            break;
                        // A position step also takes X and Y from the dialog and shows them after
                        // the language text.
                        case 6:
                            {
                                myEditEntity.PointX = M.PointX;
                                myEditEntity.PointY = M.PointY;
                                myEditEntity.MyContent = MyXml.liCurrentLan[149] + " , X:" + myEditEntity.PointX + " , Y:" + myEditEntity.PointY;
                            }
                            break;

                        case 8:
                            {
                                myEditEntity.MyContent = MyXml.liCurrentLan[8];
                            }
                            break;
                        case 9:
                            {
                                myEditEntity.MyContent = MyXml.liCurrentLan[9];
                            }
                            break;
                    }
                    Macro TempMapping = MyMacroNameList.SelectedItem as Macro;

                    // A macro already saved on the device is sent again at once with NoMsg; a new
                    // macro keeps the edit until it is applied.
                    if (TempMapping.IsNewMacro != true)
                    {
                        ApplyMacro(TempMapping, OutBuffClass.MsgType.NoMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Stops recording so the last delay is closed, clears the device slot without resetting
        /// keys, then sends the macro with Success so the reply marks it saved and stores its
        /// steps.
        /// </summary>
        private void btnApplyMacro_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            btnStop_PreviewMouseLeftButtonUp(null, null);

            myOutBuff.DelMacroNoDefault((MyMacroNameList.SelectedItem as Macro).MacroID, MainWindow.MyHID);
            ApplyMacro(MyMacroNameList.SelectedItem as Macro, OutBuffClass.MsgType.Success);
        }

        /// <summary>
        /// Fills the header of the outgoing command and sends it with the steps the step list
        /// shows; a new macro is sent as type 1 and a saved one as type 2.
        /// </summary>
        public void ApplyMacro(Macro m, OutBuffClass.MsgType myMsg)
        {
            // The reply type is stored on myOutBuff, and myOutBuff_MessageBox_event has a branch
            // for each type used in this file.
            myOutBuff.CurrentMsgType = myMsg;
            myOutBuff.MacroCmdType = m.IsNewMacro == true ? 1 : 2;
            myOutBuff.Number = m.Number;
            myOutBuff.MacroID = m.MacroID;
            myOutBuff.MacroName = m.MacroName;
            myOutBuff.MacroItemToBuff(MyMacroDataList);
            myOutBuff.PackPower(MainWindow.MyHID);
        }

        /// <summary>
        /// Sends a copy always as type 1, with the copy's Number, ID and name but the step rows the
        /// step list shows, which are the source's steps.
        /// </summary>
        public void CopyMacro(Macro m, OutBuffClass.MsgType myMsg)
        {
            myOutBuff.CurrentMsgType = myMsg;
            myOutBuff.MacroCmdType = 1;
            myOutBuff.Number = m.Number;
            myOutBuff.MacroID = m.MacroID;
            myOutBuff.MacroName = m.MacroName;
            myOutBuff.MacroItemToBuff(MyMacroDataList);
            myOutBuff.PackPower(MainWindow.MyHID);
        }

        private void uc_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Removing the handler before adding it keeps a repeated call from linking it twice, so
        /// each reply runs the handler once.
        /// </summary>
        public void RegeditEvent()
        {
            myOutBuff.MessageBox_event -= new OutBuffClass.MessageBox(myOutBuff_MessageBox_event);
            myOutBuff.MessageBox_event += new OutBuffClass.MessageBox(myOutBuff_MessageBox_event);
        }

        /// <summary>
        /// Handles device replies on the UI thread through Dispatcher.Invoke, since each branch
        /// reads or changes controls.
        /// </summary>
        public void myOutBuff_MessageBox_event(OutBuffClass.MsgType msg)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                switch (msg)
                {
                    // A failed save takes the pending copy out of the list if it is there, turns
                    // the copy buttons on again and shows a fixed message.
                    case OutBuffClass.MsgType.Error:
                        if (MyMacroNameList.Items.Contains(Copy))
                        {
                            MarcoNames.Remove(Copy);
                            MyMacroNameList.ItemsSource = MarcoNames.OrderBy(p => p.Number);
                        }
                        CopyEnabled(true);
                        OutBuffClass.ShowMsg("保存失败，鼠标的内存空间已满。");
                        break;

                    // A successful apply marks the selected macro saved; if any key has KeyID 240,
                    // 241 or 242, the settings are sent once.
                    case OutBuffClass.MsgType.Success:
                        Macro TempMapping = MyMacroNameList.SelectedItem as Macro;
                        TempMapping.IsNewMacro = false;

                        foreach (KeySetting item in MainWindow.MyDirEntity.Key_List)
                        {
                            if (item.KeyID == 240 || item.KeyID == 241 || item.KeyID == 242)
                            {
                                OutBuffClass.Apply(MainWindow.MyDirEntity, MainWindow.MyHID);
                                break;
                            }
                        }
                        //更新配置文件-》脚本
                        if (SQLManage.SaveMacroData(TempMapping, MacroLayers, SQLManage.SaveMacroType.UpMacroItemData, MainWindow.CurrentProfile) == 0)
                            SQLManage.SaveMacroData(TempMapping, MacroLayers, SQLManage.SaveMacroType.MacroItemData, MainWindow.CurrentProfile);
                        OutBuffClass.ShowMsg(MyXml.liCurrentLan[17]);
                        break;

                    case OutBuffClass.MsgType.NoMsg:
                        Macro temp = null;
                        // After a Return rename the renamed macro is used even if the selection
                        // has moved, and the flag is cleared for the next reply.
                        if (EnterUpdateName !=true)//表示回车更改宏名不要取消
                        {
                            temp = MyMacroNameList.SelectedItem as Macro;
                        }
                        else
                        {
                            temp = TempMacroName;
                            EnterUpdateName = false;
                        }
              
                        //更新配置文件-》设置
                        foreach (KeySetting item in MainWindow.MyDirEntity.Key_List)
                        {
                            if (item.Byte1 == temp.MacroID)
                            {
                                item.KeyName = temp.MacroName;
                                break;
                            }
                        }
                        //更新配置文件-》脚本
                        SQLManage.SaveMacroData(temp, null, SQLManage.SaveMacroType.UpMacroNameData, MainWindow.CurrentProfile);
                        break;

                    // A copy's reply is matched by the last ID sent through myOutBuff; the copy is
                    // marked saved, its steps taken at copy time are stored, and it is selected.
                    case OutBuffClass.MsgType.CopyMsg:
                        Macro FindMacro = System.Linq.Enumerable.ToList(MarcoNames).Find(m => m.MacroID == myOutBuff.MacroID);
                        FindMacro.IsNewMacro = false;
                        SQLManage.SaveMacroData(FindMacro, FindMacro.MacroItemData.MacroLayers, SQLManage.SaveMacroType.MacroItemData, MainWindow.CurrentProfile);
                        MacroNameFindItem(myOutBuff.MacroID);

                        break;

                    // After an import the selected macro is marked saved and the steps now in
                    // MacroLayers are stored.
                    case OutBuffClass.MsgType.InputNoMsg:
                        Macro TempInputMacro = MyMacroNameList.SelectedItem as Macro;
                        TempInputMacro.IsNewMacro = false;
                        SQLManage.SaveMacroData(TempInputMacro, MacroLayers, SQLManage.SaveMacroType.MacroItemData, MainWindow.CurrentProfile);

                        break;
                }
            }));
        }

        /// <summary>
        /// Selects the macro with the given ID in the name list; if setting the selection throws,
        /// the list is bound to MarcoNames itself and the selection is set again.
        /// </summary>
        public void MacroNameFindItem(int ID)
        {
            foreach (Macro item in MarcoNames)
            {
                if (item.MacroID == ID)
                {
                    try
                    {
                        MyMacroNameList.SelectedItem = item;
                    }
                    catch (Exception)
                    {
                        MyMacroNameList.ItemsSource = MarcoNames;
                        MyMacroNameList.SelectedItem = item;
                    }
                }
            }
        }

        /// <summary>
        /// A new selection clears the shown steps and asks the device for the new macro's data;
        /// nothing happens while a rename box is open.
        /// </summary>
        private void MyMacroNameList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TempTxtEdit != null && TempTxtEdit.Visibility == Visibility.Visible) return;
            if (IsEditMacroName) return;

            if (e.AddedItems.Count > 0)
            {
                MacroLayers.Clear();
                Macro SelectedItem = e.AddedItems[0] as Macro;
                Debug.WriteLine("MacroID:" + SelectedItem.MacroID);
                // The thread waits 200 ms and then sends the request; the macro is taken from the
                // event, so a later selection does not change which ID is requested.
                Thread UpDataThread = new Thread(() =>
                {
                    Thread.Sleep(200);
                    myOutBuff.GetMacroDataList(SelectedItem.MacroID, MainWindow.MyHID);
                });
                UpDataThread.Start();
            }
        }

        /// <summary>
        /// Binds device data on the UI thread: the bytes are decoded and appended to MacroLayers,
        /// the last step is selected, the count is set and copy, add and delete are turned on
        /// again.
        /// </summary>
        public void MacroDataListBind(ArrayList myMouseMacroData)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // An empty reply or an open rename box leaves the list and the buttons as they
                // are.
                if (myMouseMacroData.Count > 0 && !IsEditMacroName)
                {
                    ConvertMacroData(myMouseMacroData);

                    MyMacroDataList.ItemsSource = MacroLayers;
                    MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;//选中一行
                    if (MacroLayers.Count > 0)
                        MyMacroDataList.ScrollIntoView(MacroLayers[MacroLayers.Count - 1]);
                    progressBarCount.Value = MyMacroDataList.Items.Count;

                    CopyEnabled(true);
                }
            }));
        }

        /// <summary>
        /// Shows steps already placed in MacroLayers and turns Apply on; it scrolls to the last
        /// step, so MacroLayers must hold at least one step.
        /// </summary>
        public void MacroDataListBindXml()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                MyMacroDataList.ItemsSource = MacroLayers;
                MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;//选中一行
                MyMacroDataList.ScrollIntoView(MacroLayers[MacroLayers.Count - 1]);
                progressBarCount.Value = MyMacroDataList.Items.Count;
                btnApplyMacro.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Decodes the device's flat byte list into steps and appends them to MacroLayers. The
        /// first byte of each record is its type, and the type sets the record length: 2 to 5 use 5
        /// bytes, 6 uses 8, and 8 and 9 use 4. An unknown type advances by one byte and adds no
        /// step. The last two bytes of each record are the delay, high byte first.
        /// </summary>
        public void ConvertMacroData(ArrayList myMouseMacroData)
        {
            if (myMouseMacroData.Count > 0)
            {
                bool IsTimed = false;
                int Temp = 0;
                int Item = 0;
                int Code = 0;
                int DelayHigh = 0;
                int DelayLow = 0;
                int StepDelay = 0;
                LayerItem item = null;
                int CodeIndex = 0;
                while (CodeIndex < myMouseMacroData.Count)
                {
                    int action = Convert.ToInt16(myMouseMacroData[CodeIndex]);
                    switch (action)
                    {
                        case 2:
                            {
                                Item++;

                                // The delay is two bytes, high first: 0x01 and 0x2C give 256 + 44
                                // = 300 ms.
                                DelayHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 3]);
                                DelayLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 4]);
                                StepDelay = (DelayHigh << 8) + DelayLow;

                                Code = Convert.ToInt16(myMouseMacroData[CodeIndex + 1]);
                                // Code is the device's key code; the Keys value stored in the
                                // step comes from ConvertKey.Dekey, not from the raw byte.
                                Keys key = (Keys)ConvertKey.Dekey(Code);

                                item = new LayerItem
                                {
                                    KeyValue = (byte)key,
                                    Content = key.ToString(),
                                    MyContent = KeyConventKeyStr(key),
                                    EventType = 2,
                                    Num = Item,
                                    Delay = StepDelay,
                                };
                            }
                            CodeIndex = CodeIndex + 5;
                            break;

                        case 3:
                            {
                                Item++;

                                DelayHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 3]);
                                DelayLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 4]);
                                StepDelay = (DelayHigh << 8) + DelayLow;

                                Code = Convert.ToInt16(myMouseMacroData[CodeIndex + 1]);
                                Keys key = (Keys)ConvertKey.Dekey(Code);

                                item = new LayerItem
                                {
                                    KeyValue = (byte)key,
                                    Content = key.ToString(),
                                    MyContent = KeyConventKeyStr(key),
                                    EventType = 3,
                                    Num = Item,
                                    Delay = StepDelay,
                                };
                            }
                            CodeIndex = CodeIndex + 5;
                            break;

                        case 4:
                            {
                                Item++;

                                DelayHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 3]);
                                DelayLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 4]);
                                StepDelay = (DelayHigh << 8) + DelayLow;

                                Code = Convert.ToInt16(myMouseMacroData[CodeIndex + 1]);
                                // Button codes 1, 2 and 3 are the ones ButtonMacro records; each
                                // builds a step named with the matching language text.
                                switch (Code)
                                {
                                    case 1:
                                        item = new LayerItem
                                        {
                                            KeyValue = (byte)Code,
                                            Content = MyXml.liCurrentLan[1],
                                            MyContent = MyXml.liCurrentLan[1],
                                            EventType = 4,
                                            Num = Item,
                                            Delay = StepDelay,
                                        };
                                        break;

                                    case 2:
                                        item = new LayerItem
                                        {
                                            KeyValue = (byte)Code,
                                            Content = MyXml.liCurrentLan[2],
                                            MyContent = MyXml.liCurrentLan[2],
                                            EventType = 4,
                                            Num = Item,
                                            Delay = StepDelay,
                                        };
                                        break;

                                    case 3:
                                        item = new LayerItem
                                        {
                                            KeyValue = (byte)Code,
                                            Content = MyXml.liCurrentLan[3],
                                            MyContent = MyXml.liCurrentLan[3],
                                            EventType = 4,
                                            Num = Item,
                                            Delay = StepDelay,
                                        };
                                        break;
                                }
                            }
                            CodeIndex = CodeIndex + 5;
                            break;

                        case 5:
                            {
                                Item++;

                                DelayHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 3]);
                                DelayLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 4]);
                                StepDelay = (DelayHigh << 8) + DelayLow;

                                Code = Convert.ToInt16(myMouseMacroData[CodeIndex + 1]);
                                switch (Code)
                                {
                                    case 1:
                                        item = new LayerItem
                                        {
                                            KeyValue = (byte)Code,
                                            Content = MyXml.liCurrentLan[1],
                                            MyContent = MyXml.liCurrentLan[1],
                                            EventType = 5,
                                            Num = Item,
                                            Delay = StepDelay,
                                        };
                                        break;

                                    case 2:
                                        item = new LayerItem
                                        {
                                            KeyValue = (byte)Code,
                                            Content = MyXml.liCurrentLan[2],
                                            MyContent = MyXml.liCurrentLan[2],
                                            EventType = 5,
                                            Num = Item,
                                            Delay = StepDelay,
                                        };
                                        break;

                                    case 3:
                                        item = new LayerItem
                                        {
                                            KeyValue = (byte)Code,
                                            Content = MyXml.liCurrentLan[3],
                                            MyContent = MyXml.liCurrentLan[3],
                                            EventType = 5,
                                            Num = Item,
                                            Delay = StepDelay,
                                        };
                                        break;
                                }
                            }
                            CodeIndex = CodeIndex + 5;
                            break;

                        case 6:
                            {
                                Item++;

                                // A position record is type, X low, X high, Y low, Y high, then
                                // the delay high and low bytes at offsets 6 and 7.
                                byte HighByte;
                                int XLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 1]);
                                int XHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 2]);
                                int YLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 3]);
                                int YHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 4]);

                                DelayHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 6]);
                                DelayLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 7]);
                                StepDelay = (DelayHigh << 8) + DelayLow;

                                // Position bytes are low first, unlike the delay, and form a
                                // 16-bit value.
                                int Point_x = (XHigh << 8) + XLow;
                                HighByte = Convert.ToByte(myMouseMacroData[CodeIndex + 2]);
                                // A set top bit in the high byte marks a negative value: 0xFF38 is
                                // 65336, and -(65536 - 65336) gives -200.
                                if ((HighByte & 0x80) != 0)
                                {
                                    Point_x = -1 * (0x10000 - Point_x);
                                }

                                int Point_Y = (YHigh << 8) + YLow;
                                HighByte = Convert.ToByte(myMouseMacroData[CodeIndex + 4]);
                                if ((HighByte & 0x80) != 0)
                                {
                                    Point_Y = -1 * (0x10000 - Point_Y);
                                }

                                string MyContent = MyXml.liCurrentLan[149] + " , X:" + Point_x + " , Y:" + Point_Y;
                                item = new LayerItem
                                {
                                    KeyValue = 0,
                                    Content = MyContent,
                                    MyContent = MyContent,
                                    EventType = 6,
                                    Num = Item,
                                    Delay = StepDelay,
                                    PointX = Point_x,
                                    PointY = Point_Y,
                                };
                            }
                            CodeIndex = CodeIndex + 8;
                            break;

                        case 8:
                            {
                                Item++;

                                // Wheel records carry the delay at offsets 2 and 3, so the record
                                // is four bytes long.
                                DelayHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 2]);
                                DelayLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 3]);
                                StepDelay = (DelayHigh << 8) + DelayLow;

                                item = new LayerItem
                                {
                                    KeyValue = 0,
                                    Content = MyXml.liCurrentLan[8],
                                    MyContent = MyXml.liCurrentLan[8],
                                    EventType = 8,
                                    Num = Item,
                                    Delay = StepDelay,
                                };
                            }
                            CodeIndex = CodeIndex + 4;
                            break;

                        case 9:
                            {
                                Item++;
                                DelayHigh = Convert.ToInt16(myMouseMacroData[CodeIndex + 2]);
                                DelayLow = Convert.ToInt16(myMouseMacroData[CodeIndex + 3]);
                                StepDelay = (DelayHigh << 8) + DelayLow;

                                item = new LayerItem
                                {
                                    KeyValue = 0,
                                    Content = MyXml.liCurrentLan[9],
                                    MyContent = MyXml.liCurrentLan[9],
                                    EventType = 9,
                                    Num = Item,
                                    Delay = StepDelay
                                };
                            }
                            CodeIndex = CodeIndex + 4;
                            break;

                        // continue skips the delay check and the Add below, so an unknown byte
                        // produces no step.
                        default:
                            CodeIndex++;
                            continue;
                    }

                    // Temp takes the first non-zero delay. If any later step differs from it,
                    // IsTimed marks the macro as timed. For example, delays 50, 50, 50 give fixed
                    // mode with 50 ms, while 50 and 120 give timed mode.
                    if (Temp == 0)
                    {
                        Temp = item.Delay;
                    }
                    else
                    {
                        if (item.Delay != Temp)
                            IsTimed = true;
                        else
                            Temp = item.Delay;
                    }

                    MacroLayers.Add(item);
                }
                // Setting the check box raises Checked or Unchecked, so CheckDelay stores the
                // detected mode in the selected macro's DelayType.
                MacroDelay.IsChecked = IsTimed;
                if (MacroLayers.Count > 0)
                    btnOut.IsEnabled = true;

                // In fixed mode the delay list shows the common delay, e.g. 50 selects "50ms".
                if (MacroDelay.IsChecked.GetValueOrDefault() == false)
                    comDelay.SelectedItem = Temp + "ms";
            }
        }

        /// <summary>
        /// Records a wheel turn on the pad while Start or Insert is active: a positive Delta is
        /// EventType 8 and any other is 9.
        /// </summary>
        private void btnMouseInput_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (btnStart.StartButton == true || btnInsert.StartButton == true)
            {
                LayerItem item = null;
                string MyContent = string.Empty;
                int EventType = 0;

                if (e.Delta > 0)
                {
                    EventType = 8;
                    MyContent = MyXml.liCurrentLan[8];
                }
                else
                {
                    EventType = 9;
                    MyContent = MyXml.liCurrentLan[9];
                }

                if (Is_InsertMacro)
                {
                    item = new LayerItem
                    {
                        KeyValue = 0,
                        Content = MyContent,
                        MyContent = MyContent,
                        EventType = EventType,
                        Num = ((int)progressBarCount.Value) + 1,
                        Delay = 10
                    };
                    // As with buttons, the previous step's delay is closed before the wheel step
                    // is placed.
                    CompDelay(item);
                    MacroLayers.Insert(InsertMacroIndex, item);
                    MyMacroDataList.SelectedIndex = InsertMacroIndex;
                    InsertMacroIndex++;
                }
                else
                {
                    item = new LayerItem
                    {
                        KeyValue = 0,
                        Content = MyContent,
                        MyContent = MyContent,
                        EventType = EventType,
                        Num = ((int)progressBarCount.Value) + 1,
                        Delay = 10
                    };
                    CompDelay(item);
                    MacroLayers.Add(item);
                    MyMacroDataList.SelectedIndex = MacroLayers.Count - 1;
                }
                // The count and the list are updated after the step has been added.
                ItemBind();
            }
        }

        /// <summary>
        /// A double-click on a row's Grid opens the rename dialog when no inline rename is open;
        /// recording is stopped first so its last delay is closed.
        /// </summary>
        private void MyMacroNameList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.Device.Target is Grid && IsEditMacroName == false)
            {
                TempMacroName = MyMacroNameList.SelectedItem as Macro;
                if (TempMacroName != null)
                {
                    btnStop_PreviewMouseLeftButtonUp(null, null);
                    MacroNameEdit M = new MacroNameEdit(TempMacroName.MacroName);
                    M.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    M.Owner = (MainWindow)System.Windows.Application.Current.MainWindow;

                    if (M.ShowDialog() == true)
                    {
                        if (TempMacroName != null)
                        {
                            // The name changes only if the dialog returned a different one.
                            if (TempMacroName.MacroName != M.NewMacroName)
                                TempMacroName.MacroName = M.NewMacroName;

                            // A saved macro sends the new name with NoMsg; EnterUpdateName is
                            // false, so the reply uses the selected macro.
                            if (TempMacroName.IsNewMacro != true)
                                myOutBuff.UpdateMacroName(TempMacroName, MainWindow.MyHID, OutBuffClass.MsgType.NoMsg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports the selected macro and its shown steps to an XML file; ".xml" is appended to
        /// whatever name the dialog returns.
        /// </summary>
        private void btnOut_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MyMacroNameList.SelectedItem == null || MyMacroDataList.Items.Count == 0) return;

            MainWindow TempWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            SaveFileDialog TempSave = new SaveFileDialog();
            if (TempSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (TempWindow.Myxml.OutputMacro(TempSave.FileName + ".xml", MyMacroNameList.SelectedItem as Macro, MyMacroDataList))
                    OutBuffClass.ShowMsg(MyXml.liCurrentLan[139]);
            }
        }

        /// <summary>
        /// Imports a macro from an XML file through Myxml.InputMacro, which receives this control;
        /// on success the selected macro is sent with InputNoMsg.
        /// </summary>
        private void btnInput_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainWindow TempWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            OpenFileDialog TempOpen = new OpenFileDialog();
            TempOpen.Filter = "Xml files (*.Xml)|*.Xml";
            if (TempOpen.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Any exception from the import or the send is caught and nothing is shown.
                    if (TempWindow.Myxml.InputMacro(TempOpen.FileName, this))
                        ApplyMacro(MyMacroNameList.SelectedItem as Macro, OutBuffClass.MsgType.InputNoMsg);
                }
                catch (Exception)
                {
                }
            }
        }

        private void MacroDelay_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckDelay();
        }
        private void MacroDelay_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckDelay();
        }
        /// <summary>
        /// Copies the check box into the selected macro's DelayType; it runs on every change,
        /// including those set by AddMacro and ConvertMacroData.
        /// </summary>
        public void CheckDelay()
        {
            if (MyMacroNameList.SelectedItem != null)
            {
                (MyMacroNameList.SelectedItem as Macro).DelayType = MacroDelay.IsChecked.Value;
            }
        }
        /// <summary>
        /// Reads a macro through SQLManage.SelectMacro with a fixed profile name and a fixed macro
        /// name.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            SQLManage.SelectMacro("配置文件1", "脚本_6");
        }

        /// <summary>
        /// Return finishes an inline rename, which btnMacroNameEdit started by setting TempTxtEdit,
        /// TempImgbuttonEdit and IsEditMacroName. EnterUpdateName makes the NoMsg reply use
        /// TempMacroName.
        /// </summary>
        private void MyMacroNameList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && IsEditMacroName)
            {
                IsEditMacroName = false;
                TempTxtEdit.Visibility = Visibility.Hidden;
                TempImgbuttonEdit.Visibility = Visibility.Visible;
                if (TempMacroName != null)
                {
                    EnterUpdateName = true;
                    // The name is replaced only when the box text differs from it.
                    if(TempMacroName.MacroName != TempTxtEdit.Text )
                    TempMacroName.MacroName = TempTxtEdit.Text;
                    // A saved macro is sent again with NoMsg, and the reply copies the name onto
                    // its key and saves it; a new macro keeps the name until it is applied.
                    if (TempMacroName.IsNewMacro != true)
                        ApplyMacro(TempMacroName, OutBuffClass.MsgType.NoMsg);
                }
            }
        }

        /// <summary>
        /// The edit button of a row of the name list opens the row's box for a rename in place. Only
        /// the selected macro is renamed (a press on another row selects it first), because Return
        /// sends it with the steps shown. Recording stops first, as for the rename dialog.
        /// </summary>
        private void btnMacroNameEdit_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The button sits directly in the row's Grid, whose DataContext is that row's macro.
            Grid row = (Grid)((FrameworkElement)sender).Parent;
            // A press while a rename is open, or on a row that is not selected, does nothing.
            if (IsEditMacroName || row.DataContext != MyMacroNameList.SelectedItem) return;
            if (btnStart.StartButton || btnInsert.StartButton)
                btnStop_PreviewMouseLeftButtonUp(null, null);

            TempMacroName = row.DataContext as Macro;
            TempImgbuttonEdit = (BrivoLor.imageButton)sender;
            // Each row has its own box, found by name inside that row's template.
            TempTxtEdit = (System.Windows.Controls.TextBox)row.FindName("txtMacroNameEdit");
            TempTxtEdit.Text = TempMacroName.MacroName;
            TempImgbuttonEdit.Visibility = Visibility.Hidden;
            TempTxtEdit.Visibility = Visibility.Visible;
            IsEditMacroName = true;
            TempTxtEdit.Focus();
            TempTxtEdit.SelectAll();
            // The press stops here, so that the row doesn't take the focus back from the box.
            e.Handled = true;
        }

        /// <summary>
        /// Leaving the box without Return ends the rename and keeps the old name.
        /// </summary>
        private void txtMacroNameEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only the box of the rename in progress ends it; focus loss of any other box is
            // ignored.
            if (!IsEditMacroName || sender != TempTxtEdit) return;
            TempTxtEdit.Visibility = Visibility.Hidden;
            TempImgbuttonEdit.Visibility = Visibility.Visible;
            IsEditMacroName = false;
        }

        /// <summary>
        /// Opens the point dialog with the current step count as its Number; each step the dialog
        /// raises is appended through Point_InsertPoint_event.
        /// </summary>
        private void btnitemPoint_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MacroPointInsert M = new MacroPointInsert();
            M.Owner = System.Windows.Application.Current.MainWindow;
            M.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            M.InsertPoint_event += Point_InsertPoint_event;
            M.Number = Convert.ToInt16(progressBarCount.Value);
            M.ShowDialog();
        }

        private void Point_InsertPoint_event(LayerItem MyEditEntity)
        {
            // The point step is appended at the end, not at InsertMacroIndex, and ItemBind raises
            // the count by one.
            MacroLayers.Add(MyEditEntity);
            ItemBind();
        }
    }
}
