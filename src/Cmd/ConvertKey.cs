/*
 * Converts key codes in both directions between the keyCode values that ToIndex and mapkey take
 * and the deviceCode values that Dekey takes; it also turns modifier bits into names and macro
 * text into bytes. ToIndex is the entry point one way: codes listed in SpecialKey go through
 * ConvertToSpecialIndex, all others through mapkey, and a code neither knows becomes 0. Dekey maps
 * results back, covering both mapkey's arithmetic ranges and the 0xE0–0xE7 results of
 * ConvertToSpecialIndex. Every method is static, and the only shared state is the public, mutable
 * SpecialKey list, which ToIndex reads on each call.
 */
using System;
using System.Collections.Generic;

namespace G90Pro.Cmd
{
    public class ConvertKey
    {
        /// <summary>
        /// 比对特殊索引数组
        /// </summary>
        public static List<int> SpecialKey = new List<int>() { 0x5B, 0x5C, 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 };

        /// <summary>
        /// 方法:转换为特殊功能索引
        /// </summary>
        /// <param name="keyCode">键值</param>
        /// <returns>返回特殊功能索引</returns>
        public static byte ConvertToSpecialIndex(byte keyCode)
        {
            // Stays 0 for any keyCode outside the eight cases, so a code added to SpecialKey
            // without a matching case here maps to 0.
            byte specialIndex = 0;
            // Each of the eight codes maps to a distinct value from 0xE0 to 0xE7, which is what
            // lets Dekey undo it case by case. Example: 0xA0 returns 0xE1, and Dekey(0xE1) returns
            // 0xA0.
            switch (keyCode)
            {
                case 0x5B:
                    return specialIndex = 0xE3;
                case 0x5C:
                    return specialIndex = 0xE7;
                case 0xA0:
                    return specialIndex = 0xE1;
                case 0xA1:
                    return specialIndex = 0xE5;
                case 0xA2:
                    return specialIndex = 0xE0;
                case 0xA3:
                    return specialIndex = 0xE4;
                case 0xA4:
                    return specialIndex = 0xE2;
                case 0xA5:
                    return specialIndex = 0xE6;
            }
            return specialIndex;
        }

        /// <summary>
        /// 设置特殊功能
        /// </summary>
        /// <param name="modifier">数字</param>
        /// <returns>对应按键</returns>
        public static string SettingSpecial(int modifier)
        {
            // modifier must be a single modifier bit, as Special1 and Special2 hold. Combined bits
            // such as 0x03 give "None".
            string Value = string.Empty;
            // Each bit from 0x01 to 0x80 has its own name, in the same bit order as the
            // modifierBits array in KeySetting.ConventShowKey; 0, negative values and values above
            // 0xFF also fall to default and give "None".
            switch (modifier)
            {
                case 0x02:
                    Value = "LShift";
                    break;
                case 0x01:
                    Value = "LCtrl";
                    break;
                case 0x08:
                    Value = "LWin";
                    break;
                case 0x04:
                    Value = "LAlt";
                    break;
                case 0x40:
                    Value = "RAlt";
                    break;
                case 0x80:
                    Value = "RWin";
                    break;
                case 0x10:
                    Value = "RCtrl";
                    break;
                case 0x20:
                    Value = "RShift";
                    break;
                default:
                    Value = "None";
                    break;
            }
            return Value;
        }

        /// <summary>
        /// 方法:将编号转换为索引
        /// </summary>
        /// <param name="code">键值数据</param>
        /// <returns>索引数</returns>
        public static int ToIndex(byte code)
        {
            //将数据转为字节加入列表
            byte index = 0;
            // SpecialKey is checked first because mapkey has no case for any of these eight codes,
            // so without this branch they would all become 0. Example: 0xA2 goes to
            // ConvertToSpecialIndex and gives 0xE0.
            if (SpecialKey.Exists(var => var == code))
            {
                index = ConvertToSpecialIndex(code);
            }
            else
            {
                // Every value mapkey can return is at most 0x65, so the cast to byte keeps it
                // unchanged. Example: 0x41 gives 0x04, and a code with no case gives 0.
                index = (byte)mapkey(code);
            }
            return index;
        }

