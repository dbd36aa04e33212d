using G90Pro.Cmd;
using G90Pro.MainTab;
using G90Pro.子界面;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace G90Pro.CmdTab
{
    /// <summary>
    /// ShowCmd's gun tab: the game macros to choose from. The chosen one's MacroID is kept in
    /// ShowCmd.Byte1, 0 with none chosen, which ShowCmd's OK sends or turns into an exit.
    /// </summary>
    public partial class GameMacroSetting : UserControl
    {
        public GameMacroSetting()
        {
            InitializeComponent();
            listGame.ItemsSource = Game.GameMacroList;
        }

        /// <summary>
        /// Marks the game macro with this ID (the key's Byte2), if there is one.
        /// </summary>
        public void Bind(int gameMacroId)
        {
            listGame.SelectedItem = Game.GameMacroList.FirstOrDefault(m => m.MacroID == gameMacroId);
            Pick();
        }

        private void Pick()
        {
            GameMacro gm = listGame.SelectedItem as GameMacro;
            ShowCmd.Byte1 = gm == null ? 0 : gm.MacroID;
        }

        private void listGame_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Pick();
        }

        /// <summary>
        /// Reached through its tab header, the tab takes over Byte1 from the tab shown before.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible) Pick();
        }
    }
}
