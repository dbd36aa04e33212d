/*
 * Holds a key's name and numeric id as properties, and raises PropertyChanged with the property's
 * name after each set so that listeners learn of the change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace G90Pro.Cmd
{
    public class GameKey:INotifyPropertyChanged
    
    {
        private string keysName;
        private int id;

        public string KeysName
        {
            get
            {
                return keysName;
            }
            set
            {
                keysName = value;
                // Raised on every set, even when the new value equals the old one.
                OnPropertyChanged("KeysName");
            }
        }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, so nothing is raised.
            if(PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }



    }
}
