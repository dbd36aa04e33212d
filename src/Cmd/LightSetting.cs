/*
 * Stores a light configuration and can fill itself from a byte array. Both array constructors read
 * the same sequence of five single bytes, ModeIndex, BreatherFrame, LightBreather, KeyCode and
 * ColorIndex, followed by a 21-byte ColorBuff; they differ only in where that sequence starts,
 * offset 29 or offset 3. Of the properties only ModeIndex raises PropertyChanged, and the
 * constructors leave Mode and the frame and custom index properties at their defaults.
 */
using System.ComponentModel;
using System;

namespace G90Pro.Cmd
{
    /// <summary>
    /// 光源设置类
    /// </summary>
    public class LightSetting : INotifyPropertyChanged
    {
        public enum LightMode
        {
            关闭,
            常亮,
            呼吸,
            七彩循环,
            用户自定义
        }

        public LightMode Mode { get; set; }

        private int modeIndex;
        public int ModeIndex
        {
            get { return modeIndex; }
            set
            {
                modeIndex = value;
                this.OnPropertyChanged("ModeIndex");
            }
        }

        private int breatherFrameIndex;

        public int BreatherFrameIndex
        {
            get { return breatherFrameIndex; }
            set { breatherFrameIndex = value; }
        }

        private int lightBreatherIndex;

        public int LightBreatherIndex
        {
            get { return lightBreatherIndex; }
            set { lightBreatherIndex = value; }
        }

        private int colorCycleFrameIndex;

        public int ColorCycleFrameIndex
        {
            get { return colorCycleFrameIndex; }
            set { colorCycleFrameIndex = value; }
        }

        public int ColorIndex { get; set; }
        public int LightBreather { get; set; }
        public int KeyCode;
        public byte[] ColorBuff { get; set; }
        public int BreatherFrame { get; set; }
        public int ColorCycleFrame { get; set; }
        public int customerFrame { get; set; }
        public int CustomizeColorIndex { get; set; }

        public LightSetting()
        {
        }

        /// <summary>
        /// 构造函数 用于解析设备回馈数据
        /// </summary>
        /// <param name="outbyte">回馈数据</param>
        public LightSetting(byte[] outbyte)
        {
            // Reads bytes 29 through 54, so outbyte needs at least 55 bytes; a shorter array
            // throws from the indexer or from Array.Copy.
            ModeIndex = outbyte[29];
            BreatherFrame = outbyte[30];
            LightBreather = outbyte[31];
            KeyCode = outbyte[32];
            ColorIndex = outbyte[33];
            int NumOfBuff = 21;
            ColorBuff = new byte[NumOfBuff];
            // ColorBuff is a new array, so later changes to outbyte do not reach it.
            Array.Copy(outbyte, 34, ColorBuff, 0, NumOfBuff);
        }

        /// <summary>
        /// 构造函数 用于解析设备回馈数据
        /// </summary>
        /// <param name="outbyte">回馈数据</param>
        public LightSetting(byte[] outbyte, bool isLoad)
        {
            // Same layout starting at offset 3: bytes 3 through 28, so outbyte needs at least 29
            // bytes.
            ModeIndex = outbyte[3];
            BreatherFrame = outbyte[4];
            LightBreather = outbyte[5];
            KeyCode = outbyte[6];
            ColorIndex = outbyte[7];
            int NumOfBuff = 21;
            ColorBuff = new byte[NumOfBuff];
            Array.Copy(outbyte, 8, ColorBuff, 0, NumOfBuff);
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
