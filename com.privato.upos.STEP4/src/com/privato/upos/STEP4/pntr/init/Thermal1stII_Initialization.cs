/*
 * Adds an optional challenge-response check to printer initialization and exposes its result
 * through GetDeviceSetting. InitializePOSPrinter resets m_bFlag to true, then sends a challenge
 * only when the runtime type name contains "T88III_Initialization", the model name is "TM-T88IV"
 * and the masked random value ends in 0; it clears the flag if the reply is missing, short or
 * wrong. Under the same type-name condition, GetDeviceSetting answers -1 with that flag and -2
 * with the model name, delegating every other ID.
 */
using System;
using Microsoft.PointOfService;
using com.privato.upos.pntr.init;

namespace com.privato.upos.STEP4.pntr.init
{
	/// <summary>
	/// T88III用初期化クラス
	/// </summary>
	public class Thermal1stII_Initialization : Thermal1st_Initialization
	{
		/// <summary>
		/// 認証結果
		/// </summary>
		private bool m_bFlag = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Thermal1stII_Initialization()
		{
		}

		/// <summary>
		/// ファームウェアバージョン解析
		/// </summary>
		protected override void AnalyzeFirmwareVersionByID()
		{
		}

		/// <summary>
		/// プリンタ初期化
		/// </summary>
		protected override void InitializePOSPrinter()
		{
			base.InitializePOSPrinter();
			//認証に通ったかどうか
			m_bFlag = true;
			if (this.GetType().ToString().IndexOf("T88III_Initialization") != -1)
			{
				//TM-T88IV、TM-T70の場合認証があるので、認証を開始する。
				if (m_strDeviceName != null && m_strDeviceName.Equals("TM-T88IV"))
				{
					//TM-T88IVの場合
					Verifiability objVerifiability = new Verifiability();
					Random rd = new Random();
					int i = rd.Next() & 32639;
					// For example, Next() = 1120 passes and becomes challenge 96, while 1121 skips
					// the check and m_bFlag stays true.
					if ((i % 10) == 0)
					{
						//下1桁が0の場合実行
						i = i & 255;
						int iNH = i >> 8;
						byte[] by = objVerifiability.GetVerifiabilityCommand(49, i, iNH);
						lock (m_lockResponse)
						{
							try
							{
								SetWaitResponceMode(10);
								OutputData(by, true);
								WaitResponse(10, m_lTimeout);
							}
							catch (PosControlException e)
							{
								ResetWaitResponceMode();
								throw e;
							}

							// A null or under-20-byte reply fails the check without throwing;
							// otherwise characters 3 to 18 of the UTF-8-decoded reply are compared
							// with the pattern.
							if ((m_abyResponseData == null) || (m_abyResponseData.Length < 20))
							{
								m_bFlag = false;
								return;
							}

							//認証用データを作成し返答を比較する。
							string strRecv = System.Text.Encoding.UTF8.GetString(m_abyResponseData).Substring(3, 16);
							if (objVerifiability.CheckPattern(1, i, strRecv) == false)
							{
								m_bFlag = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// デバイスの設定情報取得
		/// </summary>
		/// <param name="iID">ID</param>
		/// <returns>機種設定</returns>
		public override object GetDeviceSetting(int iID)
		{
			if (this.GetType().ToString().IndexOf("T88III_Initialization") != -1)
			{
				if (iID == -1)
				{
					//認証
					return m_bFlag;
				}
				else if (iID == -2)
				{
					//機種名称

					return m_strDeviceName;
				}
			}
			return base.GetDeviceSetting(iID);
		}
	}
}
