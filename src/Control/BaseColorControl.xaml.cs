/*
 * A color-swatch control that raises ColorChanged when the left button is released over a swatch.
 * The press is swallowed, and the release passes the RadioButton that sent it to subscribers.
 */
using System.Windows;
using System.Windows.Controls;
using G90Pro.Help;
using System;
using Newtonsoft.Json;

namespace G90Pro.Control
{
	public partial class BaseColorControl : UserControl
	{


        public event EventHandler ColorChanged;

        public BaseColorControl()
        {
            this.InitializeComponent();
        }

        protected virtual void OnColorChanged(EventArgs e,RadioButton sb)
        {
            EventHandler handler = ColorChanged;
            if (handler != null)
            {
                handler(sb, e);
            }
        }

        /// <summary>
        /// Marking the tunnelling press as handled also marks the matching bubbling press, so the
        /// button's own press handling does not run.
        /// </summary>
        private void Border_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //触发一次
					e.Handled = true;
        }

        private void Border_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //弹起后 讲触发此颜色块的名字
            RadioButton r = sender as RadioButton;
            // The sender is cast with 'as', so a sender that is not a RadioButton reaches
            // subscribers as null.
            OnColorChanged(EventArgs.Empty, r);
        }
    }

}
