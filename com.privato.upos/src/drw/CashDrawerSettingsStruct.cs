using System;
using com.privato.uposcommon.util;

namespace com.privato.upos.drw
{
	//------------------------------------------------------------
	//	    FILE      : CashDrawerSettingsStruct.cs
	//	    @created  : 2007/07/10
	//	    @modified : 2007/07/10
	//-----------------------------------------------------------
	/// <summary> キャッシュドロアサービスのプロパティを管理するクラスです。

	/// </summary>
	public class CashDrawerSettingsStruct:CommonStruct
	{
		/// <summary> コンストラクタ
		/// </summary>
		public CashDrawerSettingsStruct()
		{
		}

        /// <summary> ポート番号を取得します。
		/// 
		/// </summary>
		/// <returns> int ポート番号
		/// </returns>
		public virtual int GetPinNumber()
		{
            return m_iPinNumber;
		}
		
		/// <summary> ポート番号を設定します。
		/// 
		/// </summary>
		/// <param name="iPinNumber">ポート番号 : int
		/// </param>
		public virtual void  SetPinNumber(int iPinNumber)
		{
            m_iPinNumber = iPinNumber;
		}
		
		/// <summary> オープン時のオンタイムを取得する。

		/// 
		/// 単位時間あたりに丸められる
		/// </summary>
		/// <param name="bRealTime">リアルタイムモードの場合true
		/// </param>
		/// <returns> int オン時間
		/// </returns>
		public virtual int GetOnTime(bool bRealTime)
		{
            // Converts milliseconds into pulse steps and rounds. With the defaults, 100/100 gives
            // 1, and 450/100 = 4.5 gives 4 because Math.Round rounds half to even.
            float fDrwOnTime = m_iOnTime;
            int iDrwOnTime = 0;
            
            // If the pulse step is 0 the float division gives infinity or NaN, and the int cast of
            // that is not a meaningful count.
            fDrwOnTime = fDrwOnTime / m_iPulsStep;
			iDrwOnTime = (int) System.Math.Round(fDrwOnTime);
					
			// Realtime commands accept 1 to 8 units and ordinary drawer commands accept 1 to 255.
			// For example, 1000 ms at step 100 gives 10, which is clamped to 8 in realtime mode.
			if (bRealTime == true)
			{
				// リアルタイムコマンドのパラメータチェック
				if (iDrwOnTime < 1)
				{
				    iDrwOnTime = 1;			// オンタイム （下限1）
				}
				else if (iDrwOnTime > 8)
				{
				    iDrwOnTime = 8;			// オンタイム （上限8）
				}
			}
			else
			{
				// ドロアコマンドのパラメータチェック
				if (iDrwOnTime < 1)
				{
				    iDrwOnTime = 1;			// オンタイム （下限1）
				}
				else if (iDrwOnTime > 255)
				{
				    iDrwOnTime = 255;		// オンタイム （上限255）
				}
			}
					
			return iDrwOnTime;
		}
		
		/// <summary> オンタイムを設定する。

		/// 
		/// 取得時に単位時間あたりに丸められる。
		/// </summary>
		/// <param name="iOnTime">オンタイム
		/// </param>
		public virtual void  SetOnTime(int iOnTime)
		{
            m_iOnTime = iOnTime;
		}
		
		/// <summary> オフタイムを取得する
		/// </summary>
		/// <param name="bRealTime">リアルタイムモードの場合true
		/// </param>
		/// <returns> int オフ時間
		/// </returns>
		public virtual int GetOffTime(bool bRealTime)
		{
            // Realtime mode returns 0 because it has no off time.
            float fDrwOffTime = m_iOffTime;
			int iDrwOffTime = 0;

			// リアルタイムコマンドではオフタイムの指定は無い
			if (bRealTime == false)
			{
				// With the defaults, 400/100 gives 4. A result of 0 is raised to 1, and anything
				// above 255 becomes 255.
				fDrwOffTime = fDrwOffTime / m_iPulsStep;
				iDrwOffTime = (int) System.Math.Round(fDrwOffTime);

				// ドロアコマンドのパラメータチェック
				if (iDrwOffTime < 1)
				{
				    iDrwOffTime = 1;       // オフタイム （下限1）
				}

				else if (iDrwOffTime > 255)
				{
				     iDrwOffTime = 255;     // オフタイム （上限255）
				}
			}
			
			return iDrwOffTime;
		}
		
