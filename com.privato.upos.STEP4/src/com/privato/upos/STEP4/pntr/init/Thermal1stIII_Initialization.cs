/*
 * Extends the Thermal1stII initializer with function 111, a challenge-response uniqueness check
 * and color user settings. AnalyzePrinterFunction and CheckUserSetting record the device's color
 * state in m_iDeviceColorSetting. CreateOtherUserSettingCommand emits a set command only when that
 * state differs from the requested m_iColorSetting, and DecidePrinterSetting then copies the
 * request over the device value. Device I/O goes through OutputData and WaitResponse under
 * m_lockResponse, and the wait mode is reset whenever the wait throws.
 */
using System;
using System.IO;
using com.privato.upos.pntr.init;
using Microsoft.PointOfService;

namespace com.privato.upos.STEP4.pntr.init
{
	/// <summary>
	/// T88III用初期化クラス
	/// </summary>
	public class Thermal1stIII_Initialization : Thermal1stII_Initialization
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Thermal1stIII_Initialization() : base()
		{
		}

		/// <summary>
		/// インスタンスの初期化処理を行う
		/// </summary>
		/// <param name="iPortType">ポートタイプ</param>
		protected override void InitializeObject(int iPortType) 
		{
			base.InitializeObject(iPortType);

			m_abyGSISupportFunction = new byte[]{1, 2, 3, 69, 111, 112, 113};
		}

		/// <summary>
		/// 詳細情報の確認
		/// </summary>
		/// <param name="bFlag">詳細処理を行うかの指定</param>
		public override void CheckDetailInformation(bool bFlag)
		{
			base.CheckDetailInformation(bFlag);
			if(bFlag)
			{
				//紙の有無を見るのでステータス情報を
				m_abyGSISupportFunction = new byte[]{1, 2, 3, 65, 66, 67, 68, 69, 111, 112, 113};
			}
			else
			{
				m_abyGSISupportFunction = new byte[]{1, 2, 3, 69, 111, 112, 113};
			}
		}

		/// <summary>
		/// ファームウェアバージョン解析
		/// </summary>
		protected override void AnalyzeFirmwareVersionByID()
		{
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
					case 111:
						// Bits 2 and 3 of the fourth reply byte must both be set: 0x0C or 0x0F
						// sets both color fields to 1, while 0x08 leaves them unchanged. A reply
						// shorter than 4 bytes ends up as a Failure exception.
						if ((abyData[3] & 0xc) == 0xc)
						{
							m_iDeviceColorSetting = 1;
							m_iColorSetting = 1;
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
				case 111:
					// Function 111 maps to reply type 8; other numbers fall through to the base
					// mapping.
					return 8;//TM番号

				default:
					iResType = base.CheckPrinterFuncResType(iFunctionType);
					break;
			}
			return iResType;
		}

		/// <summary>
		/// ユニークデバイスをチェックを行う
		/// </summary>
		/// <exception cref="PosControlException">No response from the device.</exception>
		/// <exception cref="PosControlException">The port name is illegal, or couldn't be connected to the device. </exception>
		protected override void CheckUniqueDevice()
		{
			base.CheckUniqueDevice();

			Verifiability objVerifiability = new Verifiability();

			//ランダム値を作成する。（0～32,767）
			System.DateTime objLocalDate = System.DateTime.Now;
			// The seed is the current time in milliseconds cast to int, so two calls within the
			// same millisecond send the same challenge.
			Random rd = new Random((int)(objLocalDate.Ticks / 10000L));

			int i = (rd.Next() & 0x7F7F);//ランダム値を(0～32,639)にする。
			// For example, Next() = 1120 gives 1120 & 0x7F7F = 1120, then 1120 & 0xFF = 96 as the
			// challenge, and the same i is passed to CheckPattern.
			i = i & 0xFF;
			int iNH = i >> 8;

			byte [] by = objVerifiability.GetVerifiabilityCommand(49, i, iNH);
			lock (m_lockResponse)
			{
				try
				{
					// Wait mode 10 and the 10 passed to WaitResponse go together; on failure the
					// mode is reset before rethrowing so later reads are not left in that mode.
					SetWaitResponceMode(10);
					OutputData(by, true);
					WaitResponse(10, m_lTimeout);
				}
				catch (PosControlException e)
				{
					ResetWaitResponceMode();
					throw e;
				}

				// A missing reply, or one under 20 bytes, is treated like a mismatch: Illegal with
				// extended code 1001.
				if ((m_abyResponseData == null) || (m_abyResponseData.Length < 20))
				{
					throw new PosControlException("The port name is illegal, or couldn't be connected to the device.", ErrorCode.Illegal, 1001);
				}

				//受信バッファーをchar[]にする
				char[] recv = new char[m_abyResponseData.Length];
				// Bytes are widened to chars one for one, and characters 3 to 18 (16 of them) are
				// compared with the pattern built from i.
				m_abyResponseData.CopyTo(recv, 0);

				//Unicodeの文字コードに変換する
				string strRecv = new string(recv, 3, 16);

				if (objVerifiability.CheckPattern(1, i, strRecv) == false)
				{
					//不整合な場合、ポート名が間違っている。
					throw new PosControlException("The port name is illegal, or couldn't be connected to the device.", ErrorCode.Illegal, 1001);
				}
			}
		}

