/*
 * Drives printer start-up for one model by extending the Thermal1stIII chain. InitializeObject
 * seeds the supported-function list and a paper-width sentinel, then InitializeCommon runs a fixed
 * sequence of identity queries, reset, status, uniqueness, function and setting steps.
 * GetDeviceInformation fills language, paper width, type ID, maker, serial, firmware and model
 * fields through port-handler queries, and m_bFirstInitialized turns it into a one-shot once the
 * maker reply decodes. CheckPrinterFunction adds a device-ID query (function 36) that runs only
 * while m_iDeviceID is still int.MinValue; CheckPrinterFuncResType supplies its reply type and
 * AnalyzePrinterFunction parses the reply. Requests and replies are paired through the shared
 * m_mapResponseInfo and m_vResponseData under m_lockResponse.
 */
using System;
using System.IO;
using System.Text;
using com.privato.pos.comm;
using com.privato.uposcommon.util;
using Microsoft.PointOfService;

namespace com.privato.upos.STEP4.pntr.init
{
	/// <summary>
	/// STEP4用初期化クラス
	/// </summary>
	public class STEP4_Initialization : Thermal1stIII_Initialization
	{
		/// <summary>
		/// 初期化ステータス
		/// </summary>
		protected bool m_bFirstInitialized;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public STEP4_Initialization() : base()
		{
		}

		/// <summary>
		/// インスタンスの初期化処理を行う
		/// </summary>
		/// <param name="iPortType">ポートタイプ</param>
		protected override void InitializeObject(int iPortType)
		{
			base.InitializeObject(iPortType);
			// Replaces, rather than extends, the list the base InitializeObject set;
			// CheckDetailInformation later swaps it again depending on its flag.
			m_abyGSISupportFunction = new byte[]{1, 3, 112, 113};
			// int.MinValue marks the paper width as not yet read; GetDeviceInformation sets 0 when
			// no port handler is in use, or 5800 or 8000 from the paper-width reply.
			m_iDeviceRecPaperSize = int.MinValue;
			m_bCheckUniqueDevice = true;
		}

