/*
 * Label control whose Text is stored and copied into btn.Content when set.
 */
using System.Windows;
using System.Windows.Controls;

namespace G90Pro.Control {
    /// <summary>
    /// TextBlackEx.xaml 的交互逻辑
    /// </summary>
    public partial class TextBlackEx : UserControl {

        private string text = "";
        public TextBlackEx() {
            InitializeComponent();
        }

        public string Text {
            get { return text; }
            // The setter is the only path that updates btn, so changing btn.Content directly
            // leaves Text stale.
            set {
                text = value;
                btn.Content = text;
            }
        }

    }
}
