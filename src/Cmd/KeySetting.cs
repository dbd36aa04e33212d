/*
 * Holds one key's binding: the key number in KeyIndex, the function code in KeyID and up to four
 * parameter bytes in Byte1–Byte4, plus a display name and type derived from them. Setting KeyID
 * ties these together: it recomputes KeyName through SelectFunction, sets _KeyType from
 * MyXml.SelectKeyType and writes SpecialID's result back into Byte1–Byte4. Because SelectFunction
 * reads Byte1 or Byte2 for several codes, the bytes must be set before KeyID for the name to match
 * them. For code 0xFC, SelectFunction also calls ConventShowKey, which splits the bytes into
 * Noraml–Noraml3 and Special1/Special2. Only KeyID and KeyName raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace G90Pro.Cmd
{
    /// <summary>
    /// 键位实体类   用于按键设置
    /// </summary>
    public class KeySetting : INotifyPropertyChanged
    {
        /// <summary>
        /// The value for a given KeyID comes from MyXml.SelectKeyType, called in the KeyID setter.
        /// </summary>
        public enum KeyType
        {
            一键宏命令,
            鼠标功能,
            热键功能,
            附件功能,
            媒体命令,
            键盘命令,
            选择枪支
        }
        /// <summary>
        /// Backing field for _KeyType; its setter raises no PropertyChanged event, unlike KeyID and
        /// KeyName.
        /// </summary>
        private KeyType _keyType;

        /// <summary>
        /// 键位类型
        /// </summary>
        public KeyType _KeyType
        {
            get { return _keyType; }
            set
            {
                _keyType = value;
            }
        }

        /// <summary>
        /// 默认编号
        /// </summary>
        public byte DefaultID { get; set; }
        /// <summary>
        /// Written only through KeyID so that name, type and bytes are refreshed together;
        /// assigning the field directly would skip all three.
        /// </summary>
        private byte keyID;

        /// <summary>
        /// 创意ID
        /// </summary>
        public byte KeyID
        {
            get { return keyID; }
            set
            {
                keyID = value;
                // Runs before the bytes are refreshed, so for codes that read them (0xB9, 0xC9,
                // 0xF0–0xF3, 0xFC) it uses the Byte1–Byte4 values present when KeyID is assigned.
                KeyName = SelectFunction(keyID);
                _KeyType = MyXml.SelectKeyType(keyID);
                //当KeyID执行时会赋值Byte值
                byte[] temp = SpecialID(keyID);
                // SpecialID returns a four-byte array: for 0xD9 and 0xFD–0xFF only Byte1 survives
                // and Byte2–Byte4 become 0, and for any other code the four values are written
                // back unchanged. Example: KeyID 0xFE with bytes 07 03 02 01 leaves 07 00 00 00.
                if (temp.Length != 0)
                {
                    Byte1 = temp[0];
                    Byte2 = temp[1];
                    Byte3 = temp[2];
                    Byte4 = temp[3];
                }
                // Raised after the bytes are updated, so a handler reading Byte1–Byte4 sees the
                // new values.
                this.OnPropertyChanged("KeyID");
            }
        }

        private string keyName;

        /// <summary>
        /// Normally filled by the KeyID setter; an empty string means SelectFunction had no name
        /// for the code.
        /// </summary>
        public string KeyName
        {
            get { return keyName; }
            set
            {
                keyName = value;
                this.OnPropertyChanged("KeyName");
            }
        }

        /// <summary>
        /// Key number that DefaultKey uses to choose a default KeyID; setting it changes nothing
        /// else and raises no event.
        /// </summary>
        private byte keyIndex;

        /// <summary>
        /// 键位编号
        /// </summary>
        public byte KeyIndex
        {
            get { return keyIndex; }
            set { keyIndex = value; }
        }

        /// <summary>
        /// Byte1–Byte4 carry the function's parameters: SelectFunction reads Byte1 for 0xB9 and
        /// 0xF0–0xF3 and Byte2 for 0xC9, and ConventShowKey splits all four for 0xFC.
        /// </summary>
        private byte byte1;

        public byte Byte1
        {
            get { return byte1; }
            set { byte1 = value; }
        }

        private byte byte2;

        public byte Byte2
        {
            get { return byte2; }
            set { byte2 = value; }
        }

        private byte byte3;

        public byte Byte3
        {
            get { return byte3; }
            set { byte3 = value; }
        }

        private byte byte4;

        public byte Byte4
        {
            get { return byte4; }
            set { byte4 = value; }
        }

        /// <summary>
        /// Noraml, Noraml2 and Noraml3 are copies of Byte2, Byte3 and Byte4 made by ConventShowKey;
        /// they are not updated when the bytes change later.
        /// </summary>
        private byte noraml;

        public byte Noraml
        {
            get { return noraml; }
            set { noraml = value; }
        }

        /// <summary>
        /// Special1 and Special2 each hold one modifier bit taken from Byte1, or 0, as set by
        /// ConventShowKey; single bits are the form SettingSpecial turns into a name.
        /// </summary>
        private int special1;

        public int Special1
        {
            get { return special1; }
            set { special1 = value; }
        }

        private int special2;

        public int Special2
        {
            get { return special2; }
            set { special2 = value; }
        }

        private bool defaultKey;

        /// <summary>
        /// 接收默认值
        /// </summary>
        public bool DefaultKey
        {
            get { return defaultKey; }
            set
            {
                defaultKey = value;
                // Only assigning true does anything beyond storing the flag; false leaves KeyID as
                // it is.
                if (DefaultKey)
                {
                    // Key numbers 1 to 9 get a fixed default code through the KeyID setter, so
                    // name and type are refreshed too, and Byte1–Byte4 keep their values because
                    // none of these codes is special in SpecialID. Example: KeyIndex 8 gives 0xBC,
                    // named "DPI-", and 9 gives 0xBB, "DPI+". Any other KeyIndex keeps the current
                    // KeyID.
                    switch (KeyIndex)
                    {
                        case 1:
                            KeyID = 0xB0;
                            break;
                        case 2:
                            KeyID = 0xB1;
                            break;
                        case 3:
                            KeyID = 0xB2;
                            break;
                        case 5:
                            KeyID = 0xB4;
                            break;
                        case 4:
                            KeyID = 0xB3;
                            break;
                        case 6:
                            KeyID = 0xB5;
                            break;
                        case 7:
                            KeyID = 0xB6;
                            break;
                        case 8:
                            KeyID = 0xBC;
                            break;
                        case 9:
                            KeyID = 0xBB;
                            break;
                        default:
                            break;
                    }
                    SelectFunction(KeyID);
                }
            }
        }

        private byte byte5;

        public byte Byte5
        {
            get { return byte5; }
            set { byte5 = value; }
        }
        private byte noraml2;

        public byte Noraml2
        {
            get { return noraml2; }
            set { noraml2 = value; }
        }
        private byte noraml3;

        public byte Noraml3
        {
            get { return noraml3; }
            set { noraml3 = value; }
        }

        /// <summary>
        /// 发生属性变化时引发事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 推送属性变化事件
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 方法:通过键值解析对应功能字符串
        /// </summary>
        /// <param name="KeyID">值</param>
        /// <returns>功能字符串</returns>
        public string SelectFunction(byte KeyID)
        {
            // A code without a case, or a case whose lookup finds nothing, returns this empty
            // string.
            string strValue = string.Empty;
            // The parameter shadows the KeyID property, so the switch uses the argument; many
            // cases take a translated string from MyXml.liCurrentLan by a fixed index, and a few
            // use literal text.
            switch (KeyID)
            {
                case 0xA5://宏历史清除
                    strValue = MyXml.liCurrentLan[36];
                    break;
                case 0xC8://指定DPI
                    strValue = MyXml.liCurrentLan[27];
                    break;
                case 0xC9://游戏宏
                    // Looks for the game macro whose MacroID equals Byte2. The catch turns every
                    // failure into an empty name: with no match Find returns null and reading
                    // MacroName throws, as does a null Game or list.
                    try
                    {
                        if (MainTab.Game.GameMacroList.Count > 0)
                            strValue = MainTab.Game.GameMacroList.ToList().Find(var => var.MacroID == Byte2).MacroName;
                        else
                            strValue = "";
                    }
                    catch (Exception)
                    {
                        strValue = "";
                    }
                    break;
                case 0x90://左键
                    strValue = MyXml.liCurrentLan[63];
                    break;
                case 0x91://右键
                    strValue = MyXml.liCurrentLan[64];
                    break;
                case 0x92://中键
                    strValue = MyXml.liCurrentLan[65];
                    break;
                case 0x93://回车
                    strValue = MyXml.liCurrentLan[59];
                    break;
                case 0x94://空格
                    strValue = MyXml.liCurrentLan[60];
                    break;
                case 0x95://上
                    strValue = MyXml.liCurrentLan[61];
                    break;
                case 0x96://下
                    strValue = MyXml.liCurrentLan[62];
                    break;
                case 0x98://屏蔽AltF4
                    strValue = MyXml.liCurrentLan[45];
                    break;
                case 0x9A://锁定鼠标
                    strValue = MyXml.liCurrentLan[46];
                    break;
                case 0x9B://暂停键
                    strValue = MyXml.liCurrentLan[57];
                    break;
                case 0x9C://连键
                    strValue = "连接";
                    break;
                case 0x9D://TAB键
                    strValue = MyXml.liCurrentLan[56];
                    break;
                case 0x9E://SHIFT键
                    strValue = MyXml.liCurrentLan[54];
                    break;
                case 0x9F://CTRL键
                    strValue = MyXml.liCurrentLan[55];
                    break;
                case 0xA0://空键
                    strValue = MyXml.liCurrentLan[70];
                    break;
                case 0xA1://Esc键
                    strValue = MyXml.liCurrentLan[67];
                    break;
                case 0xA2://Home键
                    strValue = MyXml.liCurrentLan[66];
                    break;
                case 0xA3://Page Up键
                    strValue = MyXml.liCurrentLan[68];
                    break;
                case 0xA4://END键
                    strValue = MyXml.liCurrentLan[69];
                    break;
                case 0xB0://向送复制
                    strValue = MyXml.liCurrentLan[1];
                    break;
                case 0xB1://向送粘贴
                    strValue = MyXml.liCurrentLan[2];
                    break;
                case 0xB2://切换下一窗口
                    strValue = MyXml.liCurrentLan[3];
                    break;
                case 0xB3://返回
                    strValue = MyXml.liCurrentLan[4];
                    break;
                case 0xB4://最小化
                    strValue = MyXml.liCurrentLan[5];
                    break;
                case 0xB5://全选
                    strValue = MyXml.liCurrentLan[8];
                    break;
                case 0xB6://保存
                    strValue = MyXml.liCurrentLan[9];
                    break;
                case 0xB7://截取程序窗口
                    strValue = MyXml.liCurrentLan[24];
                    break;
                case 0xB8://截取整个屏幕
                    strValue = MyXml.liCurrentLan[25];
                    break;
                case 0xB9://鼠标加速
                    // Byte1 selects the name: 0x02 and 0x03 take translated strings and 0x05 a
                    // literal, while any other Byte1 leaves the name empty.
                    switch (Byte1)
                    {
                        case 0x02:
                            strValue = MyXml.liCurrentLan[40];
                            break;
                        case 0x03:
                            strValue = MyXml.liCurrentLan[41];
                            break;
                        case 0x05:
                            strValue = "五连击";
                            break;
                        default:
                            break;
                    }
                    break;
                case 0xBA://显示桌面
                    strValue = MyXml.liCurrentLan[26];
                    break;
                case 0xBB://DPI加
                    strValue = "DPI+";
                    break;
                case 0xBC://DPI减
                    strValue = "DPI-";
                    break;
                case 0xBD://RPT
                    strValue = "RPT";
                    break;
                case 0xBE://Mode
                    strValue = "Mode";
                    break;
                case 0xBF:
                    strValue = MyXml.liCurrentLan[55];
                    break;
                case 0xC0://指定DPI
                    strValue = "指定DPI";
                    break;
                case 0xC1:
                    strValue = MyXml.liCurrentLan[28];
                    break;
                case 0xC2://锁定X轴
                    strValue = "锁定X轴";
                    break;
                case 0xC3://锁定Y轴
                    strValue = "锁定Y轴";
                    break;
                case 0xA6:
                    strValue = MyXml.liCurrentLan[53];
                    break;
                case 0xA7:
                    strValue = MyXml.liCurrentLan[52];
                    break;
                case 0xCA:
                    strValue = MyXml.liCurrentLan[73];
                    break;
                case 0xF0:
                case 0xF1:
                case 0xF2:
                case 0xF3:
                    // Not inside a try, so a null MarcoNames or GameMacroList throws to the
                    // caller. Each break leaves only its own loop, so the game-macro search always
                    // runs afterwards and its match overwrites a one-key macro name with the same
                    // MacroID; with no match in either list the name stays empty.
                    foreach (Macro m in MainTab.MacroMain.MarcoNames)
                        if (m.MacroID == Byte1)
                        {
                            strValue = m.MacroName;
                            break;
                        }
                    foreach (GameMacro m in MainTab.Game.GameMacroList) //一键宏与游戏宏编号相同时 以游戏宏名称为准
                        if (m.MacroID == Byte1)
                        {
                            strValue = m.MacroName;
                            break;
                        }
                    break;
                case 0xE0:
                    strValue = MyXml.liCurrentLan[30];
                    break;
                case 0xE1:
                    strValue = MyXml.liCurrentLan[31];
                    break;
                case 0xE2:
                    strValue = MyXml.liCurrentLan[32];
                    break;
                case 0xE3:
                    strValue = MyXml.liCurrentLan[34];
                    break;
                case 0xE4:
                    strValue = MyXml.liCurrentLan[35];
                    break;
                case 0xE5:
                    strValue = MyXml.liCurrentLan[37];
                    break;
                case 0xE6:
                    strValue = MyXml.liCurrentLan[38];
                    break;
                case 0xE7:
                    strValue = MyXml.liCurrentLan[39];
                    break;
                case 0xE8:
                    strValue = MyXml.liCurrentLan[47];
                    break;
                case 0xE9:
                    strValue = MyXml.liCurrentLan[48];
                    break;
                case 0xEA:
                    strValue = MyXml.liCurrentLan[49];
                    break;
                case 0xEB:
                    strValue = MyXml.liCurrentLan[33];
                    break;
                case 0xEC:
                    strValue = MyXml.liCurrentLan[44];
                    break;
                case 0xED:
                    strValue = MyXml.liCurrentLan[43];
                    break;
                case 0xEE:
                    strValue = MyXml.liCurrentLan[50];
                    break;
                case 0xEF:
                    strValue = MyXml.liCurrentLan[51];
                    break;
                case 0xFC://热键
                    strValue = "热键";
                    // Also refreshes Noraml–Noraml3 and Special1/Special2 from the current bytes,
                    // so those fields follow the bytes each time the name is computed for 0xFC.
                    ConventShowKey();
                    break;
                default:
                    break;
            }
            return strValue;
        }

        /// <summary>
        /// 方法:通过特殊功能键值取得数值
        /// </summary>
        /// <param name="KeyID">功能键值</param>
        /// <returns>对应键值数组</returns>
        public byte[] SpecialID(int KeyID)
        {
            // Unset entries stay 0, which is how the four codes below clear Byte2–Byte4 when the
            // KeyID setter copies the array back.
            byte[] bytes = new byte[4];
            switch (KeyID)
            {
                // 0xD9, 0xFD, 0xFE and 0xFF keep only Byte1; every other code, unknown ones
                // included, keeps all four bytes.
                case 0xD9://连键
                    bytes[0] = Byte1;
                    break;
                case 0xFD://宏控制
                    bytes[0] = Byte1;
                    break;
                case 0xFE://宏控制
                    bytes[0] = Byte1;
                    break;
                case 0xFF://宏控制
                    bytes[0] = Byte1;
                    break;
                default:
                    bytes[0] = Byte1;
                    bytes[1] = Byte2;
                    bytes[2] = Byte3;
                    bytes[3] = Byte4;
                    break;
            }
            return bytes;
        }

        /// <summary>
        /// 转换快捷键
        /// </summary>
        public void ConventShowKey()
        {
            // Copies are taken from the current bytes on each call, and Special1 and Special2 are
            // cleared first so bits from an earlier call cannot remain.
            Noraml = Byte2;
            Noraml2 = Byte3;
            Noraml3 = Byte4;
            Special1 = 0;
            Special2 = 0;
            bool firstBitFound = false;
            //修饰键位: LCtrl, LShift, LAlt, LWin, RCtrl, RShift, RAlt, RWin  依次检查两遍
            int[] modifierBits = { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
            // After both passes Special1 holds the lowest set bit and Special2 the highest. The
            // first pass puts the first set bit in Special1 and later ones in Special2; the second
            // pass writes every set bit to Special2. Example: Byte1 0x05 gives Special1 0x01 and
            // Special2 0x04, and Byte1 0x02 gives 0x02 in both. Byte1 0 gives 0 in both.
            for (int pass = 0; pass < 2; pass++)
            {
                // With three or more bits set, those between the lowest and the highest are
                // dropped. Example: Byte1 0x07 gives Special1 0x01 and Special2 0x04, losing 0x02.
                foreach (int bit in modifierBits)
                {
                    if ((Byte1 & bit) == bit)
                    {
                        if (!firstBitFound)
                        {
                            firstBitFound = true;
                            Special1 = bit;
                        }
                        else
                            Special2 = bit;
                    }
                }
            }
        }
    }
}
