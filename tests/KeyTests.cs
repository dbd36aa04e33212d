using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using G90Pro.Cmd;
using G90Pro.HID;
using Xunit;

namespace Tests
{
    public class KeyTests
    {
        /// <summary>
        /// A key as ShowCmd's OK leaves it: bytes first, then KeyID. KeyID's setter names the key
        /// through MyXml (WPF), so the ID goes into the field that setter stores it in.
        /// </summary>
        static KeySetting Key(byte id, byte b1 = 0, byte b2 = 0, byte b3 = 0, byte b4 = 0)
        {
            var k = new KeySetting { Byte1 = b1, Byte2 = b2, Byte3 = b3, Byte4 = b4 };
            typeof(KeySetting).GetField("keyID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(k, id);
            return k;
        }

        [Fact]
        public void EachPanelsKeyGoesToTheMouseAndTheKeyboardComboComesBack()
        {
            // Keyboard panel: LCtrl and LShift (0x01 | 0x02), then A and F1 as device codes.
            byte a = (byte)ConvertKey.mapkey(0x41), f1 = (byte)ConvertKey.mapkey(0x70);
            var en = new DriverEntity { Light_Setting = new LightSetting { ColorBuff = new byte[21] } };
            en.Key_List.Add(Key(0xBA));            // mouse: wheel lock
            en.Key_List.Add(Key(0x92));            // media: mute
            en.Key_List.Add(Key(0xB9, 3));         // hot key: triple click
            en.Key_List.Add(Key(0xFC, 0x03, a, f1));
            var hid = new RecordingHid();

            OutBuffClass.Apply(en, hid);

            Assert.Equal(new byte[] { 0xBA, 0, 0, 0, 0, 0x92, 0, 0, 0, 0, 0xB9, 3, 0, 0, 0, 0xFC, 3, 4, 0x3A, 0 },
                hid.Sent[1].Skip(7).Take(20));
            // What the key page reads back from the mouse ticks the same boxes: both modifiers,
            // then A and F1 as the keys they were.
            var back = new KeySetting { Byte1 = 3, Byte2 = a, Byte3 = f1 };
            back.ConventShowKey();
            Assert.Equal(new[] { 0x01, 0x02 }, new[] { back.Special1, back.Special2 });
            Assert.Equal(new[] { 0x41, 0x70 }, new[] { ConvertKey.Dekey(back.Noraml), ConvertKey.Dekey(back.Noraml2) });
            // Changed to a hot key with no modifier, it shows none of the earlier ones.
            back.Byte1 = 0;
            back.ConventShowKey();
            Assert.Equal(new[] { 0, 0 }, new[] { back.Special1, back.Special2 });
        }

        [Fact]
        public void GameMacroIsStoredForItsProfileChangedAndDeleted()
        {
            TestDb.Fresh();
            var gm = new GameMacro { MacroName = "AK", MacroID = 3, MacroDelay = "20", MacroPoint = "5", MacroCount = "300", MyGameMacroTyoe = GameMacroType.计数压枪 };
            var list = new ObservableCollection<GameMacro>();

            Assert.True(SQLManage.SelectGameMacroInsert("PROFILE1", gm) && SQLManage.SaveGameMacro("PROFILE1", gm));
            Assert.False(SQLManage.SelectGameMacroInsert("PROFILE1", gm));
            SQLManage.GetAllGameList("PROFILE1", ref list);
            GameMacro read = Assert.Single(list);
            Assert.Equal(("AK", 3, "20", "5", "300", GameMacroType.计数压枪),
                (read.MacroName, read.MacroID, read.MacroDelay, read.MacroPoint, read.MacroCount, read.MyGameMacroTyoe));
            SQLManage.GetAllGameList("OTHER", ref list);
            Assert.Empty(list);

            gm.MacroName = "M4";
            Assert.True(SQLManage.UpdateGameMacro("PROFILE1", gm));
            SQLManage.GetAllGameList("PROFILE1", ref list);
            Assert.Equal("M4", Assert.Single(list).MacroName);
            Assert.True(SQLManage.DelGameMacro("PROFILE1", gm));
            SQLManage.GetAllGameList("PROFILE1", ref list);
            Assert.Empty(list);
        }

        [Fact]
        public void AKeyBoundToAGameMacroTakesTheBytesOfItsChangedType()
        {
            // Bound as 普通压枪 (240), the macro becomes 计数压枪 with a count of 300: the key sent
            // must say 243 and carry the count, high byte then low.
            var en = new DriverEntity { Light_Setting = new LightSetting { ColorBuff = new byte[21] } };
            en.Key_List.Add(Key(0xC9, 240, 3));
            var gm = new GameMacro { MacroID = 3, MacroCount = "300", MyGameMacroTyoe = GameMacroType.计数压枪 };
            var hid = new RecordingHid();

            gm.BindKey(en.Key_List[0]);
            OutBuffClass.Apply(en, hid);

            Assert.Equal(new byte[] { 0xC9, 243, 3, 1, 44 }, hid.Sent[1].Skip(7).Take(5));
            gm.MyGameMacroTyoe = GameMacroType.普通压枪;
            gm.BindKey(en.Key_List[0]);
            Assert.Equal((240, 3), (en.Key_List[0].Byte1, en.Key_List[0].Byte2));
        }

        [Fact]
        public void KeyCodesBecomeDeviceCodesAndBack()
        {
            // Letters, digits, F-keys and the rest become the device's codes: A 0x04, 1 0x1E,
            // 0 0x27, Enter 0x28, Esc 0x29, F1 0x3A, Right 0x4F; modifiers go through ToIndex.
            Assert.Equal(new[] { 0x04, 0x1E, 0x27, 0x28, 0x29, 0x3A, 0x4F },
                new byte[] { 0x41, 0x31, 0x30, 0x0D, 0x1B, 0x70, 0x27 }.Select(k => ConvertKey.mapkey(k)));
            Assert.Equal(new[] { 0xE0, 0xE1, 0xE2, 0xE3, 0xE4, 0xE5, 0xE6, 0xE7, 0x04 },
                new byte[] { 0xA2, 0xA0, 0xA4, 0x5B, 0xA3, 0xA1, 0xA5, 0x5C, 0x41 }.Select(k => ConvertKey.ToIndex(k)));
            // Every key code with a device code comes back from it; the rest have none (0).
            var mapped = Enumerable.Range(0, 256).Where(k => ConvertKey.ToIndex((byte)k) != 0).ToList();
            Assert.Equal(104, mapped.Count);
            Assert.All(mapped, k => Assert.Equal(k, ConvertKey.Dekey(ConvertKey.ToIndex((byte)k))));
            Assert.Equal(0, ConvertKey.mapkey(0x10));
            Assert.Equal(0, ConvertKey.Dekey(0));
        }

        [Fact]
        public void ModifierBitsNameOneModifierEach()
        {
            Assert.Equal(new[] { "LCtrl", "LShift", "LAlt", "LWin", "RCtrl", "RShift", "RAlt", "RWin" },
                Enumerable.Range(0, 8).Select(i => ConvertKey.SettingSpecial(1 << i)));
            Assert.Equal("None", ConvertKey.SettingSpecial(0x03));
        }
    }
}
