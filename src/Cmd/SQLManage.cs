/*
 * Stores the mouse settings in a SQLite database at SqlPath, using the Profile, MacroInfo,
 * GameMacroInfo and Config tables, mostly keyed by profile name. Callers pass a SaveType or
 * SaveMacroType to SelectData, SaveData or SaveMacroData, which choose the SQL and hand it to
 * QueryTable, ParamSaveData or a per-setting method that opens its own connection and transaction.
 * Structured values such as light settings, macro layers, game macros and whole exported profiles
 * go through SerializeObjectToData (JSON, Encoding.Default bytes, gzip) and come back through
 * DeSerializeDataToString and DeserializeJsonToObject. Key assignments are stored column by
 * column: Key_List positions 0 to 8 map to the Left, Right, Mid, Forward, Back, Increase, Reduce,
 * RollerUp and RollerDown columns.
 */
using G90Pro.子界面;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace G90Pro.Cmd
{
    /// <summary>
    /// 数据库相关操作类
    /// </summary>
    public class SQLManage
    {
        /// <summary>
        /// Every method builds a fresh connection string from this path and opens a new connection
        /// per call, so it must be set before the first database call; no connection is kept
        /// between calls.
        /// </summary>
        public static string SqlPath;//存放数据库文件路径

        /// <summary>
        /// 读取SQL数据
        /// </summary>
        /// <param name="MyDirEntity">设置数据对象</param>
        /// <param name="Save">类型</param>
        /// <param name="profileName">配置文件名</param>
        public static DataTable SelectData(DriverEntity MyDirEntity, SaveType Save, string profileName)
        {
            // Only the Roller, MousePoint, MouseClick, ProfileSelectAll, Profile and
            // ProfileAppSwicth cases assign a query here. MyDirEntity is not read, which is why
            // OutProfile can pass null.
            string Sql = string.Empty;
            switch (Save)
            {
                case SaveType.MainWin:
                    break;
                case SaveType.DPI:
                    break;
                case SaveType.RP:
                    break;
                case SaveType.Roller:
                    // Reads back exactly the two columns SaveWheel writes, WheelLines holding the
                    // entity's WheelSpeed.
                    Sql = "select WheelLines,WheelPage from Profile where ProfileName=@ProfileName";
                    break;
                case SaveType.Light:
                    break;
                case SaveType.MousePoint:
                    // Same column pair that SaveMousePoint writes from MousePoint and
                    // MouseSpeedaccuracy.
                    Sql = "select MouseSpeed,MouseSpeedaccuracy from Profile where ProfileName=@ProfileName";
                    break;
                case SaveType.MouseHeight:
                    break;
                case SaveType.MouseJdu:
                    break;
                case SaveType.MouseClick:
                    Sql = "select DoubleClkSpeed from Profile where ProfileName=@ProfileName";
                    break;
                case SaveType.ProfileSelectAll:
                    // Has no WHERE clause, so the result holds one row per profile whatever
                    // profileName is; the Apply flag set by SwitchProfile shows which profile is
                    // active.
                    Sql = string.Format("select Number,ProfileName,Apply,IsChooseLink,LinkName,PID,Icon from Profile");
                    break;
                case SaveType.Profile:
                    // Returns the whole row for one profile; OutProfile reads columns from row 0
                    // of this result by name.
                    Sql = "select * from Profile where ProfileName=@ProfileName";
                    break;
                case SaveType.ProfileAppSwicth:
                    Sql = string.Format("select Number,ProfileName,IsChooseLink,LinkName,PID from Profile");
                    break;
            }
            // @ProfileName is always bound, including for the two listing queries that do not
            // reference it.
            return QueryTable(Sql, new SQLiteParameter[] { new SQLiteParameter("@ProfileName", profileName) });
        }
        /// <summary>
        /// 查询操作
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        static DataTable QueryTable(string sql, SQLiteParameter[] parameters = null)
        {
            // Returns all rows in a new DataTable. An empty result gives a table with columns and
            // no rows, while a failure to open the file or to run the query throws to the caller.
            DataTable dt = new DataTable();
            //实例化数据链接
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                // This transaction is never committed, so disposing it rolls back; the selected
                // rows are already copied into dt by then, so the result is unaffected.
                using (conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        if (parameters != null)
                        {
                            // Parameters are optional; ConfigRead calls with none.
                            command.Parameters.AddRange(parameters);
                        }
                        SQLiteDataAdapter da = new SQLiteDataAdapter(command);//执行SQL语句
                        // Because conn is already open, Fill uses it as is and builds dt's columns
                        // from the result set.
                        da.Fill(dt);//填充到表格
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// 数据保存
        /// </summary>
        public static void SaveData(DriverEntity MyDirEntity, SaveType Save, string ProfileName)
        {
            // Maps each save type to one writer method. None of them returns a status, so the
            // caller cannot tell whether a row matched. ProfileSelectAll, Profile and
            // ProfileAppSwicth match no case and return without touching the database.
            switch (Save)
            {
                //主界面保存
                case SaveType.MainWin:
                    MainWin(MyDirEntity, ProfileName);
                    break;
                //全部保存
                case SaveType.All:
                    UpdateAll(MyDirEntity, ProfileName);
                    break;
                //dpi界面保存
                case SaveType.DPI:
                    SaveDPI(MyDirEntity, ProfileName);
                    break;
                //轮询率界面保存
                case SaveType.RP:
                    SaveRP(MyDirEntity, ProfileName);
                    break;
                //滚轮界面保存
                case SaveType.Roller:
                    SaveWheel(MyDirEntity, ProfileName);
                    break;
                //灯光保存
                case SaveType.Light:
                    LightSave(MyDirEntity, ProfileName);                    
                    break;
                //鼠标指针保存
                case SaveType.MousePoint:
                    SaveMousePoint(MyDirEntity, ProfileName);
                    break;
                //鼠标高度保存
                case SaveType.MouseHeight:
                    SaveMouseHeight(MyDirEntity, ProfileName);
                    break;
                //鼠标角度捕捉保存
                case SaveType.MouseJdu:
                    SaveMouseJdu(MyDirEntity, ProfileName);
                    break;
                //鼠标双击速度保存
                case SaveType.MouseClick:
                    SaveDoubleClick(MyDirEntity,ProfileName);
                    break;
                //配置文件添加保存
                case SaveType.ProfileAdd:

                    break;
                //配置文件切换保存
                case SaveType.ProfileSwicth:
                    // Only ProfileName is used for switching and deleting; the entity is ignored
                    // in these two cases.
                    SwitchProfile(ProfileName);
                    break;
                //配置文件删除保存
                case SaveType.ProfileDel:
                    DelProfile(ProfileName);
                    break;
            }
        }
        /// <summary>
        /// 读取MacroName表数据填充到列表
        /// </summary>
        public static List<Macro> SelectMacro(string ProfileName,string Name)
        {
            // Builds one Macro per MacroInfo row matching both the macro name and the profile.
            // Each row's MacroData blob is gunzipped to JSON and turned into MacroDatas; no match
            // returns an empty list.
            List<Macro> Marcolist = new List<Macro>();
            string sql = "select * from MacroInfo where MacroName=@MacroName and ProfileName=@ProfileName";
            DataTable dt = SQLManage.QueryTable(sql, new SQLiteParameter[]
            {
                new SQLiteParameter("@MacroName", Name),
                new SQLiteParameter("@ProfileName", ProfileName),
            });
            foreach (DataRow dr in dt.Rows)
            {
                // The cast needs MacroData to hold a blob; a NULL there is DBNull and the cast
                // throws.
                var Sour = (byte[])dr["MacroData"];//获取字段

                var data = DeSerializeDataToString(Sour);

                Macro Marco = new Macro();

                MacroDatas MJData = DeserializeJsonToObject<MacroDatas>(data);

                // Convert.ToInt16 throws OverflowException for stored values outside -32768 to
                // 32767.
                Marco.Number = Convert.ToInt16(dr["Number"]);
                Marco.MacroID = Convert.ToInt16(dr["MacroID"]);
                // The WHERE clause fixes MacroName, so every row carries the same name and reading
                // it from row 0 gives the same value as reading it from dr.
                Marco.MacroName = dt.Rows[0]["MacroName"].ToString();
                Marco.IsNewMacro = Convert.ToBoolean(dr["IsNewMacro"]);
                Marco.DelayType = Convert.ToBoolean(dr["DelayType"]);
                Marco.MacroItemData = MJData;
                Marcolist.Add(Marco);
            }
            return Marcolist;
        }
        /// <summary>
        /// 读取MacroName表全部数据填充到列表
        /// </summary>
        public static List<Macro> SelectAllMacro(string ProfileName)
        {
            // Same row conversion as SelectMacro but for every macro of the profile, so the list
            // can contain several macro names; OutProfile packs this list into the exported file.
            List<Macro> Marcolist = new List<Macro>();
            string sql = "select * from MacroInfo where ProfileName=@ProfileName";
            DataTable dt = SQLManage.QueryTable(sql, new SQLiteParameter[] { new SQLiteParameter("@ProfileName", ProfileName) });
            foreach (DataRow dr in dt.Rows)
            {
                var Sour = (byte[])dr["MacroData"];//获取字段

                var data = DeSerializeDataToString(Sour);

                Macro Marco = new Macro();

                MacroDatas MJData = DeserializeJsonToObject<MacroDatas>(data);

                Marco.Number = Convert.ToInt16(dr["Number"]);
                Marco.MacroID = Convert.ToInt16(dr["MacroID"]);
                Marco.MacroName = dr["MacroName"].ToString();
                Marco.IsNewMacro = Convert.ToBoolean(dr["IsNewMacro"]);
                Marco.DelayType = Convert.ToBoolean(dr["DelayType"]);
                Marco.MacroItemData = MJData;
                Marcolist.Add(Marco);
            }
            return Marcolist;
        }
        /// <summary>
        /// 保存宏记录
        /// </summary>
        /// <param name="NewMacro">宏对象</param>
        /// <param name="MacroLayers">宏记录</param>
        /// <param name="MacroType">操作类型</param>
        /// <param name="ProfileName">配置文件名</param>
        /// <returns></returns>
        public static int SaveMacroData(Macro NewMacro, ObservableCollection<LayerItem> MacroLayers, SaveMacroType MacroType,string ProfileName)
        {
            // Returns 1 when the chosen statement changed at least one row, otherwise 0.
            // ParamSaveData already turns database errors into false. The catch here covers
            // failures while building parameters or serializing MacroLayers, which also end with
            // 0.
            int num = 0;
            SQLiteParameter[] sp = null;
            string sql = string.Empty;
            try
            {
                switch (MacroType)
                {
                    case SaveMacroType.UpMacroNameData:
                        sp = new SQLiteParameter[]
                        {
                             new SQLiteParameter("@ProfileName",DbType.String),
                             new SQLiteParameter("@MacroID",DbType.Int32),
                             new SQLiteParameter("@MacroName",DbType.String)
                        };
                        // Renames the macro matched by MacroID within the profile; the stored
                        // MacroData blob is left unchanged.
                        sql = "Update MacroInfo set MacroName=@MacroName where ProfileName=@ProfileName and MacroID=@MacroID";
                        sp[0].Value = ProfileName;
                        sp[1].Value = NewMacro.MacroID;
                        sp[2].Value = NewMacro.MacroName;
                        break;
                    case SaveMacroType.MacroNameData:
                        break;
                    case SaveMacroType.MacroItemData:

                        // Wraps the layers in a new MacroDatas so the stored JSON has the shape
                        // SelectMacro deserializes back into MacroItemData.
                        MacroDatas MDatas = new MacroDatas();
                        MDatas.MacroLayers = MacroLayers;
                        byte[] MjData = SerializeObjectToData(MDatas);
                        sp = new SQLiteParameter[]
                            {
                            new SQLiteParameter("@ProfileName",DbType.String),
                            new SQLiteParameter("@Number",DbType.Int32),
                            new SQLiteParameter("@MacroID",DbType.Int32),
                             new SQLiteParameter("@MacroName",DbType.String),
                             new SQLiteParameter("@DelayType",DbType.Boolean),
                            new SQLiteParameter("@IsNewMacro",DbType.Boolean),
                             new SQLiteParameter("@MacroData",DbType.Binary),
                            };
                        sp[0].Value = ProfileName;
                        sp[1].Value = NewMacro.Number;
                        sp[2].Value = NewMacro.MacroID;
                        sp[3].Value = NewMacro.MacroName;
                        sp[4].Value = NewMacro.DelayType;
                        sp[5].Value = NewMacro.IsNewMacro;
                        sp[6].Value = MjData;
                        // The insert has no column list, so the seven values must follow
                        // MacroInfo's column order: ProfileName, Number, MacroID, MacroName,
                        // DelayType, IsNewMacro, MacroData.
                        sql = "insert into MacroInfo values(@ProfileName,@Number,@MacroID,@MacroName,@DelayType,@IsNewMacro,@MacroData)";
                        break;
                    case SaveMacroType.DelMacro:
                        sp = new SQLiteParameter[]
                            {
                            new SQLiteParameter("@MacroID",DbType.Int32),
                            new SQLiteParameter("@ProfileName",DbType.String),
                            };
                        // Deletes every row with this MacroID in the profile, whatever its name or
                        // Number.
                        sql = "Delete from MacroInfo where MacroID=@MacroID and ProfileName=@ProfileName";
                        sp[0].Value = NewMacro.MacroID;
                        sp[1].Value = ProfileName;
                        break;
                    case SaveMacroType.UpMacroItemData:

                        MacroDatas updateDatas = new MacroDatas();
                        updateDatas.MacroLayers = MacroLayers;
                        byte[] updateBlob = SerializeObjectToData(updateDatas);
                        sp = new SQLiteParameter[]
                            {
                            new SQLiteParameter("@MacroID",DbType.Int32),
                             new SQLiteParameter("@MacroName",DbType.String),
                             new SQLiteParameter("@MacroData",DbType.Binary),
                             new SQLiteParameter("@ProfileName",DbType.String),
                            };
                        // Replaces only the blob. Name, id and profile must all match, so if the
                        // database holds a different name than NewMacro.MacroName, no row matches
                        // and the method returns 0.
                        sql = "Update MacroInfo set MacroData=@MacroData where MacroName=@MacroName and MacroID=@MacroID and ProfileName=@ProfileName";
                        sp[0].Value = NewMacro.MacroID;
                        sp[1].Value = NewMacro.MacroName;
                        sp[2].Value = updateBlob;
                        sp[3].Value = ProfileName;
                        break;
                }
                // Turns ParamSaveData's bool into the 1 or 0 result.
                num = ParamSaveData(sql, sp) == true ? 1 : 0;
            }
            catch (Exception e)
            {
            }
            return num;
        }
        /// <summary>
        /// 获取游戏全部数据
        /// </summary>
        /// <param name="profileName"></param>
        /// <param name="G"></param>
        public static void GetAllGameList(string profileName,ref ObservableCollection<GameMacro> G)
        {
            // Clears and refills the caller's collection in place, so anything bound to that same
            // instance sees the new items. Each row's Data blob holds one whole GameMacro as
            // gzipped JSON.
            G.Clear();
            string sql = "select * from GameMacroInfo where ProfileName=@ProfileName";
            DataTable dt = QueryTable(sql, new SQLiteParameter[] { new SQLiteParameter("@ProfileName", profileName) });
            foreach (DataRow dr in dt.Rows)
            {
                // The cast needs Data to be a blob; a NULL value throws here and stops filling G
                // partway.
                byte[] Data = (byte[])dr["Data"];
                string data = DeSerializeDataToString(Data);
                GameMacro game = DeserializeJsonToObject<GameMacro>(data);
                G.Add(game);
            }
        }
        /// <summary>
        /// 判断是否可以插入数据
        /// </summary>
        /// <param name="ProfileName"></param>
        /// <param name="gamemarco"></param>
        /// <returns></returns>
        public static bool SelectGameMacroInsert(string ProfileName,GameMacro gamemarco)
        {
            // Returns true only when no GameMacroInfo row has this profile and MacroID, meaning an
            // insert would not repeat the pair. A failed query also returns false, so an error
            // blocks the insert rather than allowing it.
            try
            {
                string sql = "select * from GameMacroInfo where ProfileName=@ProfileName and MacroID=@MacroID";
                DataTable dt = QueryTable(sql, new SQLiteParameter[]
                {
                    new SQLiteParameter("@ProfileName", ProfileName),
                    new SQLiteParameter("@MacroID", gamemarco.MacroID),
                });
                if (dt != null && dt.Rows.Count > 0) return false;
                return true;
            }
            catch (Exception e)
            {

                return false;
            }
        }
        /// <summary>
        /// 保存游戏设置
        /// </summary>
        /// <param name="ProfileName"></param>
        /// <param name="gamemarco"></param>
        public static bool SaveGameMacro(string ProfileName, GameMacro gamemarco)
        {
            // Stores the whole GameMacro as one gzipped JSON blob. MacroID is also kept as its own
            // column so rows can be matched without unpacking Data. The insert runs whether or not
            // the pair already exists, so SelectGameMacroInsert is the check against duplicates.
            SQLiteParameter[] sp = new SQLiteParameter[]
                 {
                            new SQLiteParameter("@ProfileName",DbType.String),
                            new SQLiteParameter("@MacroID",DbType.Int16),
                            new SQLiteParameter("@Data",DbType.Binary),
                 };
            byte[] Data = SerializeObjectToData(gamemarco);
            sp[0].Value = ProfileName;
            sp[1].Value = gamemarco.MacroID;
            sp[2].Value = Data;

            // Positional insert: GameMacroInfo's columns must be ProfileName, MacroID and Data, in
            // that order.
            string sql = "Insert into GameMacroInfo values(@ProfileName,@MacroID,@Data)";
            return ParamSaveData(sql, sp);
        }

        /// <summary>
        /// 修改游戏宏数据
        /// </summary>
        /// <param name="gamemacro"></param>
        /// <returns></returns>
        public static bool UpdateGameMacro(string ProfileName, GameMacro gamemacro)
        {
            // Rewrites the Data blob of the row matching profile and MacroID. Returns false when
            // no row matches, for example for a game macro that was never inserted with
            // SaveGameMacro.
            SQLiteParameter[] sp = new SQLiteParameter[]
                {
                            new SQLiteParameter("@ProfileName",DbType.String),
                            new SQLiteParameter("@MacroID",DbType.Int16),
                            new SQLiteParameter("@Data",DbType.Binary),
                };
            // The MacroID inside the new blob and the MacroID column used for matching both come
            // from gamemacro, so they stay equal.
            byte[] Data = SerializeObjectToData(gamemacro);
            sp[0].Value = ProfileName;
            sp[1].Value = gamemacro.MacroID;
            sp[2].Value = Data;
            string sql = "update GameMacroInfo set Data=@Data where ProfileName=@ProfileName and MacroID=@MacroID";
            return ParamSaveData(sql, sp);
        }
        /// <summary>
        /// 删除游戏宏数据
        /// </summary>
        /// <param name="gamemacro"></param>
        /// <returns></returns>
        public static bool DelGameMacro(string ProfileName,GameMacro gamemacro)
        {
            // Matches on profile and MacroID only; the blob contents are not compared. Returns
            // false when nothing was deleted.
            SQLiteParameter[] sp = new SQLiteParameter[]
                {
                            new SQLiteParameter("@ProfileName",DbType.String),
                            new SQLiteParameter("@MacroID",DbType.Int16),
                };
            sp[0].Value = ProfileName;
            sp[1].Value = gamemacro.MacroID;
            string sql = "Delete from GameMacroInfo where ProfileName=@ProfileName and MacroID=@MacroID";
            return ParamSaveData(sql, sp);
        }
        /// <summary>
        /// 删除所有游戏宏数据
        /// </summary>
        /// <param name="ProfileName"></param>
        /// <returns></returns>
        public static bool DelAllGameMacro(string ProfileName)
        {
            // Removes every game macro of the profile. A profile with none also returns false, so
            // false does not by itself mean a failure.
            SQLiteParameter[] sp = new SQLiteParameter[]
                {
                            new SQLiteParameter("@ProfileName"),
                };
            sp[0].Value = ProfileName;
            string sql = "Delete from GameMacroInfo where ProfileName=@ProfileName";
            return ParamSaveData(sql, sp);
        }
        /// <summary>
        /// 保存灯光设置
        /// </summary>
        public static void LightSave(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            SQLiteParameter[] sp = new SQLiteParameter[]
                {
                            new SQLiteParameter("@Light"),
                            new SQLiteParameter("@ProfileName"),
                };
            // Uses the same blob format as the other stored objects, so OutProfile can read it
            // back with DeSerializeDataToString and DeserializeJsonToObject<LightSetting>.
            byte[] Light = SerializeObjectToData(MyDirEntity.Light_Setting);
            sp[0].Value = Light;
            sp[1].Value = ProfileName;
            string sql = "UPDATE Profile SET Light=@Light WHERE ProfileName = @ProfileName ";
            // The bool from ParamSaveData is not passed on, so callers cannot tell a written row
            // from a profile name that matched nothing.
            ParamSaveData(sql, sp);
        }
        /// <summary>
        /// 主界面保存
        /// </summary>
        static void MainWin(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Key values are formatted into the SQL text as quoted literals; only ProfileName is
            // bound as a parameter. For Key_List[k], KeyID fills placeholder 1+5k and Byte1 to
            // Byte4 fill 2+5k to 5+5k, so k = 3 fills {16} to {20}, the Forward columns. Key_List
            // needs at least nine entries, or indexing throws before the database is opened.
            string sql = string.Format("UPDATE Profile SET "
                  + " Mouse = '{0}',"
                  + "LeftKey = '{1}',LeftByte1 = '{2}',LeftByte2 = '{3}',LeftByte3 = '{4}',LeftByte4 = '{5}',"
                  + "RightKey = '{6}', RightByte1 = '{7}',RightByte2 = '{8}',RightByte3 = '{9}',RightByte4 = '{10}',"
                  + "MidKey = '{11}',MidByte1 = '{12}',MidByte2 = '{13}',MidByte3 = '{14}',MidByte4 = '{15}',"
                  + "ForwardKey  = '{16}',ForwardByte1 = '{17}',ForwardByte2 = '{18}',ForwardByte3 = '{19}',ForwardByte4 = '{20}'," //4
                  + "BackKey = '{21}',BackByte1 = '{22}',BackByte2 = '{23}',BackByte3 = '{24}',BackByte4 = '{25}'," //5
                  + "IncreaseKey = '{26}',IncreaseByte1 = '{27}',IncreaseByte2 = '{28}',IncreaseByte3 = '{29}',IncreaseByte4 = '{30}'," //6
                  + "ReduceKey = '{31}',ReduceByte1 = '{32}',ReduceByte2 = '{33}',ReduceByte3 = '{34}',ReduceByte4 = '{35}'," //7
                  + "RollerUpKey = '{36}',RollerUpByte1 = '{37}',RollerUpByte2 = '{38}', RollerUpByte3 = '{39}', RollerUpByte4 = '{40}',"
                  + "RollerDownKey = '{41}',RollerDownByte1 = '{42}',RollerDownByte2 = '{43}',RollerDownByte3 = '{44}',RollerDownByte4 = '{45}'" //8

                  + " WHERE ProfileName = @ProfileName",
                 "MG633",
                 MyDirEntity.Key_List[0].KeyID, MyDirEntity.Key_List[0].Byte1, MyDirEntity.Key_List[0].Byte2, MyDirEntity.Key_List[0].Byte3, MyDirEntity.Key_List[0].Byte4, //1
                 MyDirEntity.Key_List[1].KeyID, MyDirEntity.Key_List[1].Byte1, MyDirEntity.Key_List[1].Byte2, MyDirEntity.Key_List[1].Byte3, MyDirEntity.Key_List[1].Byte4, //2
                 MyDirEntity.Key_List[2].KeyID, MyDirEntity.Key_List[2].Byte1, MyDirEntity.Key_List[2].Byte2, MyDirEntity.Key_List[2].Byte3, MyDirEntity.Key_List[2].Byte4, //3
                 MyDirEntity.Key_List[3].KeyID, MyDirEntity.Key_List[3].Byte1, MyDirEntity.Key_List[3].Byte2, MyDirEntity.Key_List[3].Byte3, MyDirEntity.Key_List[3].Byte4, //4
                 MyDirEntity.Key_List[4].KeyID, MyDirEntity.Key_List[4].Byte1, MyDirEntity.Key_List[4].Byte2, MyDirEntity.Key_List[4].Byte3, MyDirEntity.Key_List[4].Byte4, //5
                 MyDirEntity.Key_List[5].KeyID, MyDirEntity.Key_List[5].Byte1, MyDirEntity.Key_List[5].Byte2, MyDirEntity.Key_List[5].Byte3, MyDirEntity.Key_List[5].Byte4, //6
                 MyDirEntity.Key_List[6].KeyID, MyDirEntity.Key_List[6].Byte1, MyDirEntity.Key_List[6].Byte2, MyDirEntity.Key_List[6].Byte3, MyDirEntity.Key_List[6].Byte4, //7
                 MyDirEntity.Key_List[7].KeyID, MyDirEntity.Key_List[7].Byte1, MyDirEntity.Key_List[7].Byte2, MyDirEntity.Key_List[7].Byte3, MyDirEntity.Key_List[7].Byte4, //8
                 MyDirEntity.Key_List[8].KeyID, MyDirEntity.Key_List[8].Byte1, MyDirEntity.Key_List[8].Byte2, MyDirEntity.Key_List[8].Byte3, MyDirEntity.Key_List[8].Byte4);

            // Each call opens its own connection and transaction. The update commits only when it
            // matched a row; otherwise it rolls back, so an unknown ProfileName changes nothing.
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                            transaction.Commit();
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 全部保存
        /// </summary>
        static void UpdateAll(DriverEntity MyDirEntity,string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Writes the nine key groups like MainWin, plus DPI, report rate, wheel, double-click,
            // pointer and angle-snap settings, in one statement. Entity and column names differ:
            // WheelSpeed goes to WheelLines, DoubleClick to DoubleClkSpeed, MousePoint to
            // MouseSpeed and AngleSnap to PointLines. DPIData is the four DPI values joined by
            // spaces; for example 2, 5, 7 and 8 give "2 5 7 8", which OutProfile splits apart
            // again.
            string sql = string.Format("UPDATE Profile SET "
                  + " Mouse = '{0}',"
                  + "LeftKey = '{1}',LeftByte1 = '{2}',LeftByte2 = '{3}',LeftByte3 = '{4}',LeftByte4 = '{5}',"
                  + "RightKey = '{6}', RightByte1 = '{7}',RightByte2 = '{8}',RightByte3 = '{9}',RightByte4 = '{10}',"
                  + "MidKey = '{11}',MidByte1 = '{12}',MidByte2 = '{13}',MidByte3 = '{14}',MidByte4 = '{15}',"
                  + "ForwardKey  = '{16}',ForwardByte1 = '{17}',ForwardByte2 = '{18}',ForwardByte3 = '{19}',ForwardByte4 = '{20}'," //4
                  + "BackKey = '{21}',BackByte1 = '{22}',BackByte2 = '{23}',BackByte3 = '{24}',BackByte4 = '{25}'," //5
                  + "IncreaseKey = '{26}',IncreaseByte1 = '{27}',IncreaseByte2 = '{28}',IncreaseByte3 = '{29}',IncreaseByte4 = '{30}'," //6
                  + "ReduceKey = '{31}',ReduceByte1 = '{32}',ReduceByte2 = '{33}',ReduceByte3 = '{34}',ReduceByte4 = '{35}'," //7
                  + "RollerUpKey = '{36}',RollerUpByte1 = '{37}',RollerUpByte2 = '{38}', RollerUpByte3 = '{39}', RollerUpByte4 = '{40}',"
                  + "RollerDownKey = '{41}',RollerDownByte1 = '{42}',RollerDownByte2 = '{43}',RollerDownByte3 = '{44}',RollerDownByte4 = '{45}',"//8

                  + "DPILevel='{46}',DPIData='{47}',DPISwicth='{48}',Reportrate='{49}'," +
                  "WheelLines='{50}',DoubleClkSpeed='{51}',MouseSpeed='{52}',MouseSpeedaccuracy='{53}',PointLines='{54}',WheelPage='{55}'" +
            "WHERE ProfileName = @ProfileName",
                 "MG633",
                 MyDirEntity.Key_List[0].KeyID, MyDirEntity.Key_List[0].Byte1, MyDirEntity.Key_List[0].Byte2, MyDirEntity.Key_List[0].Byte3, MyDirEntity.Key_List[0].Byte4, //1
                 MyDirEntity.Key_List[1].KeyID, MyDirEntity.Key_List[1].Byte1, MyDirEntity.Key_List[1].Byte2, MyDirEntity.Key_List[1].Byte3, MyDirEntity.Key_List[1].Byte4, //2
                 MyDirEntity.Key_List[2].KeyID, MyDirEntity.Key_List[2].Byte1, MyDirEntity.Key_List[2].Byte2, MyDirEntity.Key_List[2].Byte3, MyDirEntity.Key_List[2].Byte4, //3
                 MyDirEntity.Key_List[3].KeyID, MyDirEntity.Key_List[3].Byte1, MyDirEntity.Key_List[3].Byte2, MyDirEntity.Key_List[3].Byte3, MyDirEntity.Key_List[3].Byte4, //4
                 MyDirEntity.Key_List[4].KeyID, MyDirEntity.Key_List[4].Byte1, MyDirEntity.Key_List[4].Byte2, MyDirEntity.Key_List[4].Byte3, MyDirEntity.Key_List[4].Byte4, //5
                 MyDirEntity.Key_List[5].KeyID, MyDirEntity.Key_List[5].Byte1, MyDirEntity.Key_List[5].Byte2, MyDirEntity.Key_List[5].Byte3, MyDirEntity.Key_List[5].Byte4, //6
                 MyDirEntity.Key_List[6].KeyID, MyDirEntity.Key_List[6].Byte1, MyDirEntity.Key_List[6].Byte2, MyDirEntity.Key_List[6].Byte3, MyDirEntity.Key_List[6].Byte4, //7
                 MyDirEntity.Key_List[7].KeyID, MyDirEntity.Key_List[7].Byte1, MyDirEntity.Key_List[7].Byte2, MyDirEntity.Key_List[7].Byte3, MyDirEntity.Key_List[7].Byte4, //8
                 MyDirEntity.Key_List[8].KeyID, MyDirEntity.Key_List[8].Byte1, MyDirEntity.Key_List[8].Byte2, MyDirEntity.Key_List[8].Byte3, MyDirEntity.Key_List[8].Byte4, //9->DPI
                 MyDirEntity.CurrentDPILv,
                  MyDirEntity.DPI1_X + " " +
                  MyDirEntity.DPI2_X + " " +
                  MyDirEntity.DPI3_X + " " +
                  MyDirEntity.DPI4_X, MyDirEntity.DPISwitch,
                  MyDirEntity.ReportRate,
                  MyDirEntity.WheelSpeed,
                  MyDirEntity.DoubleClick,
                  MyDirEntity.MousePoint,
                  MyDirEntity.MouseSpeedaccuracy,
                  MyDirEntity.AngleSnap,
                  MyDirEntity.WheelPage);
            // Both updates share one transaction, so the settings update and the Light update are
            // committed together or not at all.
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        // When the first update matches no row, neither Commit nor Rollback runs;
                        // disposing the transaction then rolls it back, so nothing is written.
                        if (result > 0)
                        {
                            // The text this command is created with is replaced before it runs,
                            // and it gets its own parameter set for @Light and @ProfileName.
                            using (SQLiteCommand command1 = new SQLiteCommand(sql, conn))
                            {
                                SQLiteParameter[] sp = new SQLiteParameter[]
                                     {
                            new SQLiteParameter("@Light"),
                            new SQLiteParameter("@ProfileName"),
                                     };
                                // Light uses the same gzipped JSON format that LightSave writes.
                                byte[] Light = SerializeObjectToData(MyDirEntity.Light_Setting);
                                sp[0].Value = Light;
                                sp[1].Value = ProfileName;
                                sql = "UPDATE Profile SET Light=@Light WHERE ProfileName = @ProfileName ";
                                command1.CommandText = sql;
                                if (sp != null)
                                {
                                    command1.Parameters.AddRange(sp);
                                }
                                result = command1.ExecuteNonQuery();
                                // Committing also needs the Light update to match. A zero count
                                // rolls back the first update as well.
                                if (result > 0)
                                    transaction.Commit();
                                else
                                    transaction.Rollback();
                            }
                        }
 
                    }
                }
            }
        }
        /// <summary>
        /// DPI界面保存
        /// </summary>
        static void SaveDPI(DriverEntity MyDirEntity , string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Uses the same space-separated form that UpdateAll and InsertProfile write and
            // OutProfile reads; for example 4, 8, 16 and 32 give "4 8 16 32".
            string dpiData = MyDirEntity.DPI1_X + " " + MyDirEntity.DPI2_X + " " + MyDirEntity.DPI3_X + " " + MyDirEntity.DPI4_X;
            // DPISwitch and CurrentDPILv are put into the text as quoted literals; only
            // ProfileName is a parameter.
            string sql = string.Format("UPDATE Profile SET " 
                +" DPIData='{0}',DPISwicth='{1}',DPILevel='{2}' "
                  + " WHERE ProfileName = @ProfileName",dpiData, MyDirEntity.DPISwitch, MyDirEntity.CurrentDPILv);
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        // Commits only if the profile row exists; zero affected rows rolls the
                        // transaction back.
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 轮询率界面保存
        /// </summary>
        static void SaveRP(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Single-column update with the same commit-on-match rule as SaveDPI. An unmatched
            // ProfileName rolls back and leaves the table unchanged.
            string sql = string.Format("UPDATE Profile SET "
                + " Reportrate='{0}' "
                  + " WHERE ProfileName = @ProfileName", MyDirEntity.ReportRate);
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 保存滚轮步数
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        static void SaveWheel(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // WheelSpeed goes to the WheelLines column and WheelPage to WheelPage; SelectData with
            // SaveType.Roller reads back exactly this pair.
            string sql = string.Format("UPDATE Profile SET "
                + " WheelLines='{0}',WheelPage='{1}' "
                  + " WHERE ProfileName = @ProfileName", MyDirEntity.WheelSpeed, MyDirEntity.WheelPage);
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 保存双击速度
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        static void SaveDoubleClick(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // DoubleClick is stored in DoubleClkSpeed, the column SelectData reads for
            // SaveType.MouseClick.
            string sql = string.Format("UPDATE Profile SET "
                + " DoubleClkSpeed='{0}' "
                  + " WHERE ProfileName = @ProfileName", MyDirEntity.DoubleClick);
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 鼠标角度捕捉
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        static void SaveMouseJdu(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // AngleSnap is stored in the PointLines column, which OutProfile reads back into
            // AngleSnap.
            string sql = string.Format("UPDATE Profile SET "
                + " PointLines='{0}' "
                  + " WHERE ProfileName = @ProfileName", MyDirEntity.AngleSnap);
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 保存鼠标指针
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        static void SaveMousePoint(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // MousePoint is stored in MouseSpeed and MouseSpeedaccuracy keeps its own name;
            // SelectData with SaveType.MousePoint reads this same pair.
            string sql = string.Format("UPDATE Profile SET "
                + " MouseSpeed='{0}',MouseSpeedaccuracy='{1}' "
                  + " WHERE ProfileName = @ProfileName", MyDirEntity.MousePoint, MyDirEntity.MouseSpeedaccuracy);
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 保存鼠标高度
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        static void SaveMouseHeight(DriverEntity MyDirEntity, string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            string sql = string.Format("UPDATE Profile SET "
                + " Height='{0}',HeightSwitch='{1}' "
                  + " WHERE ProfileName = @ProfileName", 0, 0);
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        // Uses the same commit-on-match rule as the other single-setting saves.
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// Turns any object into the stored blob format: Json.NET text, encoded with
        /// Encoding.Default, then gzip. DeSerializeDataToString reverses the last two steps. Both
        /// sides must use the same Encoding.Default for non-ASCII text, such as profile or macro
        /// names, to read back unchanged.
        /// </summary>
        public static byte[] SerializeObjectToData(Object o)
        {
            string StrData = JsonConvert.SerializeObject(o);

            byte[] valueByte = Encoding.Default.GetBytes(StrData);

            return Compress(valueByte);//压缩数据
        }
        /// <summary>  
        /// 压缩数据  
        /// </summary>  
        /// <param name="data"></param>  
        /// <returns></returns>  
        public static byte[] Compress(byte[] data)
        {
            try
            {
                // leaveOpen is true so that closing the gzip stream, which writes its final block
                // and footer, leaves output open for reading. Reading output before that Close
                // would give an incomplete archive.
                MemoryStream output = new MemoryStream();
                GZipStream stream = new GZipStream(output, CompressionMode.Compress, true);
                stream.Write(data, 0, data.Length);
                stream.Close();

                // output.Length is read after Close, so buffer holds the complete compressed
                // result. Even an empty input gives a short gzip header and footer.
                byte[] buffer = new byte[output.Length];
                output.Position = 0;
                output.Read(buffer, 0, buffer.Length);
                output.Close();
                return buffer;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with only the message, so callers cannot catch
                // compression errors by type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>  
        /// 解压数据  
        /// </summary>  
        /// <param name="data"></param>  
        /// <returns></returns>  
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                MemoryStream output = new MemoryStream(data);
                GZipStream stream = new GZipStream(output, CompressionMode.Decompress, true);
                MemoryStream temp = new MemoryStream();
                // Reads in 4096-byte chunks until Read returns 0, so output of any size collects
                // in temp. Input that is not gzip data makes Read throw, and the catch below
                // rethrows it as a plain Exception.
                byte[] buffer = new byte[4096];
                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                    {
                        break;
                    }
                    else
                    {
                        temp.Write(buffer, 0, read);
                    }
                }
                stream.Close();
                output.Close();

                temp.Position = 0;
                // ToArray copies only the bytes written, whatever Position is, so the result has
                // the exact decompressed length.
                buffer = temp.ToArray();
                temp.Close();
                return buffer;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 带参数的数据保存
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static bool ParamSaveData(string sql, SQLiteParameter[] parameters)
        {
            // Starts at -1 so that any exception, from opening the file to running the statement,
            // ends in false. True means at least one row was inserted, updated or deleted.
            int row = -1;
            try
            {
                //实例化数据链接
                SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
                scsb.DataSource = SqlPath;
                using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
                {
                    conn.Open();
                    // No transaction is opened here, so each statement commits by itself as soon
                    // as it runs.
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        if (parameters != null)
                        {
                            command.Parameters.AddRange(parameters);
                        }
                        row = command.ExecuteNonQuery();
                    }
                    conn.Close();
                }
            }
            catch (Exception e)
            {
            }
            return row > 0 ? true : false;
        }
        /// <summary>
        /// 解压数据并转换为字符串
        /// </summary>
        /// <param name="Sour"></param>
        /// <returns></returns>
        public static string DeSerializeDataToString(byte[] Sour)
        {
            // Input must be gzip data as written by Compress. The bytes are decoded with
            // Encoding.Default to match SerializeObjectToData.
            var dataObj = Decompress(Sour);

            return Encoding.Default.GetString(dataObj);
        }
        /// <summary>  
        /// json字符串转成对象  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="json"></param>  
        /// <returns></returns>  
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            // Reads with default Json.NET settings, matching the default
            // JsonConvert.SerializeObject on the writing side. Malformed JSON throws, and a JSON
            // null yields null through the as cast.
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
            return o as T;
        }
        /// <summary>
        /// 配置文件切换
        /// </summary>
        /// <param name="ProfileName"></param>
        public static void SwitchProfile(string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Marks one profile as applied in two steps inside one transaction: first Apply=0 on
            // every row, then Apply=1 on the named row.
            string sql = string.Format("UPDATE Profile SET "
              + " Apply=0 ");
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        int result = command.ExecuteNonQuery();
                        // Zero rows means the Profile table is empty, so nothing can be switched
                        // and the transaction rolls back.
                        if (result > 0)
                        {
                            string sqlapply = "UPDATE Profile SET "
                                + " Apply=1 where ProfileName=@ProfileName";
                            command.CommandText = sqlapply;
                            // The parameter is added only now because the second statement is the
                            // first one that uses @ProfileName.
                            command.Parameters.AddWithValue("@ProfileName", ProfileName);
                            // If the name matches no row, rolling back restores the previous Apply
                            // flags rather than leaving every profile unapplied.
                            if (command.ExecuteNonQuery() > 0)
                                transaction.Commit();
                            else transaction.Rollback();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 删除配置文件
        /// </summary>
        /// <param name="ProfileName"></param>
        /// <returns></returns>
        public static void DelProfile(string ProfileName)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Deletes the profile row first. Only if it existed are its MacroInfo and
            // GameMacroInfo rows deleted, all within one transaction.
            string sql = "Delete from Profile where ProfileName=@ProfileName";
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@ProfileName", ProfileName);
                        int result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            // The command keeps its @ProfileName parameter, so changing only
                            // CommandText reuses the same value for both follow-up deletes.
                            sql = "delete from MacroInfo where ProfileName=@ProfileName";
                            command.CommandText = sql;
                            result = command.ExecuteNonQuery();
                            sql = "delete from GameMacroInfo where ProfileName=@ProfileName";
                            command.CommandText = sql;
                            result = command.ExecuteNonQuery();
                            // Commits even when the profile had no macros or game macros, because
                            // those two counts are not checked.
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
        }
        /// <summary>
        /// 更新配置文件名称
        /// </summary>
        /// <param name="NewProfileName"></param>
        /// <param name="oldProfileName"></param>
        /// <returns></returns>
        public static int UpdateProfileName(int Number, string NewProfileName, string oldProfileName)
        {
            int result = 0;
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Number is an int and is appended straight into the text. Matching both name and
            // Number renames only that row. MacroInfo and GameMacroInfo rows keep the old name
            // until UpdateMacroName and UpdateGameName move them.
            string sql = "Update Profile set ProfileName=@NewProfileName where ProfileName=@OldProfileName and Number=" + Number ;
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@NewProfileName", NewProfileName);
                        command.Parameters.AddWithValue("@OldProfileName", oldProfileName);
                        result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
            // Returns the affected row count; 0 means nothing matched and the transaction was
            // rolled back.
            return result;
        }
        /// <summary>
        /// 更新配置文件名称
        /// </summary>
        /// <param name="NewProfileName"></param>
        /// <param name="oldProfileName"></param>
        /// <returns></returns>
        public static int UpdateMacroName(string NewProfileName, string oldProfileName)
        {
            int result = 0;
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Moves every macro row from the old profile name to the new one and returns how many
            // moved. 0 also results when the profile had no macros, so it does not by itself mean
            // failure.
            string sql = "Update MacroInfo set ProfileName=@NewProfileName where ProfileName=@OldProfileName";
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@NewProfileName", NewProfileName);
                        command.Parameters.AddWithValue("@OldProfileName", oldProfileName);
                        result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 更新配置文件名称
        /// </summary>
        /// <param name="NewProfileName"></param>
        /// <param name="oldProfileName"></param>
        /// <returns></returns>
        public static int UpdateGameName(string NewProfileName, string oldProfileName)
        {
            int result = 0;
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // Same move for game macros. A profile without game macros returns 0 and rolls back an
            // empty change.
            string sql = "Update GameMacroInfo set ProfileName=@NewProfileName where ProfileName=@OldProfileName";
            using (SQLiteConnection conn = new SQLiteConnection(scsb.ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@NewProfileName", NewProfileName);
                        command.Parameters.AddWithValue("@OldProfileName", oldProfileName);
                        result = command.ExecuteNonQuery();
                        if (result > 0)
                        {
                            transaction.Commit();
                        }
                        else
                            transaction.Rollback();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 更新配置文件APP切换状态
        /// </summary>
        /// <param name="dv"></param>
        /// <returns></returns>
        public static bool UpdateProfileAppCheck(DataRowView dv)
        {
            // Expects a row with IsChooseLink, linkName, PID and ProfileName columns, as in the
            // SelectData results for ProfileSelectAll or ProfileAppSwicth. The values are written
            // back to the profile with the same name.
            SQLiteParameter[] sp = new SQLiteParameter[]
                                       {
                                        new SQLiteParameter("@IsChooseLink",DbType.Boolean),
                                        new SQLiteParameter("@LinkName",DbType.String),
                                        new SQLiteParameter("@PID",DbType.Int16),
                                        new SQLiteParameter("@ProfileName",DbType.String),
                                       };
            sp[0].Value = dv["IsChooseLink"];
            sp[1].Value = dv["linkName"];
            sp[2].Value = dv["PID"];
            sp[3].Value = dv["ProfileName"];
            string sql = "Update Profile set IsChooseLink=@IsChooseLink,linkName=@LinkName,PID = @PID where ProfileName=@ProfileName";
            // Returns false when no profile has that name or when the write throws.
            return ParamSaveData(sql, sp);
        }
        /// <summary>
        /// 导出配置
        /// </summary>
        /// <param name="CurrentProfile"></param>
        /// <param name="Path"></param>
         public static void OutProfile(string CurrentProfile,string Path)
        {
            // Gathers one profile's Profile row, all its macros and all its game macros into a new
            // DriverEntity. The result is written to Path as one gzipped JSON file that
            // InputProfile reads back.
            ObservableCollection<GameMacro> ObToGameMacro = new ObservableCollection<GameMacro>();
            // SelectData does not read its entity argument, so null is passed. If the profile does
            // not exist, dt has no rows and the dt.Rows[0] reads below throw before any file is
            // written.
            DataTable dt = SelectData(null, SaveType.Profile, CurrentProfile);
            List<Macro> mlist = SelectAllMacro(CurrentProfile);
            SQLManage.GetAllGameList(CurrentProfile, ref ObToGameMacro);
            DriverEntity MyDirEntity = new DriverEntity();
            MyDirEntity.GameMacroList = new ObservableCollection<GameMacro>();
            MyDirEntity.ProfileName = CurrentProfile;
            MyDirEntity.GameMacroList = ObToGameMacro;
            // Light is stored gzipped like the other blobs, so it is unpacked to JSON here and
            // becomes a LightSetting further down.
            var light = (byte[])dt.Rows[0]["Light"];
            var lightJson = SQLManage.DeSerializeDataToString(light);
            // DPIData must hold four space-separated numbers: "2 5 7 8" sets DPI1_X to DPI4_X to
            // 2, 5, 7 and 8, and fewer parts throw at the first missing index.
            string[] StrDPI = dt.Rows[0]["DPIData"].ToString().Split(' ');
            MyDirEntity.DPI1_X = Convert.ToInt16(StrDPI[0]);
            MyDirEntity.DPI2_X = Convert.ToInt16(StrDPI[1]);
            MyDirEntity.DPI3_X = Convert.ToInt16(StrDPI[2]);
            MyDirEntity.DPI4_X = Convert.ToInt16(StrDPI[3]);
            MyDirEntity.CurrentDPILv = Convert.ToInt16(dt.Rows[0]["DPILevel"]);
            MyDirEntity.DPISwitch = Convert.ToInt16(dt.Rows[0]["DPISwicth"]);
            MyDirEntity.ReportRate = Convert.ToInt16(dt.Rows[0]["Reportrate"]);
            MyDirEntity.WheelSpeed = Convert.ToInt16(dt.Rows[0]["WheelLines"]);
            MyDirEntity.DoubleClick = Convert.ToInt16(dt.Rows[0]["DoubleClkSpeed"]);
            MyDirEntity.MousePoint = Convert.ToInt16(dt.Rows[0]["MouseSpeed"]);
            MyDirEntity.MouseSpeedaccuracy = Convert.ToInt16(dt.Rows[0]["MouseSpeedaccuracy"]);
            // PointLines goes back into AngleSnap and WheelLines into WheelSpeed, the reverse of
            // the mapping used when saving.
            MyDirEntity.AngleSnap = Convert.ToInt16(dt.Rows[0]["PointLines"]);
            MyDirEntity.WheelPage = Convert.ToInt16(dt.Rows[0]["WheelPage"]);
            MyDirEntity.IsChooseLink = Convert.ToBoolean(dt.Rows[0]["IsChooseLink"]);
            MyDirEntity.linkName = Convert.ToString(dt.Rows[0]["linkName"]);
            // The cast needs Icon to be a blob; its bytes are carried into the export without
            // being decoded.
            MyDirEntity.ProfileIcon = (byte[])dt.Rows[0]["Icon"];
            MyDirEntity.MacroList = mlist;
            MyDirEntity.Light_Setting = SQLManage.DeserializeJsonToObject<LightSetting>(lightJson);
            // The nine keys are appended in the order the save methods index Key_List (Left,
            // Right, Mid, Forward, Back, Increase, Reduce, RollerUp, RollerDown), with KeyIndex
            // equal to position plus one. An imported entity therefore lines up with Key_List[0]
            // to Key_List[8] in InsertProfile.
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["LeftByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["LeftByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["LeftByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["LeftByte4"]),
                KeyIndex = 1, DefaultID = 0xB0, KeyID = Convert.ToByte(dt.Rows[0]["LeftKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["RightByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["RightByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["RightByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["RightByte4"]),
                KeyIndex = 2, DefaultID = 0xB1, KeyID = Convert.ToByte(dt.Rows[0]["RightKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["MidByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["MidByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["MidByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["MidByte4"]),
                KeyIndex = 3, DefaultID = 0xB2, KeyID = Convert.ToByte(dt.Rows[0]["MidKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["ForwardByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["ForwardByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["ForwardByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["ForwardByte4"]),
                KeyIndex = 4, DefaultID = 0xB3, KeyID = Convert.ToByte(dt.Rows[0]["ForwardKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["BackByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["BackByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["BackByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["BackByte4"]),
                KeyIndex = 5, DefaultID = 0xB4, KeyID = Convert.ToByte(dt.Rows[0]["BackKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["IncreaseByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["IncreaseByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["IncreaseByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["IncreaseByte4"]),
                KeyIndex = 6, DefaultID = 0xB5, KeyID = Convert.ToByte(dt.Rows[0]["IncreaseKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["ReduceByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["ReduceByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["ReduceByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["ReduceByte4"]),
                KeyIndex = 7, DefaultID = 0xB6, KeyID = Convert.ToByte(dt.Rows[0]["ReduceKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["RollerUpByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["RollerUpByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["RollerUpByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["RollerUpByte4"]),
                KeyIndex = 8, DefaultID = 0xBC, KeyID = Convert.ToByte(dt.Rows[0]["RollerUpKey"])
            });
            MyDirEntity.Key_List.Add(new KeySetting()
            {
                Byte1 = Convert.ToByte(dt.Rows[0]["RollerDownByte1"]),
                Byte2 = Convert.ToByte(dt.Rows[0]["RollerDownByte2"]),
                Byte3 = Convert.ToByte(dt.Rows[0]["RollerDownByte3"]),
                Byte4 = Convert.ToByte(dt.Rows[0]["RollerDownByte4"]),
                KeyIndex = 9, DefaultID = 0xBB, KeyID = Convert.ToByte(dt.Rows[0]["RollerDownKey"])
            });
            // The whole entity, with macros, game macros, light setting and icon bytes, becomes
            // one blob in the same format as the database blobs.
            byte[] data = SerializeObjectToData(MyDirEntity);

            File.WriteAllBytes(Path, data);
            // Runs only after WriteAllBytes returns; a write error throws and skips the message.
            OutBuffClass.ShowMsg(MyXml.liCurrentLan[139]);
        }
        /// <summary>
        /// 导入配置
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static DriverEntity InputProfile(string Path)
        {
            // Reverses OutProfile by reading the gzipped JSON file into a DriverEntity without
            // touching the database. A file that is not gzip data throws a plain Exception from
            // Decompress.
            byte[] Data = File.ReadAllBytes(Path);
            string data = DeSerializeDataToString(Data);
            return DeserializeJsonToObject<DriverEntity>(data);
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        /// <param name="Number"></param>
        public static bool ProfileAddDataSave(DriverEntity MyDirEntity,string ProfileName,int Number)
        {
            // Overwrites the entity's link, DPI, rate, click, wheel, pointer, key and light
            // settings with fixed defaults, then inserts it as a new profile through
            // InsertProfile.
            MyDirEntity.IsChooseLink = false;
            MyDirEntity.linkName = string.Empty;
            // With these four values, InsertProfile stores DPIData as "2 5 7 8".
            MyDirEntity.DPI1_X = 2;
            MyDirEntity.DPI2_X = 5;
            MyDirEntity.DPI3_X = 7;
            MyDirEntity.DPI4_X = 8;
            MyDirEntity.CurrentDPILv = 1;
            MyDirEntity.DPISwitch = 15;
            MyDirEntity.ReportRate = 250;
            MyDirEntity.DoubleClick = 550;
            MyDirEntity.WheelSpeed = 3;
            MyDirEntity.WheelPage = 0;
            MyDirEntity.MousePoint = 10;
            MyDirEntity.MouseSpeedaccuracy = 0;
            // Clearing first makes the defaults start at index 0, which InsertProfile reads as the
            // Left key, on through RollerDown at index 8.
            MyDirEntity.Key_List.Clear();
            // i runs from 0 to 9, so ten entries are added; InsertProfile reads only Key_List[0]
            // to Key_List[8].
            for (int i = 0; i < 10; i++)
            {
                KeySetting ks = new KeySetting();
                switch (i)
                {
                    case 0:
                        ks.KeyID = 0xB0;
                        break;
                    case 1:
                        ks.KeyID = 0xB1;
                        break;
                    case 2:
                        ks.KeyID = 0xB2;
                        break;
                    case 3:

                        ks.KeyID = 0xB4;
                        break;
                    case 4:

                        ks.KeyID = 0xB3;
                        break;
                    case 5:

                        ks.KeyID = 0xB5;
                        break;
                    case 6:

                        ks.KeyID = 0xB6;
                        break;
                    case 7:

                        ks.KeyID = 0xBC;
                        break;
                    case 8:

                        ks.KeyID = 0xBB;
                        break;
                    case 9:

                        ks.KeyID = 0xBD;
                        break;
                    case 10:

                        ks.KeyID = 0xBE;
                        break;
                }
                MyDirEntity.Key_List.Add(ks);
            }
            // Default light setting; all its values and the 21-byte ColorBuff pass unchanged
            // through SerializeObjectToData into the Light blob.
            LightSetting LightST = new LightSetting();
            LightST.ModeIndex = 1;
            LightST.BreatherFrame = 0;
            LightST.LightBreather = 4;
            LightST.ColorCycleFrame = 0;
            LightST.ColorIndex = 63;
            LightST.CustomizeColorIndex = 63;
            LightST.ColorBuff = new byte[21];

            LightST.ColorBuff[0] = 0xFA;
            LightST.ColorBuff[1] = 0x00;
            LightST.ColorBuff[2] = 0x00;

            LightST.ColorBuff[3] = 0x00;
            LightST.ColorBuff[4] = 0x00;
            LightST.ColorBuff[5] = 0xFA;

            LightST.ColorBuff[6] = 0x00;
            LightST.ColorBuff[7] = 0xFA;
            LightST.ColorBuff[8] = 0x00;

            LightST.ColorBuff[9] = 0x00;
            LightST.ColorBuff[10] = 0xFA;
            LightST.ColorBuff[11] = 0xFA;

            LightST.ColorBuff[12] = 0xFA;
            LightST.ColorBuff[13] = 0xFA;
            LightST.ColorBuff[14] = 0x00;

            LightST.ColorBuff[15] = 0xFA;
            LightST.ColorBuff[16] = 0x00;
            LightST.ColorBuff[17] = 0xFA;

            LightST.ColorBuff[18] = 0xFA;
            LightST.ColorBuff[19] = 0x64;
            LightST.ColorBuff[20] = 0x00;
            MyDirEntity.Light_Setting = LightST;
            // ConvertData with true returns a byte array of the default image, which becomes the
            // new profile's Icon blob.
            MyDirEntity.ProfileIcon = (byte[])ConvertData(true, null);
            // Returns InsertProfile's result, which is true only when the new row was inserted.
            return InsertProfile(MyDirEntity, ProfileName, Number);
        }
        /// <summary>
        /// 添加新的配置文件
        /// </summary>
        /// <param name="MyDirEntity"></param>
        /// <param name="ProfileName"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public static bool InsertProfile(DriverEntity MyDirEntity,string ProfileName,int Number)
        {
            SQLiteConnectionStringBuilder scsb = new SQLiteConnectionStringBuilder();
            scsb.DataSource = SqlPath;
            // The INSERT has no column list, so these 71 parameters must follow the Profile
            // table's column order exactly. Adding or moving a column means changing this array,
            // the sp indexes below and the VALUES text together.
            SQLiteParameter[] sp = new SQLiteParameter[]
                {
                            new SQLiteParameter("@Number",DbType.Int16),
                            new SQLiteParameter("@ProfileName",DbType.String),
                            new SQLiteParameter("@Mouse",DbType.String),
                            new SQLiteParameter("@LeftKey",DbType.Int16),
                            new SQLiteParameter("@LeftByte1",DbType.Int16),
                            new SQLiteParameter("@LeftByte2",DbType.Int16),
                            new SQLiteParameter("@LeftByte3",DbType.Int16),
                            new SQLiteParameter("@LeftByte4",DbType.Int16),

                            new SQLiteParameter("@RightKey",DbType.Int16),
                            new SQLiteParameter("@RightByte1",DbType.Int16),
                            new SQLiteParameter("@RightByte2",DbType.Int16),
                            new SQLiteParameter("@RightByte3",DbType.Int16),
                            new SQLiteParameter("@RightByte4",DbType.Int16),

                            new SQLiteParameter("@MidKey",DbType.Int16),
                            new SQLiteParameter("@MidByte1",DbType.Int16),
                            new SQLiteParameter("@MidByte2",DbType.Int16),
                            new SQLiteParameter("@MidByte3",DbType.Int16),
                            new SQLiteParameter("@MidByte4",DbType.Int16),

                            new SQLiteParameter("@ForwardKey",DbType.Int16),
                            new SQLiteParameter("@ForwardByte1",DbType.Int16),
                            new SQLiteParameter("@ForwardByte2",DbType.Int16),
                            new SQLiteParameter("@ForwardByte3",DbType.Int16),
                            new SQLiteParameter("@ForwardByte4",DbType.Int16),

                            new SQLiteParameter("@BackKey",DbType.Int16),
                            new SQLiteParameter("@BackByte1",DbType.Int16),
                            new SQLiteParameter("@BackByte2",DbType.Int16),
                            new SQLiteParameter("@BackByte3",DbType.Int16),
                            new SQLiteParameter("@BackByte4",DbType.Int16),

                                new SQLiteParameter("@IncreaseKey",DbType.Int16),
                            new SQLiteParameter("@IncreaseByte1",DbType.Int16),
                            new SQLiteParameter("@IncreaseByte2",DbType.Int16),
                            new SQLiteParameter("@IncreaseByte3",DbType.Int16),
                            new SQLiteParameter("@IncreaseByte4",DbType.Int16),

                            new SQLiteParameter("@ReduceKey",DbType.Int16),
                            new SQLiteParameter("@ReduceByte1",DbType.Int16),
                            new SQLiteParameter("@ReduceByte2",DbType.Int16),
                            new SQLiteParameter("@ReduceByte3",DbType.Int16),
                            new SQLiteParameter("@ReduceByte4",DbType.Int16),

                            new SQLiteParameter("@RollerUpKey",DbType.Int16),
                            new SQLiteParameter("@RollerUpByte1",DbType.Int16),
                            new SQLiteParameter("@RollerUpByte2",DbType.Int16),
                            new SQLiteParameter("@RollerUpByte3",DbType.Int16),
                            new SQLiteParameter("@RollerUpByte4",DbType.Int16),

                            new SQLiteParameter("@RollerDownKey",DbType.Int16),
                            new SQLiteParameter("@RollerDownByte1",DbType.Int16),
                            new SQLiteParameter("@RollerDownByte2",DbType.Int16),
                            new SQLiteParameter("@RollerDownByte3",DbType.Int16),
                            new SQLiteParameter("@RollerDownByte4",DbType.Int16),

                            new SQLiteParameter("@DPILevel",DbType.Int16),
                            new SQLiteParameter("@DPIData",DbType.String),
                            new SQLiteParameter("@DPISwicth",DbType.String),
                            new SQLiteParameter("@Reportrate",DbType.Int16),
                            new SQLiteParameter("@Height",DbType.Int16),
                            new SQLiteParameter("@HeightSwitch",DbType.Int16),
                            new SQLiteParameter("@WheelLines",DbType.Int16),
                            new SQLiteParameter("@DoubleClkSpeed",DbType.Int16),
                            new SQLiteParameter("@MouseSpeed",DbType.Int16),
                            new SQLiteParameter("@MouseSpeedaccuracy",DbType.Int16),
                            new SQLiteParameter("@PointLines",DbType.Int16),
                            new SQLiteParameter("@WheelPage",DbType.Int16),
                            new SQLiteParameter("@Light",DbType.Binary),
                            new SQLiteParameter("@Remarks_1",DbType.Int16),
                            new SQLiteParameter("@Remarks_2",DbType.Int16),
                            new SQLiteParameter("@Remarks_3",DbType.Int16),
                            new SQLiteParameter("@Remarks_4",DbType.Int16),
                            new SQLiteParameter("@Remarks_5",DbType.Int16),
                            new SQLiteParameter("@Apply",DbType.Boolean),
                            new SQLiteParameter("@IsChooseLink",DbType.Boolean),
                            new SQLiteParameter("@linkName",DbType.String),
                            new SQLiteParameter("@PID",DbType.Int16),
                            new SQLiteParameter("@Icon",DbType.Binary),
                };
            // Light is stored in the same gzipped JSON form that LightSave and UpdateAll write.
            byte[] Light = SerializeObjectToData(MyDirEntity.Light_Setting);
            sp[0].Value = Number;
            sp[1].Value = ProfileName;
            sp[2].Value = "MG633";
            // For Key_List[k], KeyID goes to sp[3+5k] and Byte1 to Byte4 go to sp[4+5k] to
            // sp[7+5k]; for k = 8, RollerDown, that is sp[43] to sp[47].
            sp[3].Value = MyDirEntity.Key_List[0].KeyID;
            sp[4].Value = MyDirEntity.Key_List[0].Byte1;
            sp[5].Value = MyDirEntity.Key_List[0].Byte2;
            sp[6].Value = MyDirEntity.Key_List[0].Byte3;
            sp[7].Value = MyDirEntity.Key_List[0].Byte4;
            sp[8].Value = MyDirEntity.Key_List[1].KeyID;
            sp[9].Value = MyDirEntity.Key_List[1].Byte1;
            sp[10].Value = MyDirEntity.Key_List[1].Byte2;
            sp[11].Value = MyDirEntity.Key_List[1].Byte3;
            sp[12].Value = MyDirEntity.Key_List[1].Byte4;
            sp[13].Value = MyDirEntity.Key_List[2].KeyID;
            sp[14].Value = MyDirEntity.Key_List[2].Byte1;
            sp[15].Value = MyDirEntity.Key_List[2].Byte2;
            sp[16].Value = MyDirEntity.Key_List[2].Byte3;
            sp[17].Value = MyDirEntity.Key_List[2].Byte4;
            sp[18].Value = MyDirEntity.Key_List[3].KeyID;
            sp[19].Value = MyDirEntity.Key_List[3].Byte1;
            sp[20].Value = MyDirEntity.Key_List[3].Byte2;
            sp[21].Value = MyDirEntity.Key_List[3].Byte3;
            sp[22].Value = MyDirEntity.Key_List[3].Byte4;
            sp[23].Value = MyDirEntity.Key_List[4].KeyID;
            sp[24].Value = MyDirEntity.Key_List[4].Byte1;
            sp[25].Value = MyDirEntity.Key_List[4].Byte2;
            sp[26].Value = MyDirEntity.Key_List[4].Byte3;
            sp[27].Value = MyDirEntity.Key_List[4].Byte4;
            sp[28].Value = MyDirEntity.Key_List[5].KeyID;
            sp[29].Value = MyDirEntity.Key_List[5].Byte1;
            sp[30].Value = MyDirEntity.Key_List[5].Byte2;
            sp[31].Value = MyDirEntity.Key_List[5].Byte3;
            sp[32].Value = MyDirEntity.Key_List[5].Byte4;
            sp[33].Value = MyDirEntity.Key_List[6].KeyID;
            sp[34].Value = MyDirEntity.Key_List[6].Byte1;
            sp[35].Value = MyDirEntity.Key_List[6].Byte2;
            sp[36].Value = MyDirEntity.Key_List[6].Byte3;
            sp[37].Value = MyDirEntity.Key_List[6].Byte4;
            sp[38].Value = MyDirEntity.Key_List[7].KeyID;
            sp[39].Value = MyDirEntity.Key_List[7].Byte1;
            sp[40].Value = MyDirEntity.Key_List[7].Byte2;
            sp[41].Value = MyDirEntity.Key_List[7].Byte3;
            sp[42].Value = MyDirEntity.Key_List[7].Byte4;
            sp[43].Value = MyDirEntity.Key_List[8].KeyID;
            sp[44].Value = MyDirEntity.Key_List[8].Byte1;
            sp[45].Value = MyDirEntity.Key_List[8].Byte2;
            sp[46].Value = MyDirEntity.Key_List[8].Byte3;
            sp[47].Value = MyDirEntity.Key_List[8].Byte4;
            // From here the indexes cover the non-key columns, from sp[48] DPILevel to sp[70]
            // Icon.
            sp[48].Value = MyDirEntity.CurrentDPILv;
            sp[49].Value = MyDirEntity.DPI1_X + " " +
                           MyDirEntity.DPI2_X + " " +
                           MyDirEntity.DPI3_X + " " +
                           MyDirEntity.DPI4_X;
            sp[50].Value = MyDirEntity.DPISwitch;
            sp[51].Value = MyDirEntity.ReportRate;
            // Height and HeightSwitch start at 0 for every inserted profile.
            sp[52].Value = 0;
            sp[53].Value = 0;
            sp[54].Value = MyDirEntity.WheelSpeed;
            sp[55].Value = MyDirEntity.DoubleClick;
            sp[56].Value = MyDirEntity.MousePoint;
            sp[57].Value = MyDirEntity.MouseSpeedaccuracy;
            sp[58].Value = MyDirEntity.AngleSnap;
            sp[59].Value = MyDirEntity.WheelPage;
            sp[60].Value = Light;
            sp[61].Value = 0;
            sp[62].Value = 0;
            sp[63].Value = 0;
            sp[64].Value = 0;
            sp[65].Value = 0;
            // A new profile is inserted with Apply false; SwitchProfile is the method here that
            // sets Apply to 1.
            sp[66].Value = false;
            sp[67].Value = MyDirEntity.IsChooseLink;
            sp[68].Value = MyDirEntity.linkName;
            // PID starts at 0; UpdateProfileAppCheck is the method here that writes PID.
            sp[69].Value = 0;
            sp[70].Value = MyDirEntity.ProfileIcon;
            string sql = "INSERT INTO Profile  VALUES(@Number,@ProfileName,@Mouse,@LeftKey,@LeftByte1,@LeftByte2,@LeftByte3,@LeftByte4," +
                "@RightKey,@RightByte1,@RightByte2,@RightByte3,@RightByte4,@MidKey,@MidByte1,@MidByte2,@MidByte3,@MidByte4,@ForwardKey,@ForwardByte1,@ForwardByte2,@ForwardByte3,@ForwardByte4," +
                "@BackKey,@BackByte1,@BackByte2,@BackByte3,@BackByte4,@IncreaseKey,@IncreaseByte1,@IncreaseByte2,@IncreaseByte3,@IncreaseByte4,@ReduceKey,@ReduceByte1,@ReduceByte2," +
                "@ReduceByte3,@ReduceByte4,@RollerUpKey,@RollerUpByte1,@RollerUpByte2,@RollerUpByte3,@RollerUpByte4,@RollerDownKey,@RollerDownByte1,@RollerDownByte2,@RollerDownByte3," +
                "@RollerDownByte4,@DPILevel,@DPIData,@DPISwicth,@Reportrate,@Height,@HeightSwitch,@WheelLines,@DoubleClkSpeed,@MouseSpeed,@MouseSpeedaccuracy,@PointLines,@WheelPage," +
                "@Light,@Remarks_1,@Remarks_2,@Remarks_3,@Remarks_4,@Remarks_5,@Apply,@IsChooseLink,@linkName,@PID,@Icon)";
            // Any failure, a constraint violation included, comes back only as false from
            // ParamSaveData.
            return ParamSaveData(sql, sp);
        }
        /// <summary>
        ///对图片数据进行操作
        /// </summary>
        /// <param name="UseDefaultImage">TRUE为默认图片 FALSE　为图片数据数组情况</param>
        /// <param name="Input"></param>
        /// <returns></returns>
        public static object ConvertData(bool UseDefaultImage, byte[] Input)
        {
            // The return type depends on UseDefaultImage. With true, it is a byte[] of the default image in
            // BMP format. With false, it is whatever TaskForm.ChangeBitmapToImageSource returns
            // for the decoded input, so callers must cast to match the flag they pass.
            object o = null;
            if (UseDefaultImage)
            {
                // The resource bitmap is copied into a new Bitmap before it is saved as BMP, and
                // both bitmaps are disposed once the bytes are in ms.
                Bitmap Resource = Properties.Resources.本地;
                Bitmap DefaultMap = new Bitmap(Resource);
                MemoryStream ms = new MemoryStream();
                DefaultMap.Save(ms, ImageFormat.Bmp);
                DefaultMap.Dispose();
                Resource.Dispose();
                o = ms.GetBuffer();
            }
            else
            {
                // Input must hold image bytes that Image.FromStream can decode, or it throws. ms
                // is left open because a GDI+ image can read from its source stream while the
                // image is in use.
                MemoryStream ms = new MemoryStream(Input);
                Bitmap bitmap = (Bitmap)Image.FromStream(ms);
                o = TaskForm.ChangeBitmapToImageSource(bitmap);
            }
            return o;
        }
        /// <summary>
        /// 读取配置表
        /// </summary>
        /// <returns></returns>
        public static DataTable ConfigRead()
        {
            // Returns every row of the Config table, or null when the query throws, so callers
            // need to check for null as well as for an empty table.
            DataTable dt = null;
            try
            {
                string sqlRead = "select * from Config";
                dt = QueryTable(sqlRead);
            }
            catch (Exception e)
            {
            }
            return dt;
        }
        /// <summary>
        /// 保存宏操作类型
        /// </summary>
        public enum SaveMacroType
        {
            /// <summary>
            /// SaveMacroData turns UpMacroNameData and UpMacroItemData into updates, MacroItemData
            /// into an insert and DelMacro into a delete of every row with that MacroID in the
            /// profile.
            /// </summary>
            MacroNameData,            //宏名称
            MacroItemData,            //宏记录       
            UpMacroNameData,         //更新宏名称
            UpMacroItemData,          //更新宏记录
            DelMacro,                 //删除宏
        }
        /// <summary>
        /// 数据保存枚举
        /// </summary>
        public enum SaveType
        {
            /// <summary>
            /// One enum serves two methods: SelectData reads for Roller, MousePoint, MouseClick and
            /// the three Profile listing values, and SaveData writes for the setting values. The
            /// same value, for example Roller, means a read in SelectData and a write in SaveData.
            /// </summary>
            MainWin,          //主界面保存
            All,               //全部保存
            DPI,               //DPI界面保存
            RP,                //轮询率界面保存
            Roller,            //滚轮界面保存
            Light,             //灯光保存
            MousePoint,         //鼠标指针保存
            MouseHeight,       //鼠标高度保存
            MouseJdu,         //鼠标角度捕捉保存
            MouseClick,        //鼠标双击速度保存
            ProfileSelectAll,         //查询配置全部数据
            Profile,           //配置文件查詢保存
            ProfileAdd,         //配置文件添加保存
            ProfileSwicth,      //配置文件切換保存
            ProfileDel,         //配置文件删除保存
            ProfileAppSwicth,   //吧配置和程序相互关联更新
        }
    }
}
