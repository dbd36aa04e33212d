using System.Windows.Controls;

namespace G90Pro.Control
{
    /// <summary>
    /// A large tile of the advanced page; its owner handles the mouse events.
    /// </summary>
    public partial class BigIconButton : UserControl
    {
        public BigIconButton()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)labelBtn.Content; }
            set { labelBtn.Content = value; }
        }
    }
}
