-- Tables of Profile_<Language>.db, in the column order and declared types that SQLManage's
-- positional INSERTs and its reads need (BOOLEAN reads back as Boolean, BLOB as byte[]).
-- Rebuild both databases from this folder with:
--   for L in English Chinese; do rm -f Profile_$L.db; cat Profile.sql Profile_$L.sql | sqlite3 Profile_$L.db; done
CREATE TABLE Profile(
 Number INTEGER, ProfileName TEXT, Mouse TEXT,
 LeftKey INTEGER, LeftByte1 INTEGER, LeftByte2 INTEGER, LeftByte3 INTEGER, LeftByte4 INTEGER,
 RightKey INTEGER, RightByte1 INTEGER, RightByte2 INTEGER, RightByte3 INTEGER, RightByte4 INTEGER,
 MidKey INTEGER, MidByte1 INTEGER, MidByte2 INTEGER, MidByte3 INTEGER, MidByte4 INTEGER,
 ForwardKey INTEGER, ForwardByte1 INTEGER, ForwardByte2 INTEGER, ForwardByte3 INTEGER, ForwardByte4 INTEGER,
 BackKey INTEGER, BackByte1 INTEGER, BackByte2 INTEGER, BackByte3 INTEGER, BackByte4 INTEGER,
 IncreaseKey INTEGER, IncreaseByte1 INTEGER, IncreaseByte2 INTEGER, IncreaseByte3 INTEGER, IncreaseByte4 INTEGER,
 ReduceKey INTEGER, ReduceByte1 INTEGER, ReduceByte2 INTEGER, ReduceByte3 INTEGER, ReduceByte4 INTEGER,
 RollerUpKey INTEGER, RollerUpByte1 INTEGER, RollerUpByte2 INTEGER, RollerUpByte3 INTEGER, RollerUpByte4 INTEGER,
 RollerDownKey INTEGER, RollerDownByte1 INTEGER, RollerDownByte2 INTEGER, RollerDownByte3 INTEGER, RollerDownByte4 INTEGER,
 DPILevel INTEGER, DPIData TEXT, DPISwicth INTEGER, Reportrate INTEGER,
 Height INTEGER, HeightSwitch INTEGER, WheelLines INTEGER, DoubleClkSpeed INTEGER,
 MouseSpeed INTEGER, MouseSpeedaccuracy INTEGER, PointLines INTEGER, WheelPage INTEGER,
 Light BLOB, Remarks_1 INTEGER, Remarks_2 INTEGER, Remarks_3 INTEGER, Remarks_4 INTEGER, Remarks_5 INTEGER,
 Apply BOOLEAN, IsChooseLink BOOLEAN, linkName TEXT, PID INTEGER, Icon BLOB);
CREATE TABLE MacroInfo(ProfileName TEXT, Number INTEGER, MacroID INTEGER, MacroName TEXT,
 DelayType BOOLEAN, IsNewMacro BOOLEAN, MacroData BLOB);
CREATE TABLE GameMacroInfo(ProfileName TEXT, MacroID INTEGER, Data BLOB);
CREATE TABLE Config(LOGO TEXT, MainLOGO TEXT, KeyList TEXT, VIDPID TEXT, Icon TEXT);
