/*
 * Builds fixed-size HID reports for a mouse from a DriverEntity profile and from recorded macros,
 * and sends each one through HIDCommonClass.SendToDevice64. Profile settings, report rate, angle
 * snap and key bindings each go out in a single call. Macro upload works as a chain instead. A
 * serializer flattens LayerItem events into ListBoxItemPackList, PackPower adds a marker and the
 * macro name in front and sends a length header, and each later call of DownMacro or
 * DownPacksMacro sends the next slice of up to 56 bytes, tracked by the shared offset and
 * PackIndex cursors. DownPacksMacro, attached to MyHID's MouseProfiledown_event by ApplyMacro,
 * walks Macrolist one macro at a time and ends with a read-back through GetMacro, while static
 * helpers change Windows pointer settings through SystemParametersInfo and show a modal message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Common;
using G90Pro.MainTab;

namespace G90Pro.Cmd
{
	public class OutBuffClass
	{
		public int Offset = 0;

		/// <summary>
		/// Raised when a single-macro upload finishes or fails, and after a name update. It is
		/// invoked without a null check, so a handler must be attached before those paths run.
		/// </summary>
		public event MessageBox MessageBox_event;

		/// <summary>
		/// Position in Macrolist of the macro being uploaded. ApplyMacro resets it to 0 and
		/// DownPacksMacro advances it.
		/// </summary>
		public int MacroListIndex = 0;

		public List<Macro> Macrolist;

		public int Number = 0;

		public int PackOffset = 0;

		/// <summary>
		/// Number of the last slice sent. PackPower resets it to 0 and each slice call increments
		/// it before use, so the first packet is numbered 1.
		/// </summary>
		public int PackIndex = 0;

		public DriverEntity currentProfileEntity;

		public int MacroCmdType = 0;

		public int MacroID = 0;

		public string MacroName = string.Empty;

		/// <summary>
		/// Message type that DownMacro reports once its last slice has gone out.
		/// </summary>
		public MsgType CurrentMsgType;

		/// <summary>
		/// Set by MacroPacks after the last macro and cleared by PackPower. While it is set,
		/// DownPacksMacro sends no slices.
		/// </summary>
		public bool IsStop ;

		/// <summary>
		/// Read cursor into ListBoxItemPackList for slicing. PackPower resets it to 0.
		/// </summary>
		public int offset = 0;

		/// <summary>
		/// Flat stream of the macro being uploaded. Entries are boxed ints or bytes, each narrowed
		/// to one byte when packed.
		/// </summary>
		public ArrayList ListBoxItemPackList = new ArrayList();

		public static string GameMacroPath = string.Empty;

		/// <summary>
		/// Records which serializer last ran: MacroMain for the ListBox path, MainWin for
		/// ListItemConvert.
		/// </summary>
		public static MacroSend CurrentSendMacro;

		public static bool IsGameMacro = false;

		public const int SPIF_TELLALL = 3;

		public const int SPI_GETMOUSESPEED = 112;

		public const int SPI_SETMOUSESPEED = 113;

		public enum MacroSend
		{
			MacroMain,
			MainWin
		}

		public delegate void MessageBox(MsgType MyMsg);

		public enum MsgType
		{
			Error,
			Success,
			NoMsg,
			CopyMsg,
			InputNoMsg
		}

		/// <summary>
		/// Clears the cached game macros before requesting command 169 with subcommand 2.
		/// MacroPacks calls this after the last macro upload to read the macros back.
		/// </summary>
		public void GetMacro(HIDCommonClass MyHID)
		{
			MacroMain.TempGameMacro.Clear();//读宏前清空
			byte[] myBytes = new byte[64];
			myBytes[0] = 4;
			myBytes[1] = 169;//读当前配置宏
			myBytes[2] = 2;
			MyHID.SendToDevice64(myBytes);
		}

		public void GetSynchronizationBuff(HIDCommonClass MyHID)
		{
			// Uses the same 160/1 prefix as Apply's settings packets, with 1 in byte 3 where Apply
			// puts its packet total of 2.
			byte[] myBytes = new byte[64];
			myBytes[0] = 4;
			myBytes[1] = 160;
			myBytes[2] = 1;
			myBytes[3] = 1;
			MyHID.SendToDevice64(myBytes);
		}

		public void GetSynchronizationKey(HIDCommonClass MyHID)
		{
			// Uses the 65-byte layout with byte 0 left at zero and the command in byte 1, unlike
			// the 64-byte reports that start with 4.
			byte[] myBytes = new byte[65];
			myBytes[1] = 22;
			myBytes[2] = 1;
			MyHID.SendToDevice64(myBytes);
		}

		public static void Apply(DriverEntity MyDirEntity, HIDCommonClass MyHID)
		{
			// Sends the whole profile as two 160 packets, numbered 1 and 2 of 2, each with a 165
			// marker at byte 6.
			byte[] first = new byte[64];
			first[0] = 4;
			first[1] = 160;
			first[2] = 1;
			first[3] = 2;//包总数
			first[4] = 1;//包编号
			first[5] = 2;//第2包数据长度
			first[6] = 165;//165的位置
			// Every setting is narrowed to one byte, so values above 255 keep only their low 8
			// bits.
			first[7] = (byte)MyDirEntity.CurrentDPILv;
			first[8] = (byte)MyDirEntity.DPISwitch;
			first[9] = (byte)MyDirEntity.DPI1_X;
			first[10] = (byte)MyDirEntity.DPI1_Y;
			first[11] = (byte)MyDirEntity.DPI2_X;
			first[12] = (byte)MyDirEntity.DPI2_Y;
			first[13] = (byte)MyDirEntity.DPI3_X;
			first[14] = (byte)MyDirEntity.DPI3_Y;
			first[15] = (byte)MyDirEntity.DPI4_X;
			first[16] = (byte)MyDirEntity.DPI4_Y;
			first[17] = (byte)MyDirEntity.DPI5_X;
			first[18] = (byte)MyDirEntity.DPI5_Y;
			first[19] = (byte)MyDirEntity.DPI6_X;
			first[20] = (byte)MyDirEntity.DPI6_Y;
			first[21] = (byte)MyDirEntity.DPI7_X;
			first[22] = (byte)MyDirEntity.DPI7_Y;
			first[23] = (byte)MyDirEntity.DPI8_X;
			first[24] = (byte)MyDirEntity.DPI8_Y;
			first[25] = (byte)MyDirEntity.ReportRate;
			first[26] = (byte)MyDirEntity.Height;
			first[27] = (byte)MyDirEntity.AngleSnap;
			first[28] = 165;//165的位置
			first[29] = (byte)MyDirEntity.Light_Setting.ModeIndex;
			first[30] = (byte)MyDirEntity.Light_Setting.BreatherFrame;
			first[31] = (byte)MyDirEntity.Light_Setting.LightBreather;
			first[32] = (byte)MyDirEntity.Light_Setting.KeyCode;
			first[33] = (byte)MyDirEntity.Light_Setting.ColorIndex;
			// Colour data fills from byte 34, so a ColorBuff longer than 30 runs past the 64-byte
			// report and throws IndexOutOfRangeException.
			int bufInx = 34;
			for (int i = 0; i < MyDirEntity.Light_Setting.ColorBuff.Length; i++)
			{
				first[bufInx] = MyDirEntity.Light_Setting.ColorBuff[i];
				bufInx++;
			}
			MyHID.SendToDevice64(first);
			// Waits 250 ms between the two packets. No reply is checked before the second one is
			// sent.
			Thread.Sleep(250);

			byte[] myBytes1 = new byte[64];
			myBytes1[0] = 4;
			myBytes1[1] = 160;
			myBytes1[2] = 1;
			myBytes1[3] = 2;
			myBytes1[4] = 2;
			myBytes1[5] = 2;
			myBytes1[6] = 165;
			// Each key takes five bytes starting at byte 7, so at most 11 keys fit; a twelfth
			// would write past index 63 and throw.
			int myIndex = 7;
			foreach (KeySetting keySetting in MyDirEntity.Key_List)//是键值
			{
				myBytes1[myIndex] = keySetting.KeyID;
				myBytes1[myIndex + 1] = keySetting.Byte1;
				myBytes1[myIndex + 2] = keySetting.Byte2;
				myBytes1[myIndex + 3] = keySetting.Byte3;
				myBytes1[myIndex + 4] = keySetting.Byte4;
				myIndex += 5;
			}
			MyHID.SendToDevice64(myBytes1);
		}

		public static void RPSetting(DriverEntity MyDirEntity, HIDCommonClass MyHID)
		{
			// Sends only the report rate as command 161, without resending the rest of the
			// profile.
			byte[] myBytes = new byte[64];
			myBytes[0] = 4;
			myBytes[1] = 161;
			myBytes[2] = 1;
			myBytes[3] = (byte)MyDirEntity.ReportRate;
			MyHID.SendToDevice64(myBytes);
		}

		public static void JDSetting(DriverEntity MyDirEntity, HIDCommonClass MyHID)
		{
			// Sends only the angle-snap value as command 163.
			byte[] myBytes = new byte[64];
			myBytes[0] = 4;
			myBytes[1] = 163;
			myBytes[2] = 1;
			myBytes[3] = (byte)MyDirEntity.AngleSnap;
			MyHID.SendToDevice64(myBytes);
		}

		public void ApplyAdvanced(DriverEntity MyDirEntity, HIDCommonClass MyHID)
		{
			// Same bytes as Apply's first packet, including the packet total of 2, but only that
			// packet is sent and no key packet follows.
			byte[] first = new byte[64];
			first[0] = 4;
			first[1] = 160;
			first[2] = 1;
			first[3] = 2;//包总数
			first[4] = 1;//包编号
			first[5] = 2;//第2包数据长度
			first[6] = 165;//165的位置
			first[7] = (byte)MyDirEntity.CurrentDPILv;
			first[8] = (byte)MyDirEntity.DPISwitch;
			first[9] = (byte)MyDirEntity.DPI1_X;
			first[10] = (byte)MyDirEntity.DPI1_Y;
			first[11] = (byte)MyDirEntity.DPI2_X;
			first[12] = (byte)MyDirEntity.DPI2_Y;
			first[13] = (byte)MyDirEntity.DPI3_X;
			first[14] = (byte)MyDirEntity.DPI3_Y;
			first[15] = (byte)MyDirEntity.DPI4_X;
			first[16] = (byte)MyDirEntity.DPI4_Y;
			first[17] = (byte)MyDirEntity.DPI5_X;
			first[18] = (byte)MyDirEntity.DPI5_Y;
			first[19] = (byte)MyDirEntity.DPI6_X;
			first[20] = (byte)MyDirEntity.DPI6_Y;
			first[21] = (byte)MyDirEntity.DPI7_X;
			first[22] = (byte)MyDirEntity.DPI7_Y;
			first[23] = (byte)MyDirEntity.DPI8_X;
			first[24] = (byte)MyDirEntity.DPI8_Y;
			first[25] = (byte)MyDirEntity.ReportRate;
			first[26] = (byte)MyDirEntity.Height;
			first[27] = (byte)MyDirEntity.AngleSnap;
			first[28] = 165;//165的位置
			first[29] = (byte)MyDirEntity.Light_Setting.ModeIndex;
			first[30] = (byte)MyDirEntity.Light_Setting.BreatherFrame;
			first[31] = (byte)MyDirEntity.Light_Setting.LightBreather;
			first[32] = (byte)MyDirEntity.Light_Setting.KeyCode;
			first[33] = (byte)MyDirEntity.Light_Setting.ColorIndex;
			int bufInx = 34;
			for (int i = 0; i < MyDirEntity.Light_Setting.ColorBuff.Length; i++)
			{
				first[bufInx] = MyDirEntity.Light_Setting.ColorBuff[i];
				bufInx++;
			}
			MyHID.SendToDevice64(first);
		}

		public void ApplyKey(DriverEntity MyDirEntity, HIDCommonClass MyHID)
		{
			// Key bindings in the 65-byte layout with command 22. Each key takes four bytes from
			// byte 5 and Byte4 is left out, so at most 15 keys fit before index 64 would overflow.
			byte[] myBytes1 = new byte[65];
			myBytes1[1] = 22;
			myBytes1[2] = 2;
			myBytes1[3] = 165;
			myBytes1[4] = 36;

			int myIndex = 5;
			foreach (KeySetting keySetting in MyDirEntity.Key_List)//是键值
			{
				myBytes1[myIndex] = keySetting.KeyID;
				myBytes1[myIndex + 1] = keySetting.Byte1;
				myBytes1[myIndex + 2] = keySetting.Byte2;
				myBytes1[myIndex + 3] = keySetting.Byte3;
				myIndex += 4;
			}
			MyHID.SendToDevice64(myBytes1);
		}

		public void MacroItemToBuff(ListBox listMacroData)
		{
			// Serializes the LayerItems shown in a ListBox and marks MacroMain as the sender.
			// Unlike ListItemConvert, it sends nothing and adds no name or header. Any item that
			// is not a LayerItem throws InvalidCastException.
			ListBoxItemPackList.Clear();
			CurrentSendMacro = MacroSend.MacroMain;
			foreach (LayerItem item in listMacroData.Items)
			{
				// Event type 7, and any type outside 2 to 9, writes nothing.
				switch (item.EventType)
				{
					case 2://按下
					case 3://松开
						{
							// Key records hold a converted key index, not the raw key value, which
							// is first cut to a byte. Each record is: type, index, constant 1,
							// delay high byte, delay low byte.
							int index = ConvertKey.ToIndex((byte)item.KeyValue);
							ListBoxItemPackList.Add(item.EventType);
							ListBoxItemPackList.Add(index);
							// The delay is stored big-endian in two bytes: a delay of 1000 gives 3
							// then 232, and bits above the low 16 are dropped.
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 4://左键按下
					case 5://左键松开
						{
							ListBoxItemPackList.Add(item.EventType);
							// Mouse-button records keep KeyValue as it is, with no index
							// conversion.
							ListBoxItemPackList.Add(item.KeyValue);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 6://鼠标XY转换
						{
							// A coordinate outside the Int16 range makes Convert.ToInt16 throw.
							int x = Convert.ToInt16(item.PointX);
							int y = Convert.ToInt16(item.PointY);

							ListBoxItemPackList.Add(6);
							// Coordinates go low byte first, unlike the delay. For example, x =
							// 300 is stored as 300 and 1, which packing narrows to 44 and 1; x =
							// -5 becomes 251 and 255. The full record has eight entries.
							ListBoxItemPackList.Add(x);
							ListBoxItemPackList.Add(x >> 8);
							ListBoxItemPackList.Add(y);
							ListBoxItemPackList.Add(y >> 8);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 8://滚轮上
					case 9://滚轮下
						{
							// Wheel records carry no key and have four entries in all.
							ListBoxItemPackList.Add(item.EventType);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
				}
			}
		}

		public void ListItemConvert(ObservableCollection<LayerItem> MacroLayers)
		{
			// Uses the same encoding as MacroItemToBuff on a collection and marks MainWin as the
			// sender, then starts the upload at once.
			ListBoxItemPackList.Clear();
			CurrentSendMacro = MacroSend.MainWin;
			foreach (LayerItem item in MacroLayers)
			{
				switch (item.EventType)
				{
					case 2://按下
					case 3://松开
						{
							int index = ConvertKey.ToIndex((byte)item.KeyValue);
							ListBoxItemPackList.Add(item.EventType);
							ListBoxItemPackList.Add(index);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 4://左键按下
					case 5://左键松开
						{
							ListBoxItemPackList.Add(item.EventType);
							ListBoxItemPackList.Add(item.KeyValue);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 6://鼠标XY转换
						{
							int x = Convert.ToInt16(item.PointX);
							int y = Convert.ToInt16(item.PointY);

							ListBoxItemPackList.Add(6);
							ListBoxItemPackList.Add(x);
							ListBoxItemPackList.Add(x >> 8);
							ListBoxItemPackList.Add(y);
							ListBoxItemPackList.Add(y >> 8);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 8://滚轮上
					case 9://滚轮下
						{
							ListBoxItemPackList.Add(item.EventType);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
				}
			}
			// PackPower goes to the shared MainWindow.MyHID, since no device is passed in. It
			// resets the cursors that the later slices depend on.
			PackPower(MainWindow.MyHID);
		}

		public void ListItemConvertArraly(ObservableCollection<LayerItem> MacroLayers)
		{
			// Uses the same encoding again, but leaves CurrentSendMacro unchanged and sends
			// nothing.
			ListBoxItemPackList.Clear();
			foreach (LayerItem item in MacroLayers)
			{
				switch (item.EventType)
				{
					case 2://按下
					case 3://松开
						{
							int index = ConvertKey.ToIndex((byte)item.KeyValue);
							ListBoxItemPackList.Add(item.EventType);
							ListBoxItemPackList.Add(index);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 4://左键按下
					case 5://左键松开
						{
							ListBoxItemPackList.Add(item.EventType);
							ListBoxItemPackList.Add(item.KeyValue);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 6://鼠标XY转换
						{
							int x = Convert.ToInt16(item.PointX);
							int y = Convert.ToInt16(item.PointY);

							ListBoxItemPackList.Add(6);
							ListBoxItemPackList.Add(x);
							ListBoxItemPackList.Add(x >> 8);
							ListBoxItemPackList.Add(y);
							ListBoxItemPackList.Add(y >> 8);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
					case 8://滚轮上
					case 9://滚轮下
						{
							ListBoxItemPackList.Add(item.EventType);
							int heightbyte = (byte)(item.Delay >> 8);
							int lowbyte = (byte)item.Delay;
							ListBoxItemPackList.Add(1);
							ListBoxItemPackList.Add(heightbyte);
							ListBoxItemPackList.Add(lowbyte);
						}
						break;
				}
			}
		}

		public void PackPower(HIDCommonClass MyHID)
		{
			// Starts an upload: resets the slice cursors and IsStop, adds the prefix to the
			// stream, and sends command 167 with the macro ID and total length.
			byte[] myBytes = new byte[64];
			offset = 0;
			PackIndex = offset;
			IsStop = false;
			myBytes[0] = 4;
			myBytes[1] = 167;//保存宏
			myBytes[2] = (byte)MacroID;
			byte[] array = ConvertKey.Changecode(MacroName);
			for (int k = 0; k < array.Length; k++)
			{
				// The name bytes go in front in order, then a 1 goes in front of them, giving the
				// order 1, name, events. Calling this twice on the same stream adds the prefix
				// twice.
				ListBoxItemPackList.Insert(k, array[k]);
			}
			ListBoxItemPackList.Insert(0, 1);
			// The length is the stream size plus 5. For example, a 4-byte name and two key events
			// give 1 + 4 + 10 = 15 entries, so 20, sent as 0 and 20 in bytes 3 and 4.
			int LenghtCount = ListBoxItemPackList.Count + 5;
			myBytes[3] = (byte)(LenghtCount >> 8);
			myBytes[4] = (byte)LenghtCount;
			MyHID.SendToDevice64(myBytes);
		}

		public void MacroNameToBuff()
		{
			// Adds only the name bytes in front of the stream, with no leading 1, no header and no
			// send.
			byte[] array = ConvertKey.Changecode(MacroName);
			for (int k = 0; k < array.Length; k++)
			{
				ListBoxItemPackList.Insert(k, array[k]);
			}
		}

		public void DownMacro(int MacroID, int OffsetSuccess, HIDCommonClass MyHID)
		{
			// Sends the next slice for a single-macro upload. Once nothing remains it raises
			// MessageBox_event with CurrentMsgType. An OffsetSuccess other than 1 raises Error
			// instead and sends nothing.
			try
			{
				if (OffsetSuccess == 1)
				{
					bool hasData = true;
					PackIndex++;
					int fullPacks = 0;
					int packCount = 0;

					// With exactly 112 entries packCount is 2: the first call sends 56, the second
					// sends the remaining 56 as the last packet, and a third call finds nothing
					// left.
					if (ListBoxItemPackList.Count > 56)
					{
						fullPacks = ListBoxItemPackList.Count / 56;
						packCount = ListBoxItemPackList.Count % 56 == 0 ? fullPacks : fullPacks + 1;
					}
					else
						packCount = 1;

					// Layout: 4, 168, macro ID, 0 in byte 3 (DownPacksMacro puts 33 there), packet
					// number, packet count, payload length, then the payload from byte 7. The 7
					// header bytes plus 56 payload bytes fill 63 of the 64.
					byte[] myBytes1 = new byte[64];
					myBytes1[0] = 4;
					myBytes1[1] = 168;//发送宏数据包
					myBytes1[2] = (byte)MacroID;
					myBytes1[3] = 0;
					myBytes1[4] = (byte)PackIndex;
					myBytes1[5] = (byte)packCount;
					// A PackIndex below the count means a full 56-byte slice. The last packet
					// takes whatever remains after offset.
					if (PackIndex < packCount)
					{
						myBytes1[6] = 56;
						for (int a = 0; a < myBytes1[6]; a++)
						{
							// Entries pass through Convert.ToInt16 and are then cut to a byte, so
							// 300 becomes 44.
							myBytes1[a + 7] = (byte)Convert.ToInt16(ListBoxItemPackList[offset]);
							offset++;
						}
					}
					else
					{
						myBytes1[6] = (byte)(ListBoxItemPackList.Count - offset);
						if (myBytes1[6] > 0)
						{
							for (int a = 0; a < myBytes1[6]; a++)
							{
								myBytes1[a + 7] = (byte)Convert.ToInt16(ListBoxItemPackList[offset]);
								offset++;
							}
						}
						else
						{
							// After the last slice, the next call finds 0 bytes left and reports
							// instead of sending.
							hasData = false;
						}
					}
					if (hasData)
					{
						Debug.WriteLine("总包数" + myBytes1[5] + "     第" + myBytes1[4] + "包   有效数据" + myBytes1[6]);
						MyHID.SendToDevice64(myBytes1);
					}
					else
					{
						MessageBox_event(CurrentMsgType);
					}
				}
				else
				{
					MessageBox_event(MsgType.Error);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void GetMacroDataList(int MacroID, HIDCommonClass MyHID)
		{
			// Asks for one macro by ID using command 169 with subcommand 1, where GetMacro uses
			// subcommand 2.
			byte[] myBytes1 = new byte[64];
			myBytes1[0] = 4;
			myBytes1[1] = 169;//读当前配置的单个宏
			myBytes1[2] = 1;
			myBytes1[3] = (byte)MacroID;
			MyHID.SendToDevice64(myBytes1);
		}

		public void DelMacro(int MacroID, HIDCommonClass MyHID)
		{
			// Records DelMacro as the delete kind on MainWindow.MyHID, not on the MyHID argument,
			// before sending command 170 with the ID.
			MainWindow.MyHID.CurrentDelType = HIDCommonClass.MacroDelType.DelMacro;
			byte[] myBytes1 = new byte[64];
			myBytes1[0] = 4;
			myBytes1[1] = 170;
			myBytes1[2] = (byte)MacroID;
			MyHID.SendToDevice64(myBytes1);
		}

		public void DelMacroNoDefault(int MacroID, HIDCommonClass MyHID)
		{
			// Sends the same 170 request, tagged UpdateMacro, then blocks the calling thread for
			// 200 ms.
			MainWindow.MyHID.CurrentDelType = HIDCommonClass.MacroDelType.UpdateMacro;
			byte[] myBytes1 = new byte[64];
			myBytes1[0] = 4;
			myBytes1[1] = 170;
			myBytes1[2] = (byte)MacroID;
			MyHID.SendToDevice64(myBytes1);
			Thread.Sleep(200);
		}

		public void ApplyMacro(List<Macro> list)
		{
			// Uploads a list of macros in order. An empty list does nothing.
			if (list.Count > 0)
			{
				// Removing the handler before adding it stops repeated calls from stacking
				// duplicate DownPacksMacro handlers.
				MainWindow.MyHID.MouseProfiledown_event -= DownPacksMacro;
				MainWindow.MyHID.MouseProfiledown_event += DownPacksMacro;
				MacroListIndex = 0;
				Macrolist = list;
				MacroPacks();
			}
		}

		public bool SaveInputMacro(List<Macro> list,string profilename)
		{
			// Returns true only when the summed SaveMacroData results equal the list count, so an
			// empty list returns true.
			int total = list.Count;
			int success = 0;
			foreach (Macro macro in list)
			{
				success += SQLManage.SaveMacroData(macro, macro.MacroItemData.MacroLayers, SQLManage.SaveMacroType.MacroItemData,profilename);
			}
			if (success == total) return true; else return false;
		}

		public bool SaveGameMacro(ObservableCollection<GameMacro> gameMacros)
		{
			// Saves each game macro under MainWindow.CurrentProfile and returns true regardless of
			// what SaveGameMacro did.
			foreach (GameMacro macro in gameMacros)
			{
				SQLManage.SaveGameMacro(MainWindow.CurrentProfile, macro);
			}
			return true;
		}

		public void MacroPacks()
		{
			try
			{
				// Loads Macrolist[MacroListIndex] into the ID, name and number fields and starts
				// its upload through ListItemConvert. DownPacksMacro advances the index and calls
				// back here after each macro's last slice.
				if (MacroListIndex < Macrolist.Count)
				{
					Macro macro = Macrolist[MacroListIndex];
					MacroID = macro.MacroID;
					MacroName = macro.MacroName;
					Number = macro.Number;
					ListItemConvert(macro.MacroItemData.MacroLayers);
				}
				else
				{
					// Past the end of the list, IsStop halts slicing, the name and game-macro
					// caches are cleared, and the macros are read back from the device.
					IsStop = true;
					MacroMain.MarcoNames.Clear();
					MacroMain.TempGameMacro.Clear();
					GetMacro(MainWindow.MyHID);
				}
			}
			catch (Exception e)
			{
				Debug.WriteLine(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// 滚轮滚动行数（设置）
		/// </summary>
		/// <param name="CheckPag">是否默认</param>
		/// <param name="TempWheelSpeed">滚轮跳数</param>
		public static void WheelSetting(bool CheckPag, int TempWheelSpeed)
		{
			// When CheckPag is true, -1 is passed instead of the given speed.
			if (CheckPag) TempWheelSpeed = -1;
			// Action 105 is sent twice: first with the value also passed by reference, then with 0
			// as the pointer argument.
			FileIO.SystemParametersInfo(105, TempWheelSpeed, ref TempWheelSpeed, SPIF_TELLALL);

			FileIO.SystemParametersInfo(105, TempWheelSpeed, 0, SPIF_TELLALL);
		}

		/// <summary>
		/// 鼠标双击速度
		/// </summary>
		public static void DoubleClickSetting(int doubleClickTime)
		{
			// Passes the time as the integer argument, with SPIF_TELLALL as the flags.
			FileIO.SystemParametersInfo(32, doubleClickTime, 0, SPIF_TELLALL);
		}

		public static void SetMousePrecision(bool IsPoint)
		{
			int enabled = IsPoint ? 1 : 0;// 0为关闭，1为开启
			// A three-int array whose third slot carries the on/off value. The first two slots and
			// the flags are written as 0.
			int[] args = new int[] { 0, 0, enabled };
			FileIO.SystemParametersInfo(0x0004, 0, args, 0x0000);
		}

		public static void SetMousePointParam(int MousePoint)
		{
			// Passes the speed in the pointer argument with 0 flags, unlike the setters above that
			// use SPIF_TELLALL.
			FileIO.SystemParametersInfo(SPI_SETMOUSESPEED, 0, MousePoint, 0);
		}

		public void DownPacksMacro(int MacroID, int OffsetSuccess, HIDCommonClass MyHID)//下载宏数据
		{
			// Handles MouseProfiledown_event during a list upload. It slices like DownMacro but
			// writes 33 in byte 3, and when a macro runs out it moves to the next one instead of
			// reporting. An OffsetSuccess other than 1 sends nothing and waits for the next event.
			if (!IsStop)
			{
				if (OffsetSuccess == 1)
				{
					bool hasData = true;
					PackIndex++;
					int fullPacks = 0;
					int packCount = 0;
					// With 120 items, fullPacks is 2 and packCount is 3: packets 1 and 2 carry 56 bytes and
					// packet 3 carries the last 8. With 56 or fewer items there is a single
					// packet.
					if (ListBoxItemPackList.Count > 56)
					{
						fullPacks = ListBoxItemPackList.Count / 56;
						packCount = ListBoxItemPackList.Count % 56 == 0 ? fullPacks : fullPacks + 1;
					}
					else packCount = 1;
					byte[] myBytes = new byte[64];
					myBytes[0] = 4;
					myBytes[1] = 168;//发送宏数据
					myBytes[2] = (byte)MacroID;
					myBytes[3] = 33;
					myBytes[4] = (byte)PackIndex;
					myBytes[5] = (byte)packCount;
					if (PackIndex < packCount)
					{
						myBytes[6] = 56;
						for (int a = 0; a < myBytes[6]; a++)
						{
							myBytes[a + 7] = (byte)Convert.ToInt16(ListBoxItemPackList[offset]);
							offset++;
						}
					}
					else
					{
						myBytes[6] = (byte)(ListBoxItemPackList.Count - offset);
						if (myBytes[6] > 0)
						{
							for (int a = 0; a < myBytes[6]; a++)
							{
								myBytes[a + 7] = (byte)Convert.ToInt16(ListBoxItemPackList[offset]);
								offset++;
							}
						}
						else
						{
							hasData = false;
						}
					}
					if (hasData)
					{
						Debug.WriteLine("总包数" + myBytes[5] + "     第" + myBytes[4] + "包   有效数据" + myBytes[6]);
						MyHID.SendToDevice64(myBytes);
					}
					else
					{
						// The index must move before MacroPacks, which loads the macro at that
						// index and resets offset and PackIndex through PackPower.
						MacroListIndex++;
						MacroPacks();
					}
				}
			}
			else
			{
				// While IsStop is set, each event re-enters MacroPacks, which, with the index past
				// the end, clears the caches and calls GetMacro again.
				MacroPacks();
			}
		}

		public static void ClearAllMacro(HIDCommonClass MyHID)
		{
			// Clears the three in-memory macro lists, then sends 170 with ID 0 and waits 200 ms.
			MacroMain.TempGameMacro.Clear();//读宏前清空
			MainTab.Game.GameMacroList.Clear();
			MacroMain.MarcoNames.Clear();
			byte[] myBytes = new byte[64];
			myBytes[0] = 4;
			myBytes[1] = 170;
			myBytes[2] = 0;//写入0，清空宏
			MyHID.SendToDevice64(myBytes);
			Thread.Sleep(200);
		}

		public static void ShowMsg(string txt)
		{
			// Shows a Msg dialog centred on the main window and blocks until it closes. Because it
			// is a WPF window, it must be called on the UI thread.
			Msg msg1 = new Msg(txt);
			msg1.Owner = Application.Current.MainWindow;
			msg1.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			msg1.ShowDialog();
		}

		public void UpdateMacroName(Macro macro, HIDCommonClass MyHID, MsgType msgType)
		{
			// Sends command 171 with the macro ID and the name bytes from byte 3. A name that
			// encodes to more than 61 bytes makes Array.Copy throw.
			byte[] bytes = ConvertKey.Changecode(macro.MacroName);//获取宏名
			byte[] myBytes1 = new byte[64];
			myBytes1[0] = 4;
			myBytes1[1] = 171;
			myBytes1[2] = (byte)macro.MacroID;
			Array.Copy(bytes, 0, myBytes1, 3, bytes.Length);
			// The message event fires only when SendToDevice64 returns true; when it returns
			// false, nothing is reported.
			if (MyHID.SendToDevice64(myBytes1))
			{
				MessageBox_event(msgType);
			}
		}
	}
}