		/// <summary>
		/// 機種依存情報を作成
		/// </summary>
		/// <returns></returns>
		protected override byte[] CreateOtherUserSettingCommand()
		{
			MemoryStream objOut = new MemoryStream();

			byte[] abyCommand = new byte[0];

			// Only a real request (not -1) that differs from the device's current color produces a
			// command; otherwise an empty array is returned. For example, m_iColorSetting 3
			// against device value 1 yields a 9-byte command ending 0x74, 1, 1, while a request of
			// 1 leaves the last byte at 0.
			if(this.m_iDeviceColorSetting != this.m_iColorSetting
				&& this.m_iColorSetting != -1)
			{
				abyCommand = new byte[]{0x1D, 0x28, 0x45, 0x04, 0x00, 0x05, 0x00,
											0x00, 0x00 };
				abyCommand[6] = 0x74;
				abyCommand[7] = 1;
				if ((this.m_iColorSetting & 2) == 2)
				{
					abyCommand[8] = 1;
				}
			}

			try
			{
				objOut.Write(abyCommand, 0, abyCommand.Length);
			}
			catch(System.IO.IOException)
			{
			}

			return objOut.ToArray();
		}

		/// <summary>
		/// 機種設定を決める
		/// </summary>
		protected override void DecidePrinterSetting()
		{
			// -1 means no color was requested, so the device value is kept; otherwise the request
			// becomes the device value before the base decision runs.
			if(this.m_iColorSetting != -1)
			{
				this.m_iDeviceColorSetting = this.m_iColorSetting;
			}

			base.DecidePrinterSetting();
		}

		/// <summary>
		/// 現在のデバイスの設定を取得する。
		/// </summary>
		/// <exception cref="PosControlException">Could not complete processing within the given amount of time.</exception>
		protected override void CheckUserSetting()
		{
			base.CheckPrinterFunction();

			//set
			byte[] aby = new byte[]{0x1D, 0x28, 0x45, 0x02, 0x00, 0x06, 0x00};

			// The color query is sent only while m_iDeviceColorSetting is still int.MinValue; once
			// the value is known, no I/O happens.
			if(this.m_iDeviceColorSetting == int.MinValue) //not support case
			{
				lock(m_lockResponse)
				{
					aby[6] = 0x74;
					try
					{
						SetWaitResponceMode(7);
						OutputData(aby, true);
						WaitResponse(7, m_lTimeout);
					}
					catch(PosControlException pce)
					{
						ResetWaitResponceMode();
						throw pce;
					}
					// A null reply after the wait is reported as a Timeout.
					if(this.m_abyResponseData == null)
					{
						throw new PosControlException("Could not complete processing within the given amount of time.", ErrorCode.Timeout, 0);
					}

					// The result starts at 1 and gains bit value 2 when reply byte 6 is 0x32, so
					// such a reply yields 3 and any other reply yields 1.
					this.m_iDeviceColorSetting = 1;
					if(this.m_abyResponseData[6] == 0x32)
					{
						this.m_iDeviceColorSetting = this.m_iDeviceColorSetting | 2;
					}
				}
			}
		}
	}
}