		/// <summary> オフタイムを設定する。

		/// 
		/// 取得時に単位時間あたりに丸められる。
		/// </summary>
		public virtual void  SetOffTime(int iOffTime)
		{
            m_iOffTime = iOffTime;
		}
		
		/// <summary> オープン時のレベルを取得する
		/// </summary>
		/// <returns> int openPulseLevel
		/// </returns>
		public virtual int GetOpenPulseLevel()
		{
			return m_iOpenPulseLevel;
		}
		
		/// <summary> オープン時のレベルを設定する
		/// </summary>
		/// <param name="iLevel">level
		/// </param>
		public virtual void  SetOpenPulseLevel(int iLevel)
		{
			m_iOpenPulseLevel = iLevel;
		}
		
		/// <summary> オープン待機時間を取得する
		/// </summary>
		/// <returns> int waitOpenTimeout
		/// </returns>
		public virtual int GetWaitOpenTimeout()
		{
			return m_iWaitOpenTimeout;
		}
		
		/// <summary> オープン待機時間を設定する
		/// </summary>
		/// <param name="iTimeout">timeout
		/// </param>
		public virtual void  SetWaitOpenTimeout(int iTimeout)
		{
			m_iWaitOpenTimeout = iTimeout;
		}
		
		/// <summary> ポート番号利用時のパルス識別に、
		/// ステートポーリングを使用する、しない決める
		/// 
		/// </summary>
		/// <param name="bSupport">trueの場合、使用する
		/// </param>
		public virtual void  SetForceSendSupport(bool bSupport)
		{
            m_bForceSendSupport = bSupport;
		}
		
		/// <summary> ポート番号利用時のパルス識別に、
		/// ステートポーリングを使用するかどうか
		/// 
		/// </summary>
		/// <returns> trueの場合、使用する
		/// </returns>
		public virtual bool GetForceSendSupport()
		{
            return m_bForceSendSupport;
		}
		
		/// <summary> ドロア2対応の判定にドロアステータスを
		/// 使用するかどうかを決める
		/// 
		/// </summary>
		/// <param name="bSupport">PinChage"drawer"の指定を行う。

		/// TMのドロア2対応インタフェイスは点線の為指定。

		/// STの判定はデバイスが行うため、false

		/// </param>
		public virtual void  SetStatusMultiDrawerDetect(bool bSupport)
		{
            m_bStatusMultiDrawerDetect = bSupport;
		}
		
		/// <summary> ドロア2対応の判定にドロアステータスを
		/// 使用するかどうか
		/// 
		/// </summary>
		/// <returns> PinChage"drawer"の指定を行う。TMのドロア2対応インタフェイスは点線の為指定。

		/// STの判定はデバイスが行うため、false
		/// </returns>
		public virtual bool GetStatusMultiDrawerDetect()
		{
            return m_bStatusMultiDrawerDetect;
		}
		
		/// <summary> プリンタ名を取得する
		/// </summary>
		/// <returns> string objPrinterName
		/// </returns>
		public virtual string GetPrinterName()
		{
			return m_strPrinterName;
		}
		
		/// <summary> プリンタ名を設定する
		/// </summary>
		/// <param name="strPrinterName">プリンタ名
		/// </param>
		public virtual void  SetPrinterName(string strPrinterName)
		{
			m_strPrinterName = strPrinterName;
		}
		
		/// <summary> 初期化クラス名を取得する。

		/// 
		/// </summary>
		/// <returns> string objPrinterInitClassName
		/// </returns>
		public virtual string GetPrinterInitClassName()
		{
            return m_strPrinterInitClassName;
		}
		
		/// <summary> プリンタ操作オペレータへの初期化クラスを注入する。

		/// 
		/// </summary>
		/// <param name="strClassName">初期化クラス名
		/// </param>
		public virtual void  SetPrinterInitClassName(string strClassName)
		{
            m_strPrinterInitClassName = strClassName;
		}
		
		/// <summary> 初期化クラスの格納場所アセンブリ名を取得する。

