using System.Collections.ObjectModel;
using System.ComponentModel;

namespace G90Pro.Cmd
{
    /// <summary>
    /// One macro of the macro list: shown by name, picked by MacroID, stored in MacroInfo and kept
    /// inside DriverEntity.MacroList. Renamed in place, so each setter raises PropertyChanged.
    /// </summary>
    public class Macro : INotifyPropertyChanged
    {
        private int number;
        private int macroID;
        private string macroName;
        private bool isNewMacro;
        private bool delayType;
        private int macroType;
        private MacroDatas macroItemData;

        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
                OnPropertyChanged("Number");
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

        /// <summary>
        /// True while the macro exists only in the program and has not been written to the mouse.
        /// </summary>
        public bool IsNewMacro
        {
            get
            {
                return isNewMacro;
            }
            set
            {
                isNewMacro = value;
                OnPropertyChanged("IsNewMacro");
            }
        }

        public bool DelayType
        {
            get
            {
                return delayType;
            }
            set
            {
                delayType = value;
                OnPropertyChanged("DelayType");
            }
        }

        public int MacroType
        {
            get
            {
                return macroType;
            }
            set
            {
                macroType = value;
                OnPropertyChanged("MacroType");
            }
        }

        public MacroDatas MacroItemData
        {
            get
            {
                return macroItemData;
            }
            set
            {
                macroItemData = value;
                OnPropertyChanged("MacroItemData");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// The steps of one macro; this is what the MacroData blob of MacroInfo holds.
    /// </summary>
    public class MacroDatas
    {
        public ObservableCollection<LayerItem> MacroLayers { get; set; }

        public MacroDatas()
        {
            MacroLayers = new ObservableCollection<LayerItem>();
        }

        /// <summary>
        /// Takes a copy of the steps, so that later changes to the shown list leave it as it is.
        /// </summary>
        public MacroDatas(ObservableCollection<LayerItem> layers)
        {
            MacroLayers = new ObservableCollection<LayerItem>(layers);
        }
    }

    /// <summary>
    /// One step of a macro. EventType: 2/3 key down/up, 4/5 mouse button down/up, 6 move to a
    /// point, 8/9 wheel up/down. Edited in place after being shown, so each setter raises
    /// PropertyChanged.
    /// </summary>
    public class LayerItem : INotifyPropertyChanged
    {
        private int num;
        private int keyValue;
        private string content;
        private string myContent;
        private int eventType;
        private int delay;
        private int pointX;
        private int pointY;

        public int Num
        {
            get
            {
                return num;
            }
            set
            {
                num = value;
                OnPropertyChanged("Num");
            }
        }

        public int KeyValue
        {
            get
            {
                return keyValue;
            }
            set
            {
                keyValue = value;
                OnPropertyChanged("KeyValue");
            }
        }

        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                OnPropertyChanged("Content");
            }
        }

        public string MyContent
        {
            get
            {
                return myContent;
            }
            set
            {
                myContent = value;
                OnPropertyChanged("MyContent");
            }
        }

        public int EventType
        {
            get
            {
                return eventType;
            }
            set
            {
                eventType = value;
                OnPropertyChanged("EventType");
            }
        }

        public int Delay
        {
            get
            {
                return delay;
            }
            set
            {
                delay = value;
                OnPropertyChanged("Delay");
            }
        }

        public int PointX
        {
            get
            {
                return pointX;
            }
            set
            {
                pointX = value;
                OnPropertyChanged("PointX");
            }
        }

        public int PointY
        {
            get
            {
                return pointY;
            }
            set
            {
                pointY = value;
                OnPropertyChanged("PointY");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