		/// <summary>
		/// 詳細情報の確認
		/// </summary>
		/// <param name="bFlag">詳細処理を行うかの指定</param>
		public override void CheckDetailInformation(bool bFlag)
		{
			// The base call runs first, so the assignments below override any list it set; the
			// true branch adds functions 65 to 68 to the shorter list.
			base.CheckDetailInformation(bFlag);
			if(bFlag)
			{
				//紙の有無を見るのでステータス情報を

				this.m_abyGSISupportFunction = new byte[]{1, 2, 3, 65, 66, 67, 68, 69, 112, 113};
			}
			else
			{
				this.m_abyGSISupportFunction = new byte[]{1, 2, 3, 69, 112, 113};
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <exception cref="PosControlException">missing device features.</exception>
		protected override void InitializeCommon()
		{
			// The port-handler check applies only to PortHandlerInitStruct connections; the steps
			// after it run for every port type, and DecidePrinterSetting comes after the update
			// because it copies the requested color into m_iDeviceColorSetting, after which
			// CreateOtherUserSettingCommand sees the two equal and yields no bytes.
			if (m_objPortControl.GetPortInitStruct() is PortHandlerInitStruct)
			{
				//ポートハンドラ初期化をチェックする
				CheckPortHandlerInitialized();
			}

			//デバイス情報（Device ID、機種、ファームバージョン等を含む）を取得
			GetDeviceInformation();

			//プリンタをリセットする
			ResetPrinter();

			//簡単ステータス取得
			GetPrinterStatus(false);

			//ユニークデバイスをチェックを行う
			CheckUniqueDeviceForPCS();

			//プリンタファンクションを確認
			CheckPrinterFunction();

			//デバイス設定を確認
			CheckPrinterSetting();

			//プリンタの初期化設定をUpdateを送信する
			UpdatePrinterSetting();

			//機種設定を決める
			DecidePrinterSetting();

			//詳細ステータス取得
			GetPrinterStatus(true);
		}

		/// <summary>
		/// デバイス情報を取得
		/// </summary>
		protected override void GetDeviceInformation()
		{
			// Without a port handler there is nothing to query, so a paper width of 0 records the
			// unconnected state and every other field keeps its value.
			if (!(m_objPortControl.GetPortInitStruct() is PortHandlerInitStruct))
			{
				//未接続フラグをたてる
				m_iDeviceRecPaperSize = 0;
				return;
			}

			// The flag is set only after the maker reply decodes, so a device that never returns
			// maker information is queried again on every call.
			if (m_bFirstInitialized)
			{
				//既に初期化した場合は、初期処理を抜ける
				return;
			}

			//言語情報 or Device ID 取得
			PortHandlerIOStruct objIOStruct = GetPHInfomation.GetDeviceInformation(
				"TM.PrinterID.69", 1074200587, m_objPortControl);

			int recvBytes = objIOStruct.GetRecvByte();
			byte[] recvData = objIOStruct.GetRecvData();

			//Devcie ID 分解
			string strGSIReply;
			// Each text reply is decoded as UTF-16 minus its last two bytes (one UTF-16 unit); for
			// example 10 bytes yield 4 characters. A reply under 4 bytes counts as no reply, and a
			// decode or analysis failure is swallowed, leaving the field unchanged.
			if (recvBytes >= 4)
			{
				try
				{
					strGSIReply = new string(System.Text.Encoding.Unicode.GetChars(recvData, 0, recvBytes - 2));
					AnalyzeLanguage(strGSIReply);
				}
				catch (Exception)
				{
				}
			}

			//紙幅情報
			objIOStruct = GetPHInfomation.GetDeviceInformation(
				"TM.PrinterID.112", 1074200587, m_objPortControl);

			recvBytes = objIOStruct.GetRecvByte();
			recvData = objIOStruct.GetRecvData();

			//分解
			if (recvBytes >= 4)
			{
				try
				{
					strGSIReply = new string(System.Text.Encoding.Unicode.GetChars(recvData, 0, recvBytes - 2));
					// Only the first character matters: a reply beginning with "1" gives 5800,
					// anything else gives 8000.
					if (strGSIReply.StartsWith("1"))
					{
						m_iDeviceRecPaperSize = 5800;
					}
					else
					{
						m_iDeviceRecPaperSize = 8000;
					}
				}
				catch (Exception)
				{
				}
			}

			objIOStruct = GetPHInfomation.GetDeviceInformation(
				"TM.PrinterID.2", 1074200586, m_objPortControl);

			recvBytes = objIOStruct.GetRecvByte();
			recvData = objIOStruct.GetRecvData();

			// The type ID is read only from a reply of exactly 4 bytes, assembled little-endian:
			// bytes 01 02 00 00 give 0x0201 = 513, and a set top bit in the fourth byte makes the
			// int negative.
			if (recvBytes == 4)
			{
				//DeviceIDの取得
				byte[] byTypeID = new byte[recvBytes];
				Array.Copy(recvData, 0, byTypeID, 0, recvBytes);
				m_iTypeID = byTypeID[0];
				m_iTypeID = m_iTypeID | byTypeID[1] << 8;
				m_iTypeID = m_iTypeID | byTypeID[2] << 16;
				m_iTypeID = m_iTypeID | byTypeID[3] << 24;
			}

			//製造メーカー情報 取得
			objIOStruct = GetPHInfomation.GetDeviceInformation(
				"TM.PrinterID.66", 1074200587, m_objPortControl);

			recvBytes = objIOStruct.GetRecvByte();
			recvData = objIOStruct.GetRecvData();

			/* フォント編集ツールで使われる関係上、製造メーカー情報が返されないデバイスが存在する。
			 * よって 製造メーカー情報が取得できなかったとしても、処理に引っかからないように catch で
			 * 不正情報が返された場合にはスルーする処理に変更する。
			 */
			if (recvBytes >= 4)
			{
				try
				{
					m_strManufacturerName = new string(System.Text.Encoding.Unicode.GetChars(recvData, 0, recvBytes - 2));

					/* 制御コードの送信に成功した場合のみ、製造メーカー名となる値を正常に処理できているとみなす。
					 * これにより、以降の処理で制御コードなしでデバイス情報を取得することを防ぐ。 */
					m_bFirstInitialized = true;
				}
				catch (Exception)
				{
				}
			}

			//製造番号 取得
			objIOStruct = GetPHInfomation.GetDeviceInformation(
				"TM.PrinterID.68", 1074200587, m_objPortControl);
			recvBytes = objIOStruct.GetRecvByte();
			recvData = objIOStruct.GetRecvData();

			if (recvBytes >= 4)
			{
				try
				{
					m_strSerialNo = new string(System.Text.Encoding.Unicode.GetChars(recvData, 0, recvBytes - 2));
				}
				catch (Exception)
				{
				}
			}

			// Firmware version and model name are queried only when m_bCheckDetailInfo is false;
			// AnalyzeFirmwareVersionByString runs only after the firmware string decodes.
			if (!m_bCheckDetailInfo)
			{
				//The detail device information check
				//無い場合も処理を進める（Emulation）に不正な値を返す可能が高いので
				//ファームVer.
				objIOStruct = GetPHInfomation.GetDeviceInformation(
					"TM.PrinterID.65", 1074200587, m_objPortControl);

				recvBytes = objIOStruct.GetRecvByte();
				recvData = objIOStruct.GetRecvData();

				if (recvBytes >= 4)
				{
					try
					{
						m_strFirmVersion = new string(System.Text.Encoding.Unicode.GetChars(recvData, 0, recvBytes - 2));
						AnalyzeFirmwareVersionByString();
					}
					catch (Exception)
					{
					}
				}

				objIOStruct = GetPHInfomation.GetDeviceInformation(
					"TM.PrinterID.67", 1074200587, m_objPortControl);

				recvBytes = objIOStruct.GetRecvByte();
				recvData = objIOStruct.GetRecvData();


				if (recvBytes >= 4)
				{
					try
					{
						m_strDeviceName = new string(System.Text.Encoding.Unicode.GetChars(recvData, 0, recvBytes - 2));
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// プリンタ機能の確認
		/// </summary>
		protected override void CheckPrinterFunction()
		{
			// The base pass runs first; the device-ID query below is sent only when that pass left
			// m_iDeviceID at int.MinValue and a non-empty GSI command template exists.
			base.CheckPrinterFunction();

			if(m_iDeviceID == int.MinValue)
			{
				int iRawPrinterFunctionType;
				int iPrinterFunctionType;

				if(m_abyGSICommand != null && m_abyGSICommand.Length != 0)
				{
					iRawPrinterFunctionType = 5;
					iPrinterFunctionType = 36;
					lock(m_lockResponse)
					{
						MemoryStream objOut = new MemoryStream();
						m_mapResponseInfo.Clear();

						// This writes the function number into byte 2 of the shared
						// m_abyGSICommand array itself, so later users of that array see 36 there.
						m_abyGSICommand[2] = (byte)iPrinterFunctionType;
						//プリンタファンクション取得の返答情報のタイプ取得する。
						//プリンタの返答情報のタイプ
						iRawPrinterFunctionType = CheckPrinterFuncResType(iPrinterFunctionType);
						// A reply type of -1 means the function has no reply; returning here
						// leaves m_iDeviceID unset.
						if(iRawPrinterFunctionType == -1)
						{
							return;
						}

						try
						{
							byte[] abyPrinterFunction = m_abyGSICommand;

							objOut.Write(abyPrinterFunction, 0, abyPrinterFunction.Length);
							m_mapResponseInfo.Add(iPrinterFunctionType, iRawPrinterFunctionType);
						}
						catch(System.IO.IOException)
						{
						}


						//プリンタファンクションを確認する。
						m_vResponseData.Clear();
						OutputData(objOut.ToArray(), true);
						// WaitResponse fills m_vResponseData; a reply count that differs from the
						// request count is reported as a Failure exception.
						WaitResponse(m_mapResponseInfo, m_lTimeout);
						/*プリンタの返答情報の整合性を確認する。*/
						if(m_vResponseData.Count != m_mapResponseInfo.Count)
						{
							//上位に値を返す、上位アプリがリトライ処理を行う
							throw new PosControlException("PrinterFunction Send", ErrorCode.Failure, 0);
						}

						// Keys are sorted so the i-th reply is parsed with the i-th smallest
						// function number; with the single key 36 the one reply is paired with 36.
						byte[] abyFunctions = new byte[m_mapResponseInfo.Keys.Count];
						if(m_mapResponseInfo.Keys.Count == 1)
						{
							//凾スいデータは文字型キーの場合は不具合が発生するので、直接対応
							abyFunctions[0] = (byte)iPrinterFunctionType;
						}
						else
						{
							m_mapResponseInfo.Keys.CopyTo(abyFunctions, 0);
						}

						//ソート
						Array.Sort(abyFunctions);
						for(int i = 0; i < m_vResponseData.Count; i++)
						{
							AnalyzePrinterFunction(abyFunctions[i], (byte[])m_vResponseData[i]);
						}
						// Both shared collections are cleared before the lock is released, so the
						// next request starts empty.
						m_mapResponseInfo.Clear();
						m_vResponseData.Clear();
					}
				}
			}
		}

		/// <summary>
		/// プリンタの機能情報を解析
		/// </summary>
		/// <param name="iFunctionType">機能タイプ</param>
		/// <param name="abyData">プリンタ返答情報</param>
		protected override void AnalyzePrinterFunction(int iFunctionType, byte[] abyData)
		{
			try
			{
				switch (iFunctionType)
				{
					//言語情報
					case 1:
						base.AnalyzePrinterFunction(iFunctionType, abyData);
						break;

					case 36:
						try
						{
							char[] chs = new char[abyData.Length];
							abyData.CopyTo(chs, 0);
							// Each byte is widened to a char, and the two leading bytes and one
							// trailing byte are dropped: a 7-byte reply h0 h1 '1' '2' '3' '4' t
							// gives "1234", so m_iDeviceID becomes 1234. A non-numeric string or
							// an ID outside 1 to 65535 leaves m_iDeviceID unchanged.
							string strNum = new string(chs, 2, abyData.Length - 3);
							int id = int.Parse(strNum);
							if (strNum.Length >= 1 && strNum.Length <= 5 &&
							  1 <= id && id <= 65535)
							{
								m_iDeviceID = id;
							}
						}
						catch (Exception)
						{
						}
						break;

					default:
						base.AnalyzePrinterFunction(iFunctionType, abyData);
						break;
				}
			}
			catch (PosControlException ose)
			{
				throw ose;
			}
			catch (Exception e)
			{
				// Any other exception, such as a reply too short to index, is rethrown as a
				// Failure PosControlException; a PosControlException passes through as it is.
				throw new PosControlException("No response from the device.", ErrorCode.Failure, 0, e);
			}
		}

		/// <summary>
		/// プリンタ機能取得の返答情報のタイプ取得する。
		/// </summary>
		/// <param name="iFunctionType">返答情報のタイプ</param>
		/// <returns>プリンタの返答情報のタイプ</returns>
		protected override int CheckPrinterFuncResType(int iFunctionType)
		{
			//プリンタの返答情報のタイプ
			int iResType = -1;//返答情報なし

			switch (iFunctionType)
			{
				// Function 36 expects reply type 6; other numbers take the base mapping, where -1
				// means no reply.
				case 36:
					iResType = 6;//DeviceID
					break;

				default:
					iResType = base.CheckPrinterFuncResType(iFunctionType);
					break;
			}
			return iResType;
		}
	}
}