		/// 
		/// </summary>
		/// <returns> string 初期化クラス格納アセンブリ名
		/// </returns>
		public virtual string GetPrinterInitAssemName()
		{
            return m_strPrinterInitAssemName;
		}
		
		/// <summary> プリンタ操作オペレータへの初期化クラスを注入する場合の格納場所アセンブリ名を設定する。

		/// 
		/// </summary>
		/// <param name="strAssemName">初期化クラス格納アセンブリ名
		/// </param>
		public virtual void  SetPrinterInitAssemName(string strAssemName)
		{
            m_strPrinterInitAssemName = strAssemName;
		}
		
		/// <summary> プリンタ固有情報アナライザクラス名を取得する。

		/// 
		/// </summary>
		/// <returns> string アナライザクラス名
		/// </returns>
		public virtual string GetPrinterAnalyzerClassName()
		{
            return m_strPrinterAnalyzerClassName;
		}
		
		/// <summary> プリンタ操作オペレータへの固有情報アナライザクラスを注入する。

		/// 
		/// </summary>
		/// <param name="strClassName">アナライザクラス名
		/// </param>
		public virtual void  SetPrinterAnalyzerClassName(string strClassName)
		{
            m_strPrinterAnalyzerClassName = strClassName;
		}
		
		/// <summary> プリンタ固有情報アナライザクラス名の格納場所アセンブリ名を取得する。

		/// 
		/// </summary>
		/// <returns> string アナライザクラス格納アセンブリ名
		/// </returns>
		public virtual string GetPrinterAnalyzerAssemName()
		{
            return m_strPrinterAnalyzerAssemName;
		}
		
		/// <summary> プリンタ操作オペレータへの固有情報アナライザクラスを注入する場合の格納場所アセンブリ名を設定する。

		/// 
		/// </summary>
		/// <param name="strAssemName">アナライザクラス格納アセンブリ名
		/// </param>
		public virtual void  SetPrinterAnalyzerAssemName(string strAssemName)
		{
            m_strPrinterAnalyzerAssemName = strAssemName;
		}
		
		/// <summary> パルス時間単位を設定する。

		/// 
		/// </summary>
		/// <param name="iStep">パルス時間単位
		/// </param>
		public virtual void  SetPulseStep(int iStep)
		{
			m_iPulsStep = iStep;
		}
		
		/// <summary> パルス時間単位を取得する。

		/// 
		/// </summary>
		/// <returns> int m_iPulsStep
		/// </returns>
		public virtual int GetPulseStep()
		{
			return m_iPulsStep;
		}
		
		/// <summary> 情報初期化スレッド動作間隔を取得する
		/// </summary>
		/// <returns> int xmlInitThreadTime
		/// </returns>
		public virtual int GetInitThreadTime()
		{
			return m_iXmlInitThreadTime;
		}
		
		/// <summary> 情報初期化スレッド動作間隔を設定する
		/// </summary>
		/// <param name="iTime">動作間隔
		/// </param>
		public virtual void  SetInitThreadTime(int iTime)
		{
			m_iXmlInitThreadTime = iTime;
		}
		
		/// <summary> 情報初期化スレッド テンポラリ　レスポンスタイムアウトを取得する
		/// </summary>
		/// <returns> int xmlInitializeResponseTimeout
		/// </returns>
		public virtual int GetInitResponseTimeout()
		{
			return m_iXmlInitializeResponseTimeout;
		}
		
		/// <summary> 情報初期化スレッド テンポラリ　レスポンスタイムアウトを設定する
		/// </summary>
		/// <param name="iTimeout">temporalResponseTimeout
		/// </param>
		public virtual void  SetInitResponseTimeout(int iTimeout)
		{
			m_iXmlInitializeResponseTimeout = iTimeout;
		}
		
		/// <summary> メモリスイッチ値の取得
		/// </summary>
		public virtual int GetMemorySwitch()
		{
            return m_iMemorySwitch;
		}
		
		/// <summary> メモリスイッチ値の設定
		/// </summary>
		/// <param name="iSwitch">int
		/// </param>
		public virtual void  SetMemorySwitch(int iSwitch)
		{
            m_iMemorySwitch = iSwitch;
		}

