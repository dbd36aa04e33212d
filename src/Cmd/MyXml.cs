/*
 * Sets up the driver's data folders, reads the language setting, loads language text and
 * per-language layout values, and moves single macros in and out of XML files. On Windows major
 * version 6 or later, InitFileDir copies the profile, resource and language folders from the
 * install folder into the roaming application data folder, then points the static m_s folder
 * fields and SQLManage.SqlPath there. GetLanguageList reads the LANGUAGE registry value through
 * GetRegistryLan and fills the shared font sizes, margins and font family for Chinese or English.
 * It then loads the matching .ini lines from the user language folder if InitFileDir set one, or
 * else from the install folder. OutputMacro writes a macro and its list items in a layout that
 * InputMacro and ReaderMacro read back, and SelectKeyType maps a one-byte key code to a settings
 * panel type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using G90Pro.MainTab;
using System.Windows.Controls;
using System.Management;

namespace G90Pro.Cmd
{
    /// <summary>
    /// The path fields are instance fields, computed when each MyXml is created. The language,
    /// layout and active-folder fields are static and shared, so values set through one instance's
    /// InitFileDir or GetLanguageList are seen through every other instance.
    /// </summary>
    public class MyXml
    {
        //Profile Directory
        public string DataProfileFileDir =
            System.Windows.Forms.Application.StartupPath.ToString()
            + "\\DataFile\\Profile\\";

        //User Profile Directory
        public string UserProfileFileDir =
          System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
            + "\\MouseDriver\\Profile\\";

        //Database Directory
        public string DataBaseFileDir =
            System.Windows.Forms.Application.StartupPath.ToString()
            + "\\DataFile\\XMLFile\\DataBase.xml";

        //database User Directory
        public string UserDataBaseFileDir =
          System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
            + "\\MouseDriver\\XMLFile\\DataBase.xml";

        //Resources Directory
        public string ResFileDir =
            System.Windows.Forms.Application.StartupPath.ToString()
            + "\\DataFile\\Resources\\";

        //Resources User Directory
        public string UserResFileDir =
          System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
            + "\\MouseDriver\\Resources\\";


        //myFont
        public static FontFamily myFontFamily;

        //Language File Directory
        public string LanFolderDir =
            System.Windows.Forms.Application.StartupPath.ToString()
            + @"\DataFile\LanguageFile";

        //User Language File Directory
        public string UserLanFolderDir =
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
            + @"\MouseDriver\LanguageFile";

        //Update File Directory
        public string UpdateFolderDir =
            System.Windows.Forms.Application.StartupPath.ToString()
            + "\\DataFile\\UpdateFile";

        //User Update File Directory
        public string UserUpdateFolderDir =
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
            + @"\MouseDriver\UpdateFile";

        //Help File Directory
        public string HelpFileFolderDir =
            System.Windows.Forms.Application.StartupPath.ToString()
            + "\\DataFile\\HelpFile";

        //User Help File Directory
        public string UserHelpFileFolderDir =
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
            + @"\MouseDriver\HelpFile";


        //Profile
        public static string Profile = string.Empty;

        //LightThickness
        public static Thickness LightThicness;

        //PageWidth
        public static double PageWidth = 0;
        //宏
        public static Thickness MacroCheckThicness;
        //Str宏
        public static Thickness MacroCheckStrThicness;
        //页
        public static Thickness PageCheckThicness;
        //Str页
        public static Thickness PageCheckStrThicness;
        //点击
        public static Thickness PointCheckThicness;
        //str点击
        public static Thickness PointCheckStrThicness;

        //按钮fontsize
        public static double Fontsize = 0;
        //ShowCmdfontsize
        public static double GameFontsize = 0;
        //淡光Light字体大小
        public static double LightFontsizeOne = 0;
        /// <summary>
        /// Like the other static sizes and margins, this stays 0 or an empty Thickness until
        /// GetLanguageList runs with CurrentLan equal to Chinese or English. It becomes 13 for
        /// Chinese and 12 for English.
        /// </summary>
        public static double LightFontsizeTwo = 0;
        /// <summary>
        /// GetLanguageList sets this to 12 for Chinese and 11 for English. Any other language name
        /// leaves the value from an earlier call in place.
        /// </summary>
        public static double LightFontsizeThreen = 0;
        //dpiFontsize
        public static double ShowCmdFontsize = 0;
        //沿轴旋转
        public static double MouseSettingFontsize = 0;


        //数据库文件路径
        public static string m_sXmlFolderDir = string.Empty;
        //语言存储路径
        public static string m_sLanFolderDir = string.Empty;
        //DataBase存储路径
        public static string m_sDataBaseFileDir = String.Empty;
        //更新存储路径
        public static string m_sUpdataFolderDir = String.Empty;
        //Res存储路径
        public static string m_sResFolderDir = string.Empty;

        //当前系统版本语言
        public static string CurrentLan = "English";

        /// <summary>
        /// Until GetLanguageList replaces it, this holds 142 null slots, so indexing it earlier
        /// gives null. Afterwards its length is the line count of the language file, not 142, and
        /// an index past that count throws.
        /// </summary>
        public static string[] liCurrentLan=new string[142];

        //判断系统版本并创建文件夹
        public void InitFileDir()
        {
            // These builders only carry the install-folder paths, which are passed to CopyFolder
            // as copy sources.
            StringBuilder XMLFileDir = new StringBuilder(DataProfileFileDir);
            StringBuilder LanDir = new StringBuilder(LanFolderDir);
            StringBuilder UpdateDir = new StringBuilder(UpdateFolderDir);
            StringBuilder HelpFildDir = new StringBuilder(HelpFileFolderDir);
            StringBuilder ResFildDir = new StringBuilder(ResFileDir);
            // On a Windows major version below 6 nothing below runs. The static m_s folders stay
            // empty and SQLManage.SqlPath is not set here, so GetLanguageList falls back to the
            // install language folder.
            if (StIsHighSystemVersion())
            {
                string filePath = UserProfileFileDir;
                //Profile
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                    CopyFolder(XMLFileDir.ToString(), filePath);
                }
                //Res
                string ResfilePath = UserResFileDir;
                // A resource folder that already exists is left as it is, even if it lacks files
                // that the install folder has.
                if (!Directory.Exists(ResfilePath))
                {
                    Directory.CreateDirectory(ResfilePath);
                    CopyFolder(ResFildDir.ToString(), ResfilePath);
                }


                string LanfilePath = UserLanFolderDir;
                // Both branches create the folder and copy the install language files over it with
                // overwrite on. The user's language files are therefore refreshed on every call,
                // while profiles and resources are copied only on first creation.
                if (!Directory.Exists(LanfilePath))
                {
                    Directory.CreateDirectory(LanfilePath);
                    CopyFolder(LanDir.ToString(), LanfilePath);
                }
                else
                {
                    Directory.CreateDirectory(LanfilePath);
                    CopyFolder(LanDir.ToString(), LanfilePath);
                }


                // GetLanguageList reads m_sLanFolderDir to decide which language folder to use, so
                // setting it here switches that lookup to the user copy.
                m_sResFolderDir = UserResFileDir;
                m_sXmlFolderDir = UserProfileFileDir;
                m_sLanFolderDir = UserLanFolderDir;
                // The database file name includes the language, so each language gets its own
                // profile store. For example, LANGUAGE = English gives
                // <ApplicationData>\MouseDriver\Profile\Profile_English.db, because
                // UserProfileFileDir already ends in a backslash.
                SQLManage.SqlPath = m_sXmlFolderDir + "Profile_" + GetRegistryLan() + ".db";
            }
        }

        //判断当前系统是否高于xp
        public bool StIsHighSystemVersion()
        {
            // A major version of 5, as on Windows XP (5.1), returns false; Vista's 6.0 and
            // anything reported above it return true.
            OperatingSystem osVersion = Environment.OSVersion;
            if (osVersion.Version.Major >= 6)
                return true;
            else
                return false;
        }

        //拷贝文件夹
        public void CopyFolder(string sPath, string dPath)
        {
            // The destination is created on demand, so the recursive calls below can target
            // subfolders that do not exist yet.
            if (!Directory.Exists(dPath))
            {
                Directory.CreateDirectory(dPath);
            }

            // A missing source folder makes GetFiles throw DirectoryNotFoundException. Neither
            // this method nor InitFileDir catches it.
            DirectoryInfo dir = new DirectoryInfo(sPath);
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                // Overwrite is true, so a destination file with the same name is replaced. Files
                // that exist only in the destination are kept.
                file.CopyTo(dPath + "\\" + file.Name, true);
            }
            DirectoryInfo dirRes = new DirectoryInfo(dPath);

            // Subfolders are copied depth first by calling this method again, so the whole tree
            // under sPath is reproduced under dPath.
            DirectoryInfo[] dirs = dir.GetDirectories();
            foreach (DirectoryInfo d in dirs)
            {
                CopyFolder(d.FullName, dPath + "//" + d.Name);
            }
        }


        //获取最新语言列表
        public string[] GetLanguageList()
        {
            //检测系统语言版本
            string lanFilePath = string.Empty;

            string lanFileName = string.Empty;

            // CurrentLan is replaced by the registry value first. If no settings key exists,
            // GetRegistryLan returns CurrentLan itself, so the earlier value stays (English on the
            // first call).
            CurrentLan = GetRegistryLan();

            // The language name is also the file name, so Chinese gives Chinese.ini and English
            // gives English.ini.
            lanFileName = CurrentLan + ".ini";

            // Only the exact strings Chinese and English set the layout statics. Any other name
            // skips the switch and keeps Profile, the sizes, the margins and myFontFamily from an
            // earlier call (zero or null on a first call), yet <name>.ini is still loaded.
            switch (CurrentLan)
            {
                case "Chinese":
                    Profile = "配置文件";
                    PageWidth = 38.0;
                    //淡光Thickness
                    LightThicness = new Thickness(0, 3, 0, 0);
                    //fontsize
                    Fontsize = 18;
                    GameFontsize = 12;
                    LightFontsizeOne = 16;
                    LightFontsizeTwo = 13;
                    LightFontsizeThreen = 12;
                    ShowCmdFontsize = 14;
                    MouseSettingFontsize = 12;
                    //位置
                    MacroCheckThicness=new System.Windows.Thickness(420, 45, 0, 5);
                    MacroCheckStrThicness = new System.Windows.Thickness(443, 48, 0, 5);
                    PageCheckThicness=new Thickness(485, 44, 0, 0);
                    PageCheckStrThicness = new Thickness(509,47, 123, 234);
                    PointCheckThicness=new Thickness(464, 64, 0, 0);
                    PointCheckStrThicness = new System.Windows.Thickness(490, 67, -2, 0);

                    myFontFamily = new FontFamily("微软雅黑");
                    break;
                case "English":
                    Profile = "PROFILE";
                    PageWidth = 78.0;
                    Fontsize = 10;
                    myFontFamily = new FontFamily("Arial");
                    GameFontsize = 11;
                    LightFontsizeOne = 16;
                    LightFontsizeTwo = 12;
                    LightFontsizeThreen = 11;
                    ShowCmdFontsize = 11;
                    MouseSettingFontsize = 11;
                    LightThicness = new Thickness(0, 7, 0, 0);
                    // The English margins move the check boxes left of their Chinese positions,
                    // e.g. MacroCheckThicness has left 320 instead of 420. The top values match
                    // the Chinese ones.
                    MacroCheckThicness = new System.Windows.Thickness(320, 45, 0, 5); 
                    MacroCheckStrThicness = new System.Windows.Thickness(343, 48, 0, 5);
                    PageCheckThicness = new Thickness(435, 44, 0, 0);
                    PageCheckStrThicness = new Thickness(449, 47, 123, 234);
                    PointCheckThicness = new Thickness(434, 64, 0, 0);
                    PointCheckStrThicness = new System.Windows.Thickness(460, 67, -2, 0);
                    break;
                default:
                    break;
            }
            // m_sLanFolderDir is non-empty only after InitFileDir has run on Windows 6 or later,
            // so only that case reads the user copy.
            if (m_sLanFolderDir.Length > 0)
                lanFilePath = m_sLanFolderDir + "\\" + lanFileName;
            else
                lanFilePath = LanFolderDir + "\\" + lanFileName;
            XmlDocument xDoc = new XmlDocument();
            // ReadAllLines throws if the file is missing, and the exception reaches the caller. On
            // success the shared liCurrentLan is replaced, and the caller gets that same array, so
            // changes made to the returned array show through MyXml.liCurrentLan.
            liCurrentLan = File.ReadAllLines(lanFilePath);
            return liCurrentLan;
        }

        //获取注册表中存放的语言信息
        public string GetRegistryLan()
        {
            try
            {
                Microsoft.Win32.RegistryKey registryKey = null;
                string sLanguage = null;
                // HKLM is tried first and opened writable. If the process lacks the rights for
                // that, OpenSubKey throws and the catch reads the same key under HKCU. A
                // missing key returns null instead, which leads to the HKCU fallback below.
                registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\MouseDriver\Driver\Settings", true);
                if (registryKey == null)
                {
                    registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\MouseDriver\Driver\Settings", true);
                }
                // With neither key present, the current CurrentLan is returned unchanged, so the
                // first call in a run falls back to English.
                if (registryKey == null)
                {
                    return CurrentLan;
                }
                // A key without a LANGUAGE value gives Chinese rather than CurrentLan, so an
                // existing but empty settings key and a missing key lead to different languages.
                // The stored text is returned as it is, with no check that it is Chinese or
                // English.
                if (registryKey.GetValue("LANGUAGE") != null)
                {
                    sLanguage = registryKey.GetValue("LANGUAGE").ToString();

                    registryKey.Close();

                    return sLanguage;
                }
                else
                {
                    registryKey.Close();

                    return "Chinese";
                }
            }
            catch (Exception)
            {
                // Reached when the HKLM or HKCU read above throws. This reads the HKCU key, and an
                // exception thrown here is not caught.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\MouseDriver\Driver\Settings", true);
                // The same rules as in the try block apply here: no key returns CurrentLan, and a
                // key without LANGUAGE returns Chinese.
                if (registryKey == null)
                {
                    return CurrentLan;
                }
                if (registryKey.GetValue("LANGUAGE") != null)
                {
                    string sLanguage = registryKey.GetValue("LANGUAGE").ToString();

                    registryKey.Close();

                    return sLanguage;
                }
                else
                {
                    registryKey.Close();

                    return "Chinese";
                }
            }
        }

        /// <summary>
        /// 导出宏数据
        /// </summary>
        /// <param name="OutputPath">导出路径</param>
        /// <param name="m">宏实体</param>
        /// <param name="DataListBox">listbox控件(数据)</param>
        /// <returns></returns>
        public bool OutputMacro(string OutputPath, Macro m, ListBox DataListBox)
        {
            //拷贝资料到路径
            //界面宏
            try
            {

                XmlDocument xdoc = new XmlDocument();

                // The file is created or emptied before any node is built, so an unwritable path
                // fails at once and returns false. A later failure leaves an empty file in place
                // of the previous contents.
                File.Create(OutputPath).Close();

                xdoc.AppendChild(xdoc.CreateXmlDeclaration("1.0", "utf-8", ""));

                // The resulting layout is a MacroData root holding one Macro element with the
                // header fields and one Data element with a LayerItem per list entry. InputMacro
                // and ReaderMacro look up these same element names.
                XmlNode Root = xdoc.CreateNode(XmlNodeType.Element, "MacroData", null);

                //宏内容
                XmlElement xmlMacro = xdoc.CreateElement("Macro");
                //宏列表数据
                XmlElement xmlMacroData = xdoc.CreateElement("Data");

                XmlElement xmlNumber = xdoc.CreateElement("Number");
                XmlElement xmlMacroName = xdoc.CreateElement("MacroName");
                XmlElement xmlMacroID = xdoc.CreateElement("MacroID");
                XmlElement xmlDelayType = xdoc.CreateElement("DelayType");
                XmlElement xmlIsNewMacro = xdoc.CreateElement("IsNewMacro");

                xmlNumber.InnerText = m.Number.ToString();
                xmlMacroName.InnerText = m.MacroName;
                xmlMacroID.InnerText = m.MacroID.ToString();
                // Booleans are written as 0 or 1. The readers treat any text other than 0 as true.
                xmlDelayType.InnerText = m.DelayType == false ? "0" : "1";
                xmlIsNewMacro.InnerText = m.IsNewMacro == false ? "0" : "1";

                xmlMacro.AppendChild(xmlNumber);
                xmlMacro.AppendChild(xmlMacroName);
                xmlMacro.AppendChild(xmlMacroID);
                xmlMacro.AppendChild(xmlDelayType);
                xmlMacro.AppendChild(xmlIsNewMacro);

                

                // Every list item must be a LayerItem: the as casts give null for anything else,
                // the member access then throws, and the catch turns that into false. An empty
                // list writes an empty Data element.
                foreach (var item in DataListBox.Items)
                {
                    XmlElement xmlLayerItem = xdoc.CreateElement("LayerItem");
                    XmlElement xmlID = xdoc.CreateElement("ID");
                    XmlElement xmlKeyValue = xdoc.CreateElement("KeyValue");
                    XmlElement xmlContent = xdoc.CreateElement("Content");
                    XmlElement xmlDelay = xdoc.CreateElement("Delay");
                    XmlElement xmlEventType = xdoc.CreateElement("EventType");
                    XmlElement xmlPointX = xdoc.CreateElement("PointX");
                    XmlElement xmlPointY = xdoc.CreateElement("PointY");

                    xmlID.InnerText = (item as LayerItem).Num.ToString();
                    xmlKeyValue.InnerText = (item as LayerItem).KeyValue.ToString();
                    xmlContent.InnerText = (item as LayerItem).MyContent;
                    xmlDelay.InnerText = (item as LayerItem).Delay.ToString();
                    xmlEventType.InnerText = (item as LayerItem).EventType.ToString();
                    xmlPointX.InnerText = (item as LayerItem).PointX.ToString();
                    xmlPointY.InnerText = (item as LayerItem).PointY.ToString();

                    
                    // The append order differs from the creation order above, with Content before
                    // KeyValue. The readers find children by name, so the order does not matter to
                    // them.
                    xmlLayerItem.AppendChild(xmlID);
                    xmlLayerItem.AppendChild(xmlContent);
                    xmlLayerItem.AppendChild(xmlDelay);
                    xmlLayerItem.AppendChild(xmlEventType);
                    xmlLayerItem.AppendChild(xmlKeyValue);
                    xmlLayerItem.AppendChild(xmlPointX);
                    xmlLayerItem.AppendChild(xmlPointY);

                    xmlMacroData.AppendChild(xmlLayerItem);
                }

                Root.AppendChild(xmlMacro);
                Root.AppendChild(xmlMacroData);

                xdoc.AppendChild(Root);

                // True is returned only when Save completes. Any exception while building or
                // saving returns false and discards the exception's details.
                xdoc.Save(OutputPath);

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 导入宏数据
        /// </summary>
        /// <param name="InputPath">导入路径</param>
        /// <param name="MacroMain">宏主界面对象</param>
        /// <returns></returns>
        public bool InputMacro(string InputPath, MacroMain MacroMain)
        {
            // Unlike OutputMacro, nothing here is caught. A missing file, malformed XML, a missing
            // child element or a number that does not parse throws to the caller, possibly after
            // the macro has already been added.
            bool imported = false;
            XmlDocument xdoc = new XmlDocument();
            // With XmlResolver null, the loader does not fetch external DTDs or entities that the
            // file refers to.
            xdoc.XmlResolver = null;
            xdoc.Load(InputPath);

            // The // queries match the first Macro and the first Data element anywhere in the
            // document, not only those under MacroData.
            XmlNode nodeMarco = xdoc.SelectSingleNode("//Macro");
            XmlNode nodeData = xdoc.SelectSingleNode("//Data");

            if (nodeMarco != null && nodeData != null)
            {
                // The MacroID stored in the file is not read. The ID comes from
                // MacroMain.AddMacroID instead.
                Macro m = new Macro()
                {
                    Number = Convert.ToInt16(nodeMarco.SelectSingleNode("Number").InnerText),
                    MacroID = MacroMain.AddMacroID(),
                    MacroName = nodeMarco.SelectSingleNode("MacroName").InnerText,
                    DelayType = nodeMarco.SelectSingleNode("DelayType").InnerText == "0" ? false : true,
                    IsNewMacro = nodeMarco.SelectSingleNode("IsNewMacro").InnerText == "0" ? false : true
                };

                // The macro is registered before its layers are read, so a failure in the loop
                // below leaves the macro in MacroMain with only the steps read so far.
                MacroMain.AddMacro(m);

                if (nodeData != null)
                {
                    // Each child node of Data becomes one LayerItem, in file order. A child that
                    // lacks any of the seven named elements makes SelectSingleNode return null,
                    // and the InnerText access then throws.
                    foreach (XmlNode item in nodeData)
                    {
                        // Delay is parsed as Int32 here, so values up to 2147483647 load. KeyValue
                        // must fit a byte (0 to 255), and the other numbers must fit Int16.
                        MacroMain.MacroLayers.Add(new LayerItem()
                        {
                            EventType = Convert.ToInt16(item.SelectSingleNode("EventType").InnerText),
                            KeyValue = Convert.ToByte(item.SelectSingleNode("KeyValue").InnerText),
                            MyContent = item.SelectSingleNode("Content").InnerText,
                            Num = Convert.ToInt16(item.SelectSingleNode("ID").InnerText),
                            Delay = Convert.ToInt32(item.SelectSingleNode("Delay").InnerText),
                            PointX = Convert.ToInt16(item.SelectSingleNode("PointX").InnerText),
                            PointY = Convert.ToInt16(item.SelectSingleNode("PointY").InnerText)
                        });
                    }

                    imported = true;
                    // The list is bound only after all layers are added. imported becomes true
                    // only when both Macro and Data were found, so returning false means one of
                    // them was missing.
                    MacroMain.MacroDataListBindXml();

                    // Sleep blocks the calling thread for one second after the bind. On the UI
                    // thread, the window cannot process input during that time.
                    System.Threading.Thread.Sleep(1000);
                }
            }

            return imported;
        }
        //导入宏数据
        public List<Macro> ReaderMacro(string InputPath)
        {
            // The returned list holds at most one macro and is empty when Macro or Data is
            // missing. Load and parse errors throw, as in InputMacro.
            List<Macro> MList = new List<Macro>();
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(InputPath);

            Macro m = null;

            XmlNode nodeMarco = xdoc.SelectSingleNode("//Macro");
            XmlNode nodeData = xdoc.SelectSingleNode("//Data");

            if (nodeMarco != null && nodeData != null)
            {
                // The stored MacroID is kept here, parsed as Int16, and nothing is added to
                // MacroMain, so reading a file has no effect on the current macro list.
                m = new Macro()
                {
                    Number = Convert.ToInt16(nodeMarco.SelectSingleNode("Number").InnerText),
                    MacroID = Convert.ToInt16(nodeMarco.SelectSingleNode("MacroID").InnerText),
                    MacroName = nodeMarco.SelectSingleNode("MacroName").InnerText,
                    DelayType = nodeMarco.SelectSingleNode("DelayType").InnerText == "0" ? false : true,
                    IsNewMacro = nodeMarco.SelectSingleNode("IsNewMacro").InnerText == "0" ? false : true

                };
                if (nodeData != null)
                {
                    // A new MacroDatas and layer collection are created for each macro, so a Data
                    // element with no children still gives an empty, non-null collection.
                    m.MacroItemData = new MacroDatas();
                    m.MacroItemData.MacroLayers = new System.Collections.ObjectModel.ObservableCollection<LayerItem>();
                    foreach (XmlNode item in nodeData)
                    {
                        // Delay is parsed with ToInt16 here, so a value above 32767 throws
                        // OverflowException, even though InputMacro accepts it.
                        m.MacroItemData.MacroLayers.Add(new LayerItem()
                        {
                            EventType = Convert.ToInt16(item.SelectSingleNode("EventType").InnerText),
                            KeyValue = Convert.ToByte(item.SelectSingleNode("KeyValue").InnerText),
                            MyContent = item.SelectSingleNode("Content").InnerText,
                            Num = Convert.ToInt16(item.SelectSingleNode("ID").InnerText),
                            Delay = Convert.ToInt16(item.SelectSingleNode("Delay").InnerText),
                            PointX = Convert.ToInt16(item.SelectSingleNode("PointX").InnerText),
                            PointY = Convert.ToInt16(item.SelectSingleNode("PointY").InnerText)
                        });
                    }
                }
                MList.Add(m);
            }

            return MList;
        }

        public int AddMacroID()
        {
            // The loop tests IDs 1 to 100 in order and returns the first one no macro in
            // MacroMain.MarcoNames uses. With IDs 1, 2 and 4 in use, i=1 and i=2 are taken and 3
            // is returned. If all 100 are taken, the loop finds no match and freeID keeps its
            // start value, 1.
            int freeID = 1;
            bool isFree = true;
            for (int i = 1; i <= 100; i++)
            {
                isFree = true;
                foreach (Macro item in MacroMain.MarcoNames)
                {
                    if (i == item.MacroID)
                    {
                        isFree = false;
                        break;
                    }
                }
                if (isFree == true)
                {
                    freeID = i;
                    break;
                }
            }
            return freeID;
        }

        /// <summary>
        /// 转换XML语言文件为DataTable
        /// </summary>
        /// <returns></returns>
        public DataTable ConvertXMLToDataSet()
        {
            StringReader sr = null;
            XmlTextReader xmlReader = null;
            string xmlLan = string.Empty;
            // The path is always under the install folder, not the user copy that InitFileDir
            // makes, so the table comes from there even on Windows 6 or later.
            xmlLan = System.Windows.Forms.Application.StartupPath + @"\DataFile\LanguageFile\table.xml";

            try
            {
                DataSet xmlDS = new DataSet();
                // The whole file is read as text and then parsed from memory. XmlResolver null
                // keeps the parser from loading external resources.
                sr = new StringReader(File.ReadAllText(xmlLan));
                xmlReader = new XmlTextReader(sr);
                xmlReader.XmlResolver = null;
                xmlDS.ReadXml(xmlReader);
                // Only the first table is returned. A file that yields no tables makes Tables[0]
                // throw, and the catch returns null, the same as for a missing or malformed file.
                return xmlDS.Tables[0];
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                return null;
            }
            finally
            {
                // The reader is closed on every path, including the null return from the catch.
                if (xmlReader != null)
                    xmlReader.Close();
            }
        }


        /// <summary>
        /// 选择对应的属性面板
        /// </summary>
        /// <param name="KeyID"></param>
        /// <returns></returns>
        public static KeySetting.KeyType SelectKeyType(byte KeyID)
        {
            // The result comes from the matching case or from the default. The start value matters
            // only for codes whose case assigns nothing.
            KeySetting.KeyType m_KeyType = KeySetting.KeyType.鼠标功能;
            switch (KeyID)
            {
                // Code 0 gets 键盘命令 explicitly, the same panel the default gives unlisted codes.
                case 0:
                    m_KeyType = KeySetting.KeyType.键盘命令;
                    break;
                // Cases are not in numeric order, so search the whole switch before adding a code.
                // A repeated case label does not compile.
                case 193:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 155:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 156:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 157:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 158:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 159:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 165:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                // Page down and page up, on the accessory panel.
                case 166:
                case 167:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 200:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                // Codes 144 to 150, 160 to 164, 192 and 194 to 197 all map to 媒体命令.
                case 144:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 145:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 146:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 147:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 148:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 149:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 150:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                // 附件功能 covers 152, 154, 155 to 159, 166, 167, 189 to 191, 198, 199, 232 to 234 and
                // 236 to 239.
                case 152:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 154:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 160:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 161:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 162:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 163:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 164:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                // Codes 176 to 184, 187, 188, 193, 200, 208 to 216 and 218 to 220 map to 鼠标功能.
                case 176:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 177:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 178:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 179:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 180:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 181:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 182:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 183:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 184:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                // 185 sits among the 鼠标功能 codes but maps to 热键功能, as do 165, 217, 224 to 231 and
                // 235.
                case 185:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                // 186 assigns nothing, so it returns the start value 鼠标功能 rather than the
                // default's 键盘命令.
                case 186:
                    break;
                case 187:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 188:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 189:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 190:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 191:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 192:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 194:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 195:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 196:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 197:
                    m_KeyType = KeySetting.KeyType.媒体命令;
                    break;
                case 198:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 199:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                // 201 and 202 are the only codes that map to 选择枪支.
                case 201:
                    m_KeyType = KeySetting.KeyType.选择枪支;
                    break;
                case 202:
                    m_KeyType = KeySetting.KeyType.选择枪支;
                    break;
               
                case 208:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 209:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 210:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 211:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 212:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 213:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 214:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 215:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 216:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 217:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 218:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 219:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                case 220:
                    m_KeyType = KeySetting.KeyType.鼠标功能;
                    break;
                // 240 to 243 are the only codes for 一键宏命令. They come before 224 to 239 in the
                // source, but a switch does not depend on case order.
                case 240:
                case 241:
                case 242:
                case 243:
                    //一键宏
                    m_KeyType = KeySetting.KeyType.一键宏命令;
                    break;
                case 224:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 225:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 226:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 227:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 228:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 229:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 230:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 231:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                // 232 to 234 and 236 to 239 give 附件功能, while 235 between them gives 热键功能.
                case 232:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 233:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 234:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 235:
                    m_KeyType = KeySetting.KeyType.热键功能;
                    break;
                case 236:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 237:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 238:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                case 239:
                    m_KeyType = KeySetting.KeyType.附件功能;
                    break;
                // Codes with no case open the keyboard panel, the same as 0. These include 1 to
                // 143, 151, 153, 168 to 175, 203 to 207, 221 to 223 and 244 to 255.
                default:
                    m_KeyType = KeySetting.KeyType.键盘命令;
                    break;
            }
            // For example, 150 returns 媒体命令, 151 falls to the default and returns 键盘命令, and 186
            // returns 鼠标功能.
            return m_KeyType;
        }

    }


}
