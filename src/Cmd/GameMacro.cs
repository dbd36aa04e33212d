/*
 * Holds one macro's name, id, delay, point, count, load flag and macro type as properties that
 * raise PropertyChanged after every set. BindKey then copies only the id, type and count into a
 * KeySetting's bytes, so those three should be set before it is called. The delay, point, name and
 * load flag play no part in binding.
 */
using G90Pro.HID;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace G90Pro.Cmd
{
    public class GameMacro:INotifyPropertyChanged
    {
        private string macroName;
        private int macroID;
        private string macroDelay;
        private string macroPoint;
        /// <summary>
        /// Kept as text, but BindKey parses it with Convert.ToInt16, so it must hold a whole number
        /// from -32768 to 32767 or binding throws.
        /// </summary>
        private string macroCount;
        private bool loadMacroType;
        private GameMacroType myGameMacroTyoe;

        public string MacroName
        {
            get
            {
                return macroName;
            }
            set
            {

                macroName = value;
                OnPropertyChanged("MacroName");
            }
        }

        public int MacroID
        {
            get
            {
                return macroID;
            }
            set
            {
                macroID = value;
                OnPropertyChanged("MacroID");

            }
        }

        public string MacroDelay
        {
            get
            {
                return macroDelay;
            }
            set
            {
                macroDelay = value;
                OnPropertyChanged("MacroDelay");
            }
        }

        public string MacroPoint
        {
            get
            {
                return macroPoint;
            }
            set
            {
                macroPoint = value;
                OnPropertyChanged("MacroPoint");
            }
        }

        public string MacroCount
        {
            get
            {
                return macroCount;
            }
            set
            {
                macroCount = value;
                OnPropertyChanged("MacroCount");
            }
        }

        public bool LoadMacroType
        {
            get
            {
                return loadMacroType;
            }
            set
            {
                loadMacroType = value;
                OnPropertyChanged("LoadMacroType");
            }

        }

        public GameMacroType MyGameMacroTyoe
        {
            get
            {
                return myGameMacroTyoe;
            }
            set
            {
                myGameMacroTyoe = value;
                OnPropertyChanged("MyGameMacroTyoe");
            }

        }

        /// <summary>
        /// The bytes of a key bound to this macro (KeyID 201): Byte1 240 for 普通压枪, else 243 with
        /// MacroCount as two bytes, high then low (300 gives Byte3 1 and Byte4 44); Byte2 its ID.
        /// </summary>
        public void BindKey(KeySetting key)
        {
            // The cast keeps only the low eight bits, so a MacroID of 300 writes 44.
            key.Byte2 = (byte)MacroID;
            // In this branch Byte3 and Byte4 keep whatever values the key already had.
            if (MyGameMacroTyoe == GameMacroType.普通压枪)
                key.Byte1 = 240;
            else
            {
                key.Byte1 = 243;
                // A null MacroCount converts to 0. Non-numeric text throws FormatException, and a
                // number outside the short range throws OverflowException. A negative count such
                // as -1 writes 255 to both Byte3 and Byte4.
                key.Byte3 = (byte)(Convert.ToInt16(MacroCount) >> 8);
                key.Byte4 = (byte)(Convert.ToInt16(MacroCount));
            }
        }

        /// <summary>
        /// Each setter raises this after storing its value and passes the property name as a string
        /// literal, so renaming a property means changing its literal too.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