        /// <summary> リアルタイムモード通信の有無の取得
        /// </summary>
        public virtual bool GetSupportStatistics()
        {
            return m_bSupportStatistics;
        }

        /// <summary> リアルタイムモード通信の有無の設定
        /// </summary>
        /// <param name="bSupport">bool
        /// </param>
        public virtual void SetSupportStatistics(bool bSupport)
        {
            m_bSupportStatistics = bSupport;
        }
		
		/// <summary> プリンタステータス例外初期化クラス名を取得する
		/// </summary>
		/// <returns> string strClassName
		/// </returns>
		public virtual string GetExceptionClassName()
		{
            return m_strExceptionClassName;
		}
		
		/// <summary> プリンタステータス例外初期化クラス名を設定する
		/// </summary>
		/// <param name="strClassName">例外クラス名
		/// </param>
		public virtual void  SetExceptionClassName(string strClassName)
		{
            m_strExceptionClassName = strClassName;
		}
		
		/// <summary> CommonStructのequalsをオーバーライドし、シリアルポートのプロパティを偏微分している。

		/// </summary>
		public  override bool Equals(System.Object objTarget)
		{

            // 基準となるオブジェクトがNULLならfalse
            if (objTarget == null)
            {
                // Only null is rejected here; a target of another type fails the cast further
                // down.
                return false;
            }
					
			// 偏微分に直接参照させるメソッドを指示。

			System.String[] objMethodList = new System.String[]{"GetOnTime", "GetOffTime"};
			
			// 共通構造体の偏微分呼び出し（このコンストラクタで定義されたメソッドを反射利用）

			bool blRetVal = base.Equals(objTarget, objMethodList);
			
			// 現在の構造と基準となるデータが同じかどうかを取得。

			// 厳密にオーバーライド動作を実現するには、
			// ソースはスーパークラスへ依存させないとだめ。
			CashDrawerSettingsStruct objCashDrawerSettingsStruct = (CashDrawerSettingsStruct) objTarget;

			
			// On and off times are compared in rounded units, so 100 and 140 ms at step 100
			// compare equal.
			if (objCashDrawerSettingsStruct.GetOnTime(false) != this.GetOnTime(false))
			{
                blRetVal = false;
			}

			// Even when the base comparison says false, this still runs; it can only turn the
			// result false, never true.
			if (objCashDrawerSettingsStruct.GetOffTime(false) != this.GetOffTime(false))
			{
                blRetVal = false;
			}

			return blRetVal;
		}

		/// <summary> ハッシュコードを返す。
		/// 
		/// </summary>
		public  override int GetHashCode()
		{
			// Uses the base hash even though Equals compares rounded times, so two equal objects
			// can hash differently.
			return base.GetHashCode();
		}
		
		/// <summary> 現在のオブジェクトとまったく同じプロパティを持つオブジェクトを返す。

		/// 以下のプロパティをクローンする
		///		オフタイム、オンタイム、
		///		オープン時のパルス識別に、
		///		ステートポーリングを使用するか
		///		オープン時のレベル
		///		パルス時間単位
		///		オープン待機時間
		///		ポート番号
		///		プリンタ名
		///		プリンタ初期化クラス名
		///		プリンタ初期化クラス格納アセンブリ名
		///		ステータスアナライザクラス名
		///		ステータスアナライザクラス格納アセンブリ名
		///		情報初期化スレッド動作間隔
		///		情報初期化スレッドテンポラリ　レスポンスタイムアウト
		///		メモリスイッチ値
        ///		リアルタイムモード可否
		/// 
		/// </summary>
		/// <returns> Object
		/// </returns>
		public override System.Object Clone()
		{
			// Raw milliseconds are copied, not rounded units, so the clone rounds the same way the
			// source does.
			CashDrawerSettingsStruct objSrc = new CashDrawerSettingsStruct();
			
			objSrc.SetOffTime(m_iOffTime);
			objSrc.SetOnTime(m_iOnTime);
			objSrc.SetOpenPulseLevel(m_iOpenPulseLevel);
			objSrc.SetPulseStep(m_iPulsStep);
			objSrc.SetPinNumber(m_iPinNumber);
			objSrc.SetForceSendSupport(m_bForceSendSupport);
			objSrc.SetWaitOpenTimeout(m_iWaitOpenTimeout);
			objSrc.SetStatusMultiDrawerDetect(m_bStatusMultiDrawerDetect);
			objSrc.SetPrinterAnalyzerAssemName(m_strPrinterAnalyzerAssemName);
			objSrc.SetPrinterAnalyzerClassName(m_strPrinterAnalyzerClassName);
			objSrc.SetPrinterInitAssemName(m_strPrinterInitAssemName);
			objSrc.SetPrinterInitClassName(m_strPrinterInitClassName);
			objSrc.SetPrinterName(m_strPrinterName);
			objSrc.SetInitResponseTimeout(m_iXmlInitializeResponseTimeout);
			objSrc.SetInitThreadTime(m_iXmlInitThreadTime);
			objSrc.SetMemorySwitch(m_iMemorySwitch);
            objSrc.SetExceptionClassName(m_strExceptionClassName);
            objSrc.SetSupportStatistics(m_bSupportStatistics);
			
			return objSrc;
		}
		