        /// <summary>
        /// Converts a keyCode that is not in SpecialKey: three contiguous ranges are shifted by a
        /// fixed offset, everything else is looked up in the switch, and a code with no case
        /// returns 0. Dekey applies the opposite offsets, so each range round-trips.
        /// </summary>
        public static int mapkey(byte keyCode)
        {
            byte Over = 0;
            int key = 0;
            // Holds for 0x41 through 0x5A inclusive. Example: 0x41 (65) minus 61 is 4, giving
            // 0x04; 0x5A (90) gives 29, 0x1D.
            if (keyCode <= 0x5A && !(keyCode < 0x41))   //A-Z
            {
                return Over = Convert.ToByte(keyCode - 61);
            }
            else if (keyCode <= 0x39 && !(keyCode < 0x31))  //1-9
            {
                // Covers 0x31 through 0x39 only; 0x30 is outside this range and reaches the switch
                // instead. Example: 0x31 (49) minus 19 is 30, giving 0x1E; 0x39 gives 0x26.
                return Over = Convert.ToByte(keyCode - 19);
            }
            else if (keyCode <= 0x7B && !(keyCode < 0x70)) //F1-F12
            {
                // Covers 0x70 through 0x7B. Example: 0x70 (112) minus 54 is 58, giving 0x3A; 0x7B
                // (123) gives 69, 0x45. Inputs are never below the offset here, so Convert.ToByte
                // cannot overflow.
                return Over = Convert.ToByte(keyCode - 54);
            }
            else
            {
                // No case value falls inside the three ranges above, so every case is reachable; a
                // code without a case leaves Over at 0.
                switch (keyCode)
                {
                    case 0x90:
                        Over = 0x53;
                        break;
                    case 0x6F:
                        Over = 0x54;
                        break;
                    case 0x2C:
                        Over = 0x46;
                        break;
                    case 0x2D:
                        Over = 0x49;
                        break;
                    case 0x24:
                        Over = 0x4A;
                        break;
                    case 0x21:
                        Over = 0x4B;
                        break;
                    case 0x2E:
                        Over = 0x4C;
                        break;
                    case 0x23:
                        Over = 0x4D;
                        break;
                    case 0x22:
                        Over = 0x4E;
                        break;
                    case 0x27:
                        Over = 0x4F;
                        break;
                    case 0x25:
                        Over = 0x50;
                        break;
                    case 0x28:
                        Over = 0x51;
                        break;
                    case 0x26:
                        Over = 0x52;
                        break;
                    case 0x6A:
                        Over = 0x55;
                        break;
                    case 0x6D:
                        Over = 0x56;
                        break;
                    case 0x6B:
                        Over = 0x57;
                        break;
                    case 0x61:
                        Over = 0x59;
                        break;
                    case 0x62:
                        Over = 0x5A;
                        break;
                    case 0x63:
                        Over = 0x5B;
                        break;
                    case 0x64:
                        Over = 0x5C;
                        break;
                    case 0x65:
                        Over = 0x5D;
                        break;
                    case 0x66:
                        Over = 0x5E;
                        break;
                    case 0x67:
                        Over = 0x5F;
                        break;
                    case 0x68:
                        Over = 0x60;
                        break;
                    case 0x69:
                        Over = 0x61;
                        break;
                    case 0x60:
                        Over = 0x62;
                        break;
                    case 0x6E:
                        Over = 0x63;
                        break;
                    case 0x1B:
                        Over = 0x29;
                        break;
                    case 0xC0:
                        Over = 0x35;
                        break;
                    case 0x09:
                        Over = 0x2B;
                        break;
                    case 0x14:
                        Over = 0x39;
                        break;
                    case 0x5D:
                        Over = 0x65;
                        break;
                    case 0x20:
                        Over = 0x2C;
                        break;
                    case 0x08:
                        Over = 0x2A;
                        break;
                    case 0xBB:
                        Over = 0x2E;
                        break;
                    case 0xBD:
                        Over = 0x2D;
                        break;
                    // 0x30 maps to 0x27, just past the 0x1E–0x26 results of the digit range, and
                    // Dekey maps 0x27 back to 0x30.
                    case 0x30:
                        Over = 0x27;
                        break;
                    case 0xDB:
                        Over = 0x2F;
                        break;
                    case 0xDD:
                        Over = 0x30;
                        break;
                    case 0x0D:
                        Over = 0x28;
                        break;
                    case 0x6c:
                        Over = 0x58;
                        break;
                    case 0xBA:
                        Over = 0x33;
                        break;
                    case 0xDE:
                        Over = 0x34;
                        break;
                    case 0xDC:
                        Over = 0x31;
                        break;
                    case 0xBC:
                        Over = 0x36;
                        break;
                    case 0xBE:
                        Over = 0x37;
                        break;
                    case 0xBF:
                        Over = 0x38;
                        break;
                    case 0x91:
                        Over = 0x47;
                        break;
                    case 0x13:
                        Over = 0x48;
                        break;
                }
                // key starts at 0, so the OR only widens Over to int and the result equals Over.
                key |= Over;
                return key;
            }

        }

