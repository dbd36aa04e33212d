/*
 * Shows the mouse's buttons as main imageButtons plus numbered badge buttons, and opens the
 * ShowCmd dialog for the one clicked. Every button's Tag, set once by btnIndex, is its 1-based
 * slot in DriverEntity.Key_List, so slot n is read as Key_List[n-1] by the bindings, the click
 * handler and the main-button hover handler. KeyMainShow stores the entity and binds the main
 * buttons to it, and it must run before a click or the click reads the default entity. Hovering a
 * main button swaps its badge image, and hovering a badge, matched by Name, swaps its main
 * button's image.
 */
using G90Pro.Cmd;
using G90Pro.Control;
using G90Pro.Help;
using G90Pro.子界面;
using BrivoLor;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace G90Pro.MainTab
{
    /// <summary>
    /// KeyMain.xaml 的交互逻辑
    /// </summary>
    public partial class KeyMain : UserControl
    {
        public KeyMain()
        {
            InitializeComponent();
            // Tags can only be assigned after InitializeComponent has created the named buttons,
            // and everything that later turns a Tag into a slot relies on this having run.
            btnIndex();
        }
        /// <summary>
        /// Replaced by KeyMainShow; until then it is a fresh DriverEntity, and BingdingData and
        /// ShowCmdFuc index its Key_List directly.
        /// </summary>
        public DriverEntity MyDriverEntity = new DriverEntity();
        public void btnIndex()
        {

            // Tags 4 and 5 are crossed: btnBack holds slot 4 and btnForward slot 5, and badge
            // btn_no4 carries slot 5 so it pairs with btnForward while btn_no5 pairs with btnBack.
            // Badges 6 to 9 likewise carry slots 9, 8, 6 and 7. Changing one tag means changing
            // the matching Key_List index in BingdingData and the matching case in the hover
            // switches.
            btnLeft.Tag = 1;
            btnRight.Tag = 2;
            btnMid.Tag = 3;
            btnForward.Tag = 5;
            btnBack.Tag = 4;
            btnDpiIncrease.Tag = 9;
            btnDpiReduce.Tag = 8;
            btnRollerUp.Tag = 6;
            btnRollerDown.Tag = 7;
            btn_no1.Tag = 1;
            btn_no2.Tag = 2;
            btn_no3.Tag = 3;
            btn_no4.Tag = 5;
            btn_no5.Tag = 4;
            btn_no6.Tag = 9;
            btn_no7.Tag = 8;
            btn_no8.Tag = 6;
            btn_no9.Tag = 7;
        }
        public void KeyMainShow(DriverEntity en)
        {
            MyDriverEntity = en;
            BingdingData();
        }
        public void SettingLogo(string Name)
        {
            // SiteOfOrigin resolves the file under DataFile/Resources beside the application's
            // launch location rather than from an embedded resource, and Name is appended
            // unchanged, so it must be the full file name.
            this.MouseLogo.Source = new BitmapImage(new Uri(@"pack://SiteOfOrigin:,,,/DataFile/Resources/" + Name));
        }
        /// <summary>
        /// 自定义按键界面加载
        /// </summary>
        public void SettingKey(string keylist)
        {
            // Entry i of the comma list drives panel child i, so the list needs at least as many
            // entries as the panel has children or keys[i] throws IndexOutOfRangeException.
            // Children that aren't imageButtons still use up their entry.
            var keys = keylist.Split(',');
            for (int i = 0; i < panel.Children.Count; i++) 
            {
                if (panel.Children[i] is imageButton)
                {
                    imageButton btn = panel.Children[i] as imageButton;
                    // "0" hides the button and an entry equal to its Tag shows it, while any other
                    // value leaves its visibility as it was. For a child whose Tag is 3, "3" shows
                    // it, "0" hides it and "7" changes nothing.
                    if (keys[i] == "0") 
                        btn.Visibility = Visibility.Hidden;
                    if(btn.Tag.ToString() == keys[i])
                        btn.Visibility = Visibility.Visible;
                }
            }


        }
        public void BingdingData()
        {
            // Each main button is tied to the KeySetting at index Tag−1, e.g. btnForward (Tag 5)
            // to Key_List[4]. This block passes KeyName with Text and the next block passes KeyID
            // with KeyIDProperty, and Key_List needs at least nine entries.
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[0], "KeyName", btnLeft, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[1], "KeyName", btnRight, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[2], "KeyName", btnMid, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[4], "KeyName", btnForward, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[3], "KeyName", btnBack, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[8], "KeyName", btnDpiIncrease, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[7], "KeyName", btnDpiReduce, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[5], "KeyName", btnRollerUp, imageButton.TextProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[6], "KeyName", btnRollerDown, imageButton.TextProperty);

            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[0], "KeyID", btnLeft, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[1], "KeyID", btnRight, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[2], "KeyID", btnMid, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[4], "KeyID", btnForward, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[3], "KeyID", btnBack, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[8], "KeyID", btnDpiIncrease, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[7], "KeyID", btnDpiReduce, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[5], "KeyID", btnRollerUp, imageButton.KeyIDProperty);
            BindingDataManager.BindMouseLightData(MyDriverEntity.Key_List[6], "KeyID", btnRollerDown, imageButton.KeyIDProperty);
        }
        private void btnLeft_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Sender must be an imageButton with a numeric Tag, because ShowCmdFuc converts that
            // Tag to a list index.
            ShowCmdFuc(sender as imageButton);
        }
        public void ShowCmdFuc(imageButton btn)
        {
            // Counts every entry across the whole list whose KeyID is 176 or 201, and counts the
            // 201 entries again in the static MainWindow.GameMacroKeyCount. That counter is reset
            // first so repeated clicks don't add up, and it is updated even when no dialog
            // follows.
            int FuncVisualNumber = 0;//可见键
            MainWindow.GameMacroKeyCount = 0;
            foreach (KeySetting item in MyDriverEntity.Key_List)
            {
                if (item.KeyID == 176)//不可见键
                    FuncVisualNumber++;
                else if (item.KeyID == 201)//宏定义键
                {
                    MainWindow.GameMacroKeyCount++;
                    FuncVisualNumber++;
                }
            }
            //点击键为不可见键时
            if (MyDriverEntity.Key_List[Convert.ToInt16(btn.Tag) - 1].KeyID == 176)
                FuncVisualNumber--;
            // The clicked key's own 176 entry was taken off just above, so it doesn't count toward
            // the total. Example: if the clicked key is the only one with 176 and no key has 201,
            // the count goes from 1 to 0 and the message shows; if another key also has 201, it
            // goes from 2 to 1 and the dialog opens.
            if (FuncVisualNumber >= 1)
            {
                ShowCmd dialog = new ShowCmd();
                // Tag n selects Key_List[n-1], the same entry BingdingData tied to this button.
                dialog.Bind(MyDriverEntity.Key_List[Convert.ToInt16(btn.Tag) - 1]);
                dialog.Owner = Application.Current.MainWindow;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
            else
            {
                // The message text comes from index 21 of the current language list, and no dialog
                // is opened.
                OutBuffClass.ShowMsg(MyXml.liCurrentLan[21]);
                return;
            }
        }
        private void btnLeft_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the preview press keeps the bubbling MouseLeftButtonDown from reaching
            // handlers on the button and its ancestors, so only the release handler reacts.
            e.Handled = true;
        }

        private void btnLeft_MouseEnter(object sender, MouseEventArgs e)
        {
            // Tag picks the badge that gets its "b" image. As in btnIndex, tags 4 and 5 map to
            // badges 5 and 4, and tags 6 to 9 map to badges 8, 9, 7 and 6, so btnForward (Tag 5)
            // lights btn_no4. A Tag outside 1 to 9 matches no case and changes nothing.
            switch (Convert.ToInt16((sender as imageButton).Tag))
            { 
                case 1:
                    btn_no1.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/1b.png")); 
                    break;
                case 2:
                    btn_no2.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/2b.png")); 
                    break;
                case 3:
                    btn_no3.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/3b.png")); 
                    break;
                case 4:
                    btn_no5.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/5b.png")); 
                    break;
                case 5:
                    btn_no4.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/4b.png")); 
                    break;
                case 7:
                    btn_no9.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/9b.png")); 
                    break;

                case 6:
                    btn_no8.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/8b.png")); 
                    break;

                case 8:
                    btn_no7.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/7b.png")); 
                    break;
                case 9:
                    btn_no6.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/6b.png")); 
                    break;
            }
          
        }
        private void btnLeft_MouseLeave(object sender, MouseEventArgs e)
        {
            // Mirrors btnLeft_MouseEnter case by case and puts the "c" image back on the same
            // badge, so the two switches must stay in step or a badge keeps its hover image.
            switch (Convert.ToInt16((sender as imageButton).Tag))
            {
                case 1:
                    btn_no1.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/1c.png"));
                    break;
                case 2:
                    btn_no2.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/2c.png"));
                    break;
                case 3:
                    btn_no3.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/3c.png"));
                    break;
                case 4:
                    btn_no5.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/5c.png"));
                    break;
                case 5:
                    btn_no4.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/4c.png"));
                    break;
                case 7:
                    btn_no9.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/9c.png"));
                    break;

                case 6:
                    btn_no8.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/8c.png"));
                    break;

                case 8:
                    btn_no7.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/7c.png")); 
                    break;
                case 9:
                    btn_no6.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/6c.png"));
                    break; 
            }

        }

        private void btn_no1_MouseEnter(object sender, MouseEventArgs e)
        {
            // Keyed by the control's Name rather than its Tag, so renaming a badge in XAML stops
            // its hover effect without any error. Each badge lights its main button with the image
            // of the same number, e.g. btn_no6 sets 6.png on btnDpiIncrease.
            switch ((sender as imageButton).Name)
            { 
                case "btn_no1":
                     btnLeft.ImageUp=new BitmapImage(new Uri(@"pack://application:,,,/Resources/1.png"));
                     break;
                case "btn_no2":
                     btnRight.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/2.png"));
                     break;
                case "btn_no3":
                     btnMid.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/3.png"));
                     break;
                case "btn_no4":
                     btnForward.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/4.png"));
                     break;
                case "btn_no5":
                     btnBack.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/5.png"));
                     break;
                case "btn_no6":
                     btnDpiIncrease.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/6.png"));
                     break;
                case "btn_no7":
                     btnDpiReduce.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/7.png"));
                     break;
                case "btn_no8":
                     btnRollerUp.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/8.png"));
                     break;
                case "btn_no9":
                     btnRollerDown.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/9.png"));
                     break;
            
            }



        }
        private void btn_no1_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores a fixed resting image for each main button, so any image set elsewhere on
            // those buttons is replaced when the pointer leaves a badge.
            switch ((sender as imageButton).Name)
            {
                case "btn_no1":
                    btnLeft.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/left1.png")); 
                    break;
                case "btn_no2":
                    btnRight.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/right1.png")); 
                    break;
                case "btn_no3":
                    btnMid.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/mid1.png")); 
                    break;
                case "btn_no4":
                    btnForward.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/up1.png")); 
                    break;
                case "btn_no5":
                    btnBack.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Down1.png")); 
                    break;
                case "btn_no6":
                    btnDpiIncrease.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/DPI+1.png")); 
                    break;
                case "btn_no7":
                    btnDpiReduce.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/DPI-1.png")); 
                    break;
                case "btn_no8":
                    btnRollerUp.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/K41.png")); 
                    break;
                case "btn_no9":
                    btnRollerDown.ImageUp = new BitmapImage(new Uri(@"pack://application:,,,/Resources/K51.png")); 
                    break;

            }
        }
    }
}