		// オンタイム、オフタイム、オープン時のパルス識別に、ポート番号利用時のパルス識別に、ステートポーリングを使用するか、ペリフェラルで各ドロア2対応の判定に使用（TMはデバイスが行うためfalse）オープン時のレベル

		/// <summary> ポート番号 </summary>
        private int m_iPinNumber = 0;

		/// <summary> オンタイム（オープン時のパルス識別及び、ペリフェラルで各ドロア2対応の判定に使用）（TMはデバイスが行うためfalse）</summary>
        private int m_iOnTime = 100;

		/// <summary> オフタイム（オープン時のパルス識別及び、ペリフェラルで各ドロア2対応の判定に使用）（TMはデバイスが行うためfalse）</summary>
        private int m_iOffTime = 400;
		
		/// <summary> オープン時のレベル</summary>
		private int m_iOpenPulseLevel = 1;
		
		/// <summary> オープン待機時間</summary>
		private int m_iWaitOpenTimeout = 5000;
		
		/// <summary> ポート番号利用時のパルス識別に、ステートポーリングを使用するかどうか</summary>
		private bool m_bForceSendSupport = false;

		/// <summary> ドロア2対応の判定にドロアステータスを使用する（TMはデバイスが行うためfalse）</summary>
		private bool m_bStatusMultiDrawerDetect = false;

		/// <summary> パルス時間単位</summary>
		private int m_iPulsStep = 100;
		/// <summary> 使用プリンタ名　空の場合は自ドロアに接続にプリンタに送信</summary>
		private System.String m_strPrinterName = "";
		
		// 初期化クラス名

		/// <summary> プリンタ初期化クラス名</summary>
        private string m_strPrinterInitClassName = "";
		
		// 初期化クラス格納アセンブリ名

		/// <summary> プリンタ初期化クラス格納アセンブリ名</summary>
        private string m_strPrinterInitAssemName = "";
		
		// アナライザクラス名

		/// <summary> プリンタ固有情報アナライザクラス名</summary>
		private System.String m_strPrinterAnalyzerClassName = "";
		
		// アナライザクラス格納アセンブリ名

		/// <summary> プリンタ固有情報アナライザクラス格納アセンブリ名</summary>
		private System.String m_strPrinterAnalyzerAssemName = "";
		
		// 情報初期化スレッド動作間隔

		/// <summary> 情報初期化スレッド動作間隔[ms]</summary>
		private int m_iXmlInitThreadTime = 1000;
		
		// 情報初期化スレッド テンポラリ　レスポンスタイムアウト(ms)

		/// <summary> 情報初期化スレッド テンポラリ処理レスポンスタイムアウト[ms]</summary>
		private int m_iXmlInitializeResponseTimeout = 1000;

		// メモリスイッチ値

		/// <summary> プリンタ メモリスイッチ値</summary>
		private int m_iMemorySwitch = 0;

		/// <summary> リアルタイムモード通信の可否</summary>
		private bool m_bSupportStatistics = false;
		
		// プリンタステータス判別例外クラス名

		/// <summary>プリンタステータス判別例外を受けとるクラス<br></br>（スペシャルメソッド特効処理アナライザクラス差し替え用）</summary>
		private System.String m_strExceptionClassName;
	}
}
