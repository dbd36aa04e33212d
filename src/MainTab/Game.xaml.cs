using G90Pro.Cmd;
using G90Pro.HID;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace G90Pro.MainTab
{
    /// <summary>
    /// Game (recoil) macros of the current profile: each is sent to the mouse as a macro under its
    /// own MacroID (MainWindow.GetGameMacroData) and bound to a key in ShowCmd's gun tab.
    /// Language lines: 77 name, 78 delay, 79 point, 80 count, 81 type, 82 普通压枪, 83 计数压枪,
    /// 84 add; save and delete use 120 and 116.
    /// </summary>
    public partial class Game : UserControl
    {
        /// <summary>
        /// The current profile's game macros, refilled by GetallGameMacro.
        /// </summary>
        public static ObservableCollection<GameMacro> GameMacroList = new ObservableCollection<GameMacro>();

        public Game()
        {
            InitializeComponent();
            lstGame.ItemsSource = GameMacroList;
        }

        public void GameFontSetting()
        {
            colName.Header = labName.Text = MyXml.liCurrentLan[77];
            colDelay.Header = labDelay.Text = MyXml.liCurrentLan[78];
            colPoint.Header = labPoint.Text = MyXml.liCurrentLan[79];
            colCount.Header = labCount.Text = MyXml.liCurrentLan[80];
            colType.Header = labType.Text = MyXml.liCurrentLan[81];
            itemNormal.Content = MyXml.liCurrentLan[82];
            itemCount.Content = MyXml.liCurrentLan[83];
            btnAdd.Text = MyXml.liCurrentLan[84];
            btnSave.Text = MyXml.liCurrentLan[120];
            btnDel.Text = MyXml.liCurrentLan[116];
            FontFamily = MyXml.myFontFamily;
            FontSize = MyXml.GameFontsize;
            // The type column's text comes from the language lines through GameTypeText.
            lstGame.Items.Refresh();
        }

        public void GetallGameMacro()
        {
            SQLManage.GetAllGameList(MainWindow.CurrentProfile, ref GameMacroList);
        }

        private void lstGame_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GameMacro gm = lstGame.SelectedItem as GameMacro;
            if (gm == null) return;
            txtName.Text = gm.MacroName;
            txtDelay.Text = gm.MacroDelay;
            txtPoint.Text = gm.MacroPoint;
            txtCount.Text = gm.MacroCount;
            cmbType.SelectedIndex = (int)gm.MyGameMacroTyoe;
        }

        private void txtNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// The form as a game macro with the given ID; null while a box is empty.
        /// </summary>
        private GameMacro FromForm(int id)
        {
            if (txtName.Text.Trim().Length == 0 || txtDelay.Text.Length == 0
                || txtPoint.Text.Length == 0 || txtCount.Text.Length == 0)
                return null;
            return new GameMacro()
            {
                MacroName = txtName.Text.Trim(),
                MacroID = id,
                MacroDelay = txtDelay.Text,
                MacroPoint = txtPoint.Text,
                MacroCount = txtCount.Text,
                MyGameMacroTyoe = (GameMacroType)cmbType.SelectedIndex
            };
        }

        /// <summary>
        /// The lowest ID from 1 to 100 that no macro on the mouse and no game macro uses, since a
        /// game macro goes to the mouse under its ID; 0 when all are taken.
        /// </summary>
        private static int NewGameMacroID()
        {
            for (int i = 1; i <= 100; i++)
            {
                if (!MacroMain.MarcoNames.Any(m => m.MacroID == i)
                    && !MacroMain.TempGameMacro.Contains(i)
                    && !GameMacroList.Any(g => g.MacroID == i))
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Keys bound to the game macro (KeyID 0xC9, Byte2 = its ID).
        /// </summary>
        private static KeySetting[] BoundKeys(GameMacro gm)
        {
            return MainWindow.MyDirEntity.Key_List.Where(k => k.KeyID == 0xC9 && k.Byte2 == gm.MacroID).ToArray();
        }

        private void btnAdd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            GameMacro gm = FromForm(NewGameMacroID());
            if (gm == null || gm.MacroID == 0) return;
            if (SQLManage.SelectGameMacroInsert(MainWindow.CurrentProfile, gm)
                && SQLManage.SaveGameMacro(MainWindow.CurrentProfile, gm))
            {
                GameMacroList.Add(gm);
                lstGame.SelectedItem = gm;
            }
        }

        private void btnSave_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            GameMacro old = lstGame.SelectedItem as GameMacro;
            if (old == null) return;
            GameMacro gm = FromForm(old.MacroID);
            if (gm == null || !SQLManage.UpdateGameMacro(MainWindow.CurrentProfile, gm)) return;
            GameMacroList[GameMacroList.IndexOf(old)] = gm;
            lstGame.SelectedItem = gm;
            // A key already bound to it takes the new macro's bytes now and gets the macro with
            // the main window's OK.
            KeySetting[] keys = BoundKeys(gm);
            foreach (KeySetting item in keys)
                gm.BindKey(item);
            if (keys.Length > 0)
                OutBuffClass.IsGameMacro = true;
        }

        /// <summary>
        /// The macro is deleted on the mouse too, as a replaced macro is. Keys bound to it go back to
        /// their default function, as MacroMain does for a deleted macro, and are sent and saved at
        /// once.
        /// </summary>
        private void btnDel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            GameMacro gm = lstGame.SelectedItem as GameMacro;
            if (gm == null || !SQLManage.DelGameMacro(MainWindow.CurrentProfile, gm)) return;
            GameMacroList.Remove(gm);
            new OutBuffClass().DelMacroNoDefault(gm.MacroID, MainWindow.MyHID);
            KeySetting[] keys = BoundKeys(gm);
            foreach (KeySetting item in keys)
            {
                item.Byte1 = 0;
                item.Byte2 = 0;
                item.Byte3 = 0;
                item.Byte4 = 0;
                item.DefaultKey = true;
            }
            if (keys.Length > 0)
            {
                OutBuffClass.Apply(MainWindow.MyDirEntity, MainWindow.MyHID);
                SQLManage.SaveData(MainWindow.MyDirEntity, SQLManage.SaveType.MainWin, MainWindow.CurrentProfile);
            }
        }
    }

    /// <summary>
    /// A GameMacroType as its language line (82 + its value).
    /// </summary>
    public class GameTypeText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MyXml.liCurrentLan[82 + (int)(GameMacroType)value];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