        /// <summary>
        /// The three ranges undo mapkey's offsets and the 0xE0–0xE7 cases give back the eight
        /// SpecialKey codes; the remaining codes are looked up one by one, and a deviceCode with no
        /// case returns 0.
        /// </summary>
        public static int Dekey(int deviceCode)
        {
            byte Over = 0;
            int key = 0;
            // Undoes mapkey's A-Z offset: 0x04 plus 61 is 65, giving 0x41, and 0x1D gives 0x5A.
            // The range is checked before Convert.ToByte, so the sum always fits in a byte.
            if (deviceCode <= 0x1D && !(deviceCode < 0x04))   //A-Z
            {
                return Over = Convert.ToByte(deviceCode + 61);
            }
            else if (deviceCode <= 0x26 && !(deviceCode < 0x1E))  //1-9
            {
                // Example: 0x1E (30) plus 19 is 49, giving 0x31; 0x26 gives 0x39.
                return Over = Convert.ToByte(deviceCode + 19);
            }
            else if (deviceCode <= 0x45 && !(deviceCode < 0x3A)) //F1-F12
            {
                // Example: 0x3A (58) plus 54 is 112, giving 0x70; 0x45 gives 0x7B.
                return Over = Convert.ToByte(deviceCode + 54);
            }
            else
            {
                // Unlike mapkey's parameter, deviceCode is an int, so values below 0 or above 0xFF
                // reach this switch and, having no case, return 0.
                switch (deviceCode)
                {
                    case 0x53:
                        Over = 0x90;
                        break;
                    case 0x54:
                        Over = 0x6F;
                        break;
                    case 0x46:
                        Over = 0x2C;
                        break;
                    case 0x49:
                        Over = 0x2D;
                        break;
                    case 0x4A:
                        Over = 0x24;
                        break;
                    case 0x4B:
                        Over = 0x21;
                        break;
                    case 0x4C:
                        Over = 0x2E;
                        break;
                    case 0x4D:
                        Over = 0x23;
                        break;
                    case 0x4E:
                        Over = 0x22;
                        break;
                    case 0x4F:
                        Over = 0x27;
                        break;
                    case 0x50:
                        Over = 0x25;
                        break;
                    case 0x51:
                        Over = 0x28;
                        break;
                    case 0x52:
                        Over = 0x26;
                        break;
                    case 0x55:
                        Over = 0x6A;
                        break;
                    case 0x56:
                        Over = 0x6D;
                        break;
                    case 0x57:
                        Over = 0x6B;
                        break;
                    case 0x59:
                        Over = 0x61;
                        break;
                    case 0x5A:
                        Over = 0x62;
                        break;
                    case 0x5B:
                        Over = 0x63;
                        break;
                    case 0x5C:
                        Over = 0x64;
                        break;
                    case 0x5D:
                        Over = 0x65;
                        break;
                    case 0x5E:
                        Over = 0x66;
                        break;
                    case 0x5F:
                        Over = 0x67;
                        break;
                    case 0x60:
                        Over = 0x68;
                        break;
                    case 0x61:
                        Over = 0x69;
                        break;
                    case 0x62:
                        Over = 0x60;
                        break;
                    case 0x63:
                        Over = 0x6E;
                        break;
                    case 0x29:
                        Over = 0x1B;
                        break;
                    case 0x35:
                        Over = 0xC0;
                        break;
                    case 0x2B:
                        Over = 0x09;
                        break;
                    case 0x39:
                        Over = 0x14;
                        break;
                    case 0x65:
                        Over = 0x5D;
                        break;
                    case 0x2C:
                        Over = 0x20;
                        break;
                    case 0x2A:
                        Over = 0x08;
                        break;
                    case 0x2E:
                        Over = 0xBB;
                        break;
                    case 0x2D:
                        Over = 0xBD;
                        break;
                    case 0x27:
                        Over = 0x30;
                        break;
                    case 0x2F:
                        Over = 0xDB;
                        break;
                    case 0xDD:
                        Over = 0x30;
                        break;
                    case 0x28:
                        Over = 0x0D;
                        break;
                    case 0x58:
                        Over = 0x6c;
                        break;
                    case 0x33:
                        Over = 0xBA;
                        break;
                    case 0x34:
                        Over = 0xDE;
                        break;
                    case 0x31:
                        Over = 0xDC;
                        break;
                    case 0x36:
                        Over = 0xBC;
                        break;
                    case 0x37:
                        Over = 0xBE;
                        break;
                    case 0x38:
                        Over = 0xBF;
                        break;
                    case 0x47:
                        Over = 0x91;
                        break;
                    case 0x48:
                        Over = 0x13;
                        break;
                    case 0x30:
                        Over = 0xDD;
                        break;
                    // These eight cases undo ConvertToSpecialIndex. Example: 0xE3 returns 0x5B,
                    // the code that ConvertToSpecialIndex(0x5B) turned into 0xE3.
                    case 0xE3:
                        Over = 0x5B;
                        break;
                    case 0xE7:
                        Over = 0x5C;
                        break;
                    case 0xE1:
                        Over = 0xA0;
                        break;
                    case 0xE5:
                        Over = 0xA1;
                        break;
                    case 0xE0:
                        Over = 0xA2;
                        break;
                    case 0xE4:
                        Over = 0xA3;
                        break;
                    case 0xE2:
                        Over = 0xA4;
                        break;
                    case 0xE6:
                        Over = 0xA5;
                        break;
                    case 0x64:
                        Over = 0xE2;
                        break;
                    case 0x32:
                        Over = 0xDC;
                        break;
                }
                key |= Over;
                return key;
            }
        }

