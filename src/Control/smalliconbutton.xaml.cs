/*
 * Image button with separate pictures for up, hover, pressed and disabled, plus a label whose
 * text, font, size, colour and margin are pushed straight into labelBtn. Mouse handlers swap the
 * displayed image and track a press in isClicking. click is raised only when the left button goes
 * down and up on the image without the pointer leaving in between. While IsEnable is false, every
 * mouse handler does nothing and the disabled image stays shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace G90Pro.Control
{
    /// <summary>
    /// SmallIconButton.xaml 的交互逻辑
    /// </summary>
    public partial class SmallIconButton : UserControl
    {
        
        /// <summary>
        /// Raised with null EventArgs, so handlers must not read e.
        /// </summary>
        public event EventHandler click;
        
        private bool isEnable = true;
        private ImageSource imageUp = null;
        private ImageSource imageHover = null;
        private ImageSource imageDown = null;
        private ImageSource imageDisable = null;
        private string text = "";
        
        /// <summary>
        /// True from a left press on the image until release or mouse leave. It keeps a release
        /// that began elsewhere from counting as a click.
        /// </summary>
        private bool isClicking = false;

        public SmallIconButton()
        {
            InitializeComponent();
        }

        public bool IsEnable {
            get
            {
                return isEnable;
            }
            set
            {
                isEnable = value;
                // Disabling shows imageDisable, and enabling shows imageUp, whatever the pointer
                // is doing.
                if (!isEnable)
                {
                    imageBtn.Source = imageDisable;
                }
                else
                {
                    imageBtn.Source = imageUp;
                }
            }
        }

        public ImageSource ImageUp
        {
            get
            {
                return imageUp;
            }
            set
            {
                imageUp = value;
                // The new image shows at once, even while disabled and showing imageDisable.
                imageBtn.Source = imageUp;
            }
        }

        public ImageSource ImageHover
        {
            get
            {
                return imageHover;
            }
            set
            {
                imageHover = value;
            }
        }

        public ImageSource ImageDown
        {
            get
            {
                return imageDown;
            }
            set
            {
                imageDown = value;
            }
        }

        public ImageSource ImageDisable
        {
            get
            {
                return imageDisable;
            }
            set
            {
                imageDisable = value;
            }
        }

        public Thickness myThickness
        {
            get { return MyThickness; }
            // The value is copied into labelBtn.Margin. Reading it back returns the stored copy,
            // not the label's current margin.
            set { MyThickness = value;
            labelBtn.Margin = MyThickness;
            }
        }
        private Thickness MyThickness;
        public virtual string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;             
                labelBtn.Content = text;
            }
        }

        

        public FontFamily TextFamily
        {
            get
            {
                return textFamily;
            }
            set
            {
                textFamily = value;
                labelBtn.FontFamily = textFamily;
            }
        }

        public double TextSize
        {
            get
            {
                return textSize;
            }
            set
            {
                textSize = value;
                labelBtn.FontSize = textSize;
            }
        }

        public Brush TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                labelBtn.Foreground = textColor;
            }
        }
        private FontFamily textFamily;
        private double textSize ;
        private Brush textColor { get; set; }
        private void imageBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isEnable)
            {
                // With no hover image set, the current image stays.
                if (imageHover != null)
                {
                    imageBtn.Source = imageHover;

                }
            }
        }

        private void imageBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isEnable)
            {
                isClicking = true;
                if (imageDown != null)
                {
                    imageBtn.Source = imageDown;
                }
            }
        }

        private void imageBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isEnable)
            {
                // Only a release that follows a press on this image counts as a click.
                if (isClicking)
                {
                    isClicking = false;
                    // After a click the image returns to imageUp, not imageHover, even though the
                    // pointer is still over it.
                    imageBtn.Source = imageUp;
                    if (click != null)
                        click(this, null);
                }
            }
        }

        private void imageBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isEnable)
            {
                // Leaving cancels a pending press, so releasing outside the image raises no click.
                isClicking = false;
                imageBtn.Source = imageUp;
            }
        }

    }
}
