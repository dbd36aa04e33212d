using System.Windows;
using System.Windows.Media;
using G90Pro.Control;

namespace BrivoLor
{
    /// <summary>
    /// SmallIconButton with its text as a dependency property (so it can be the target of a
    /// binding), the key ID it stands for, and a recording-state flag.
    /// </summary>
    public class imageButton : SmallIconButton
    {
        // Plain faces for buttons that are given no images of their own (most are), so they can
        // be seen and clicked: an Image with no Source draws nothing and takes no mouse input.
        private static readonly ImageSource FaceUp = Face(0x4A);
        private static readonly ImageSource FaceDisable = Face(0x2A);

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(imageButton),
            new PropertyMetadata("", (d, e) => ((imageButton)d).ShowText((string)e.NewValue)));

        public static readonly DependencyProperty KeyIDProperty = DependencyProperty.Register("KeyID", typeof(byte), typeof(imageButton),
            new PropertyMetadata((byte)0));

        public imageButton()
        {
            ImageUp = FaceUp;
            ImageDisable = FaceDisable;
        }

        /// <summary>
        /// Kept in TextProperty; every change, from code or from a binding, is shown on the label
        /// through SmallIconButton's Text.
        /// </summary>
        public override string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public byte KeyID
        {
            get { return (byte)GetValue(KeyIDProperty); }
            set { SetValue(KeyIDProperty, value); }
        }

        /// <summary>
        /// The macro page's recording state: it records mouse input only while btnStart's or
        /// btnInsert's is true.
        /// </summary>
        public bool StartButton { get; set; }

        private void ShowText(string text)
        {
            base.Text = text;
        }

        private static ImageSource Face(byte grey)
        {
            var face = new DrawingImage(new GeometryDrawing(new SolidColorBrush(Color.FromRgb(grey, grey, grey)), null,
                new RectangleGeometry(new Rect(0, 0, 8, 8), 1, 1)));
            face.Freeze();
            return face;
        }
    }
}
