/*
 * Holds one macro step in public fields: event kind, mouse button or wheel, coordinate mode, key
 * and mouse codes, a title, a position and a delay. Each nested enum ends with a None value.
 */
using System.Windows.Controls;

namespace G90Pro.子界面
{
    public class MacroEditEntity
    {
        public EventType CurrentEventType;
        public 鼠标 MouseKey;
        public 坐标 mPoint;
        public int KeyValue;
        public int MouseValue;
        public string KeyTitle;
        public int X, Y;
        public int Delay;
        public enum EventType
        {
            键盘=0,
            鼠标=1,
            坐标=2,
            None=3
        }
        public enum 坐标
        {
            绝对坐标=0,
            相对坐标=1,
            None=2
        }
        public enum 鼠标
        {
            左键 = 0,
            右键 = 1,
            中键 = 2,
            上滚 = 3,
            下滚 = 4,
            None=5
        }
        
    }
}