        /// <summary>
        /// 将宏转为byte
        /// </summary>
        /// <param name="text">宏</param>
        /// <returns></returns>
        public static byte[] Changecode(string text)
        {
            // Each character becomes its UTF-16 code unit, high byte first, in a fixed 30-byte
            // buffer, so up to 15 characters fit and a longer trimmed text is cut there; null
            // text throws at Trim. Unused bytes stay 0.
            // Example: "A1" gives 00 41 00 31.
            byte[] Array = new byte[30];
            //清除多余的空格  
            string Value = text.Trim();
            // Empty or whitespace-only text leaves all 30 bytes zero, the same as an unused tail.
            if (!string.IsNullOrEmpty(Value))
            {
                // The i < 15 bound keeps the highest index written at 29, the last slot of the
                // buffer. A character outside the Basic Multilingual Plane is two UTF-16 units and
                // so takes two of the 15 slots.
                for (int i = 0; i < Value.Length && i < 15; i++)
                {
                    //字符通过编码值转为两个字节
                    int c = Value[i];
                    // c is a 16-bit code unit, so shifting right by 8 leaves its high byte, and
                    // the cast on the next line keeps only its low byte.
                    Array[i * 2] = (byte)(c >> 8);
                    Array[i * 2 + 1] = (byte)c;
                }
            }
            return Array;
        }
    }
}
