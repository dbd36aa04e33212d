/*
 * Lets the user pick a key binding on a canvas of check boxes: up to three ordinary keys, kept as
 * WPF Key values in Noraml, Noraml2 and Noraml3, and up to two special keys, kept as the hex value
 * of their Tag in Special1 and Special2. The check and uncheck handlers fill the first free slot
 * or clear matching ones, and each slot setter refreshes its label. Bind goes the other way and
 * ticks the boxes for codes it is given. TypeKey packs the current slots into the static bytes of
 * ShowCmd.
 */
using G90Pro.Cmd;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace G90Pro.CmdTab
{
    /// <summary>
    /// KeyBoardSetting.xaml 的交互逻辑
    /// </summary>
    public partial class KeyBoardSetting
    {
        /// <summary>
        /// Categories chosen by BindKeyBoardType. None is the starting value of CurrentKey and
        /// stays in place when no rule matches.
        /// </summary>
        public enum KeyType
        {
            单键 = 0,
            特殊键 = 1,
            组合键 = 2,
            None = 3,
        }

        int noraml = 0;
        /// <summary>
        /// 普通键
        /// </summary>
        public int Noraml
        {
            get
            {
                return this.noraml;
            }
            set
            {
                this.noraml = value;
                // The stored int is a WPF Key value. It is turned into a Win32 virtual-key code
                // and written as two uppercase hex digits to name the label column. For example,
                // Key.A gives 0x41 and reads column CODE_41 of the first row of MyKeyData.
                Key key = (Key)noraml;

                int virtualKey = KeyInterop.VirtualKeyFromKey(key);
                labNoraml.Text = MainWindow.MyKeyData.Rows[0]["CODE_"+virtualKey.ToString("X2")].ToString();

            }
        }

        int noraml2 = 0;
        /// <summary>
        /// 普通键2
        /// </summary>
        public int Noraml2
        {
            get
            {
                return this.noraml2;
            }
            set
            {
                this.noraml2 = value;


                Key key = (Key)noraml2;

                int virtualKey = KeyInterop.VirtualKeyFromKey(key);
                labNoraml2.Text = MainWindow.MyKeyData.Rows[0]["CODE_" + virtualKey.ToString("X2")].ToString();

            }
        }



        
        int noraml3 = 0;
        /// <summary>
        /// 普通键3
        /// </summary>
        public int Noraml3
        {
            get
            {
                return this.noraml3;
            }
            set
            {
                this.noraml3 = value;
                Key key = (Key)noraml3;
                int virtualKey = KeyInterop.VirtualKeyFromKey(key);
                // This third slot writes its text to labNoraml1.
                labNoraml1.Text = MainWindow.MyKeyData.Rows[0]["CODE_" + virtualKey.ToString("X2")].ToString();
            }
        }



        int special1 = 0;
        /// <summary>
        /// 特殊键 ,按键
        /// </summary>
        public int Special1
        {
            get
            {
                return this.special1;
            }
            set
            {
                this.special1 = value;
                // The label shows whatever ConvertKey.SettingSpecial returns for the raw hex value
                // taken from the box tag.
                labSpecial1.Text = G90Pro.Cmd.ConvertKey.SettingSpecial(this.special1);

            }
        }


        int special2 = 0;
        /// <summary>
        /// 特殊键 ,按键
        /// </summary>
        public int Special2
        {
            get
            {
                return this.special2;
            }
            set
            {
                this.special2 = value;




                labSpecial2.Text = G90Pro.Cmd.ConvertKey.SettingSpecial(this.special2);

            }
        }



        /// <summary>
        /// Set only by BindKeyBoardType.
        /// </summary>
        public KeyType CurrentKey = KeyType.None;


        public KeyBoardSetting()

        {
            InitializeComponent();


        }

        public void Bind(int _Noram, int _Noram2, int _Noram3, int _Special1, int _Special2)
        {
            // Ticks the check boxes that match the given ordinary and special codes.
            _Noram = BindKeyBoard(_Noram, _Noram2, _Noram3,  _Special1, _Special2);
        }


        /// <summary>
        /// 根据类型高亮Check
        /// </summary>
        /// <param name="_Noram"></param>
        /// <param name="_Special1"></param>
        /// <param name="_Special2"></param>
        private void BindKeyBoardType(int _Noram, int _Special1, int _Special2)
        {

            // Only the first matching branch runs. The 251 test comes before the combination
            // tests, so an ordinary code of 251 with any special key counts as 特殊键 and not 组合键.
            // When the ordinary code is 0, or it is not 251 while every value is zero, no branch
            // matches and CurrentKey keeps its old value.
            if (_Noram != 0 && _Special1 == 0 && _Special2 == 0)
            {
                this.CurrentKey = KeyType.单键;
            }
            else if (_Noram == 251 && (_Special1 != 0 || _Special2 != 0))
            {
                this.CurrentKey = KeyType.特殊键;
            }

            else if(_Noram != 0 && _Special1 != 0 && _Special2 != 0)
            {
                this.CurrentKey = KeyType.组合键;
            }

            else if (_Noram != 0 && _Special1 != 0 && _Special2 == 0)
            {
                this.CurrentKey = KeyType.组合键;
            }

            else if (_Noram != 0 && _Special1 == 0 && _Special2 != 0)
            {
                this.CurrentKey = KeyType.组合键;
            }


        }
            
        /// <summary>
        /// 按键绑定的装换逻辑  ，也是判断是哪种按键类型 的逻辑
        /// </summary>
        /// <param name="_Noram"></param>
        /// <param name="_Noram2"></param>
        /// <param name="_Noram3"></param>
        /// <param name="_Special1"></param>
        /// <param name="_Special2"></param>
  
        private int BindKeyBoard(int _Noram, int _Noram2, int _Noram3, int _Special1, int _Special2)
        {
            // Incoming ordinary codes are decoded by ConvertKey.Dekey to virtual keys and then to
            // WPF Keys. This lets them be compared with the box tags, which hold Key numbers as
            // the Checked handler reads them.
            Key key1 = KeyInterop.KeyFromVirtualKey(ConvertKey.Dekey(_Noram));
            Key key2 = KeyInterop.KeyFromVirtualKey(ConvertKey.Dekey(_Noram2));
            Key key3 = KeyInterop.KeyFromVirtualKey(ConvertKey.Dekey(_Noram3));
            foreach (var item in this.canvas1.Children)
            {
                if (item is CheckBox)
                {
                    CheckBox ck = item as CheckBox;
                    if (ck.Tag != null)
                    {
                        // A tag containing "0x" marks a special key and is parsed as hex.
                        // Convert.ToInt16 with base 16 accepts the 0x prefix, so "0x10" gives 16.
                        if (ck.Tag.ToString().Contains("0x"))
                        {
                            if (Convert.ToInt16(ck.Tag.ToString(), 16) == _Special1)
                            {
                                // Setting IsChecked raises the box's Checked event, so any handler
                                // attached to it runs as it would for a click. Boxes that match
                                // nothing are left as they are and are never unchecked here.
                                ck.IsChecked = true;
                            }
                            else
                            {
                                if (Convert.ToInt16(ck.Tag.ToString(), 16) == _Special2)
                                {
                                    ck.IsChecked = true;
                                }
                            }

                        }
                        else
                        {
                            // Other tags are decimal Key numbers. After a match, continue skips
                            // the remaining comparisons for that box.
                            if (Convert.ToInt16(ck.Tag) == (int)key1)
                            {
                                ck.IsChecked = true;
                                continue;

                            }


                            if (Convert.ToInt16(ck.Tag) == (int)key2)
                            {
                                ck.IsChecked = true;
                                continue;

                            }

                            if (Convert.ToInt16(ck.Tag) == (int)key3)
                            {
                                ck.IsChecked = true;


                            }



                        }








                    }








                }
            }

            


            return _Noram;

        }

        /// <summary>
        /// 磁贴按键操作的类型逻辑
        /// </summary>
        public bool TypeKey()
        {
            // show records whether any case below matched. With no keys set it stays false and
            // Byte1 and Byte2 are not touched, but Byte3, Byte4 and KeyID are still written.
            bool show = false;
            if (this.Noraml != 0 && this.Special1 == 0 && this.Special2 == 0)
            {
                show = true;

                G90Pro.子界面.ShowCmd.Byte2 = ConvertKey.mapkey((byte)System.Windows.Input.KeyInterop.VirtualKeyFromKey((System.Windows.Input.Key)this.Noraml));

                G90Pro.子界面.ShowCmd.Byte1 = 0;
            }
            // Special keys with no ordinary key: Byte1 carries the merged modifiers and Byte2 is
            // cleared.
            if (this.Noraml == 0 && (this.Special1 != 0 || this.Special2 != 0))
            {
                show = true;

                G90Pro.子界面.ShowCmd.KeyID = 252;
                // The merge goes back through the Special1 setter, so the label updates and the
                // merged value remains for later calls, while Special2 keeps its own value. For
                // example, 0x01 and 0x04 give 0x05.
                this.Special1 = this.Special1 | this.Special2;
                G90Pro.子界面.ShowCmd.Byte1 = this.Special1;

                G90Pro.子界面.ShowCmd.Byte2 = 0;
            }

            // Merging here makes Special1 nonzero, so neither of the next two cases can also run.
            // In the fourth case the merge changes nothing because Special2 is zero. In the fifth
            // case Special1 becomes Special2's value.
            if (this.Noraml != 0 && this.Special1 != 0 && this.Special2 != 0)
            {
                show = true;



                G90Pro.子界面.ShowCmd.Byte2 = ConvertKey.mapkey((byte)System.Windows.Input.KeyInterop.VirtualKeyFromKey((System.Windows.Input.Key)this.Noraml));

                this.Special1 = this.Special1 | this.Special2;
                G90Pro.子界面.ShowCmd.Byte1 = this.Special1;
            }

            if (this.Noraml != 0 && this.Special1 != 0 && this.Special2 == 0)
            {
                show = true;
                G90Pro.子界面.ShowCmd.Byte2 = ConvertKey.mapkey((byte)System.Windows.Input.KeyInterop.VirtualKeyFromKey((System.Windows.Input.Key)this.Noraml));

                this.Special1 = this.Special1 | this.Special2;
                G90Pro.子界面.ShowCmd.Byte1 = this.Special1;
            }

            if (this.Noraml != 0 && this.Special1 == 0 && this.Special2 != 0)
            {
                show = true;
                G90Pro.子界面.ShowCmd.Byte2 = ConvertKey.mapkey((byte)System.Windows.Input.KeyInterop.VirtualKeyFromKey((System.Windows.Input.Key)this.Noraml));

                this.Special1 = this.Special1 | this.Special2;
                G90Pro.子界面.ShowCmd.Byte1 = this.Special1;
            }





            // An empty slot holds 0, which casts to Key.None before its virtual key is mapped.
            G90Pro.子界面.ShowCmd.Byte3 = ConvertKey.mapkey((byte)System.Windows.Input.KeyInterop.VirtualKeyFromKey((System.Windows.Input.Key)this.Noraml2));
            G90Pro.子界面.ShowCmd.Byte4 = ConvertKey.mapkey((byte)System.Windows.Input.KeyInterop.VirtualKeyFromKey((System.Windows.Input.Key)this.Noraml3));
            // KeyID ends as 252 on every path, whichever case ran.
            G90Pro.子界面.ShowCmd.KeyID = 252;


            return show;
        }
    

        /// <summary>
        /// 普通按键选中操作
        /// </summary>
        private void CheESC_Checked(object sender, RoutedEventArgs e)
        {
            // The decimal tag goes into the first empty ordinary slot. When all three are taken,
            // the box is unchecked again, which raises its Unchecked handler.
            if (this.Noraml == 0)
            {
            
                    this.Noraml = Convert.ToInt16((sender as CheckBox).Tag);
               
            }
            else if (this.Noraml2 == 0)
            {
              
                    this.Noraml2 = Convert.ToInt16((sender as CheckBox).Tag);
               
            }
            else if (this.Noraml3 == 0)
            {

                this.Noraml3 = Convert.ToInt16((sender as CheckBox).Tag);

            }
            else { (sender as CheckBox).IsChecked = false; };

        }

        /// <summary>
        /// 普通按键取消选中操作
        /// </summary>
        private void CheESC_Unchecked(object sender, RoutedEventArgs e)
        {
            // All three tests run, so every slot holding this tag is cleared. Setting 0 also
            // refreshes that slot's label through its setter.
            if (this.Noraml == Convert.ToInt16((sender as CheckBox).Tag)) { this.Noraml = 0; }
            if (this.Noraml2 == Convert.ToInt16((sender as CheckBox).Tag)) { this.Noraml2 = 0; }
            if (this.Noraml3 == Convert.ToInt16((sender as CheckBox).Tag)) { this.Noraml3 = 0; }

        }


        /// <summary>
        /// 特殊按键选中操作
        /// </summary>
        private void bt_LeftShift_Checked(object sender, RoutedEventArgs e)
        {

            // Same first-free-slot rule for the two special slots, with the tag read as hex. A
            // third special box is unchecked again.
            if (this.Special1 == 0)
            {
                this.Special1 = Convert.ToInt16((sender as CheckBox).Tag.ToString(), 16);

            }
            else if (this.Special2 == 0)
            {

                this.Special2 = Convert.ToInt16((sender as CheckBox).Tag.ToString(), 16);
            }
            else { (sender as CheckBox).IsChecked = false; };

        }

        /// <summary>
        /// 特殊按键取消选中操作
        /// </summary>
        private void bt_LeftShift_Unchecked(object sender, RoutedEventArgs e)
        {


            // Clears whichever special slot holds this box's hex value. Both tests always run.
            if (this.Special1 == Convert.ToInt16((sender as CheckBox).Tag.ToString(), 16)) this.Special1 = 0;
            if (this.Special2 == Convert.ToInt16((sender as CheckBox).Tag.ToString(), 16)) this.Special2 = 0;
        }
    }
}
