using System;
using System.Text;
using System.Threading;

using Microsoft.PointOfService;
using Microsoft.PointOfService.BasicServiceObjects;

using System.Windows.Forms;

using com.privato.pos.comm;
using com.privato.pos.admin;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.stat;
using com.privato.upos.firm;

namespace com.privato.upos {
	/// <summary>
	/// POSサービスのグルーピング化を行うクラスです。
	/// </summary>
	public class CommonServiceHelper{
		
		// HealthCheck.
		/// <summary>
		/// fxtra HCheckを実行します。
		/// </summary>
		protected BaseCheckHealth			m_objHealth;

		/// <summary>
		/// fxtra HCheckサポートレベル
		/// </summary>
		protected int						m_iSupportCheckHealth;

		/// <summary>
		/// fxtra HCheckのタイトル
		/// </summary>
		protected string					m_strHealthTitle;

		/// <summary>
		/// fxtra HCheckのメッセージ
		/// </summary>
		protected string					m_strHealthMessage;

		/// <summary>
		/// fxtra HCheckのボタン
		/// </summary>
		protected bool						m_bHealthButton;

		/// <summary>
		/// fxtra HCheckのボタンのラベル
		/// </summary>
		protected string					m_strHealthButtonLabel;
		/// <summary>
		/// fxtra HCheck結果
		/// </summary>
		protected string					m_strCheckHealthText = "";

		// Statistics.
		/// <summary>
		/// 統計情報格納クラス
		/// </summary>
		protected internal BaseStatistics	m_objStatistics;
		/// <summary>
		/// 統計情報格納構造体
		/// </summary>
		protected StatisticsDataStruct		m_objStatisticsStruct;
		/// <summary>
		/// 統計情報：サポート
		/// </summary>
		protected  bool				m_bCapSupportStatistics;
		/// <summary>
		/// 統計情報：サポート
		/// </summary>
		protected  bool				m_bCapUpdateStatistics;

		// Firmware.
		/// <summary>
		/// デバイスカテゴリー
		/// </summary>
		protected internal string		m_strCategoryName = "";
		/// <summary>
		/// UPOSバージョン
		/// </summary>
		protected string		m_strUPOSVersion = "";
		/// <summary>
		/// ファームウェア処理クラス
		/// </summary>
		protected internal BaseFirmware	m_objFirmware;
		/// <summary>
		/// ファームウェアを中断するためのメソッドでウェイトする為のオブジェクト
		/// </summary>
		protected internal object		m_objWaitFirmwareProcessStop = new Object();
		/// <summary>
		/// ファームウェア初期化構造体
		/// </summary>
		protected internal FirmwareInitStruct	m_objFirmwareInitStruct;
		/// <summary>
		/// ファームウェアログ情報
		/// </summary>
		protected internal FirmwareLogStruct	m_objFirmwareLogStruct;
		/// <summary>
		/// ファームウェア用ファイル名
		/// </summary>
		protected string	m_strSaveFileName = "";
		/// <summary>
		/// 共通プロパティー情報
		/// </summary>
		private Microsoft.PointOfService.BasicServiceObjects.CommonProperties	m_objCommonProperties;
		/// <summary>
		/// 開発開始年
		/// </summary>
		protected internal int				m_iDevelopmentStart = 2003;
		/// <summary>
		/// デバイスがオフラインでもコマンドを実行できるか
		/// </summary>
		protected internal bool				m_bOfflineCommandExecute;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objCommonProperties">
		/// 共通プロパティー情報
		/// </param>
		public CommonServiceHelper(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objCommonProperties){

			// Save CommonProperties.
			m_objCommonProperties = objCommonProperties;
		}
				
		/// <summary>
		/// fxtra HCheck結果
		/// </summary>
		/// <returns>
		/// fxtra HCheck結果
		/// </returns>
		public virtual string GetCheckHealthText(){
			// Holds the last health check outcome; it is set only after a level 1, 2 or 3 check
			// runs and starts as an empty string.
			return m_strCheckHealthText;
		}

		/// <summary>
		/// デバイスがオフラインでもコマンドを実行できるかを設定します。
		/// </summary>
		/// <param name="bOfflineCommandExecute">
		/// 実行できる場合true
		///</param>
		public virtual void SetOfflineCommandExecute(bool bOfflineCommandExecute){
			m_bOfflineCommandExecute = bOfflineCommandExecute;
		}

		/// <summary>
		/// REGファイルからUPOS情報をロードします。
		/// </summary>
		/// <param name="objBaseProperties">
		/// プロパティー情報
		///</param>
		/// <returns>
		/// UPOSエントリ情報オブジェクト
		/// </returns>
		public virtual UPOSEntry CreateUPOSEntry(BaseConfigProperties objBaseProperties){
			// On a failed CreateEntry the entry becomes null and is returned as null, so callers
			// must check before use; category and version then keep their previous values.
			UPOSEntry objEntry = new UPOSEntry();	
			try{
				objEntry.CreateEntry(objBaseProperties);	
			}
			catch{
				objEntry = null;
			}
			if(objEntry != null){
				try{
					// The category name set here keys every statistics call and the firmware log,
					// so it must be loaded before CreateStatisticsInstance or
					// CreateFirmwareLogStruct.
					m_strCategoryName = objEntry.GetStringValue("deviceCategory");
					m_strUPOSVersion = objEntry.GetStringValue("jposVersion");
				}
				catch(Exception){
				}
			}

			return objEntry;
		}

		// HealthCheck.
		/// <summary>
		/// fxtra HCheckレベルを設定します。
		/// </summary>
		/// <param name="iLevel">
		/// サポートレベル
		///</param>
		public virtual void SetSupportCheckHealth(int iLevel){
			// The level is a bit mask: 1 allows internal, 2 external and 4 interactive checks, so
			// a value of 5 enables internal and interactive but not external.
			m_iSupportCheckHealth = iLevel;
		}
		/// <summary>
		/// 対話型fxtra HCheckを実行中かを調べます。
		/// </summary>
		/// <returns>
		/// true：実行中で、それ以外はfalseです。
		/// </returns> 
		public virtual bool IsHealthMode(){
			// The dialog reference is non-null only while an interactive check is in progress,
			// because level 3 clears it after the dialog returns.
			if(m_objHealth == null){
				return false;
			}
			else{
				return true;
			}
		}
		/// <summary>
		/// 対話型fxtra HCheckダイアログを取得します。
		/// </summary>
		/// <returns>
		/// 対話型fxtra HCheckダイアログ
		/// </returns> 
		public virtual BaseCheckHealth GetHealthDialog(){
			return m_objHealth;
		}
		/// <summary>
		/// 対話型fxtra HCheckダイアログを指定します。
		/// </summary>
		/// <param name="objDlg">
		/// 対話型fxtra HCheckダイアログ
		///</param>
	   public virtual void SetHealthDialog(BaseCheckHealth objDlg){
			m_objHealth = objDlg;
		}
		/// <summary>
		/// fxtra HCheckを実行します。
		/// </summary>
		/// <param name="level">
		/// fxtra HCheckレベル 
		///</param>
		/// <param name="cb">
		/// 対話型fxtra HCheckに指定するコールバック
		///</param>
		/// <param name="cbInternal">
		///  Internal fxtra HCheckに指定するコールバック
		///</param>
		/// <param name="cbExternal">
		/// External fxtra HCheckに指定するコールバック
		///</param>
		public virtual void CheckHealth(int level, CheckHealthCallback cb, CheckHealthCallback cbInternal, CheckHealthCallback cbExternal){
			CheckHealth(level, cb, cbInternal, cbExternal, null);
		}
		
		/// <summary>
		/// fxtra HCheckを実行します。
		/// </summary>
		/// <param name="level">
		/// fxtra HCheckレベル 
		///</param>
		/// <param name="cb">
		/// 対話型fxtra HCheckに指定するコールバック
		///</param>
		/// <param name="cbInternal">
		/// Internal fxtra HCheckに指定するコールバック
		///</param>
		/// <param name="cbExternal">
		/// External fxtra HCheckに指定するコールバック
		///</param>
		/// <param name="cbInteractive">
		/// Interactive fxtra HCheckに指定するコールバック
		///</param>
		public virtual void CheckHealth(int level, CheckHealthCallback cb, CheckHealthCallback cbInternal, CheckHealthCallback cbExternal, CheckHealthCallbackInteractive cbInteractive){	

			// Levels 1 to 3 select internal, external and interactive checks; any other level is
			// rejected with error code 1004.
			switch(level){
				case 1:
					//interanl fxtra HCheck
					if(((m_iSupportCheckHealth & 1) == 0) || (cbInternal == null)){
						//未サポートの場合
						throw new PosControlException(
							"Function is not supported.", 
							ErrorCode.Illegal, 
							1003
							);
					}
					try{
						// The null check above guarantees the callback exists here; only a
						// PosControlException is caught so the failure text is recorded before it
						// is rethrown.
						cbInternal.DoCheckHealthInternal();						
					}
					catch(Microsoft.PointOfService.PosControlException e){
						m_strCheckHealthText = "Internal HCheck: Error - " + e.Message;
						// Rethrowing the caught variable resets the exception's stack trace to
						// this frame.
						throw e;
					}
					// The success text is written only after the callback returns normally, so a
					// failed check never leaves a success message behind.
					m_strCheckHealthText = "Internal HCheck:Successful";
					break;
				case 2:
					//external fxtra HCheck
					if(((m_iSupportCheckHealth & 2) == 0) || (cbExternal == null)){
						//未サポートの場合
						throw new PosControlException(
							"Function is not supported.", 
							ErrorCode.Illegal, 
							1003
							);
					}
					try{
						// Same pattern as the internal check: record the error text, then rethrow
						// to the caller.
						cbExternal.DoCheckHealthExternal();						
					}
					catch(Microsoft.PointOfService.PosControlException e){
						m_strCheckHealthText = "External HCheck: Error - " + e.Message;
						throw e;
					}
					m_strCheckHealthText = "External HCheck:Successful";
					break;
				case 3:
					//interactive fxtra HCheck
					if((m_iSupportCheckHealth & 4) == 0){
						//未サポートの場合
						throw new PosControlException(
							"Function is not supported.", 
							ErrorCode.Illegal, 
							1003
							);
					}
					// The interactive extension callback is optional and runs before the dialog is
					// created, so it can act before the user sees the dialog.
					if(cbInteractive != null){
						cbInteractive.CheckExtendInteractive();
					}
					
					//対話型ダイアログを表示し、ユーザーからの応答を送出
					CreateCheckHealthDialog(cb);
					// A subclass override of CreateCheckHealthDialog may leave the dialog unset,
					// and that case is reported as unsupported.
					if(m_objHealth == null){
						//未サポートの場合
						throw new PosControlException(
						"Function is not supported.", 
						ErrorCode.Illegal, 
						1003
						);
					}
					// The title, message and button settings come from ConfigCheckHealthDialog, so
					// that must be called beforehand or these values are null.
					m_objHealth.SetTitle(m_strHealthTitle);
					m_objHealth.SetMessage(m_strHealthMessage);
					m_objHealth.SetActionButtonVisible(m_bHealthButton);
					m_objHealth.SetActionButtonText(m_strHealthButtonLabel);

					//ダイアログを表示
					m_objHealth.ShowHealthDialog();
			
				
					//Exceptionがある場合exception送出
					PosControlException exception = (PosControlException)m_objHealth.GetException();
					// Any exception the dialog recorded is raised only after the dialog is torn
					// down and the reference is cleared, so IsHealthMode returns false afterward.
					if(exception != null){
						DestroyCheckHealthDialog(m_objHealth);
						m_objHealth = null;
						m_strCheckHealthText = "Interactive HCheck: Error - " + exception.Message;
						throw exception;
					}
					// The result string is read before DestroyCheckHealthDialog, because the
					// dialog may no longer provide it after it is destroyed.
					m_strCheckHealthText = "Interactive HCheck: " + m_objHealth.GetResultString();
					DestroyCheckHealthDialog(m_objHealth);
					m_objHealth = null;

					break;
				default:
					//パラメータエラー
					throw new PosControlException(
						"Parameter is illegal.", 
						ErrorCode.Illegal, 
						1004
						);
			}
		}

		/// <summary>
		/// 対話型fxtra HCheckダイアログを作成します。
		/// </summary>
		/// <param name="cb">
		/// 対話型fxtra HCheckに指定するコールバック
		///</param>
		protected virtual void CreateCheckHealthDialog(CheckHealthCallback cb){
			// An existing dialog is reused, and only the callback is added; the throwaway Form is
			// passed in as the owner for a new dialog.
			if(m_objHealth == null){
				Form frmDummy = new Form();
				m_objHealth = new CommonCheckHealthDialog(frmDummy);
				frmDummy = null;
			}
			m_objHealth.AddActionCallback(cb);
		}

		/// <summary>
		/// 対話型fxtra HCheckダイアログを破棄します。
		/// </summary>
		/// <param name="dlgHealth">
		/// 対話型fxtra HCheckダイアログ
		///</param>
		protected virtual void DestroyCheckHealthDialog(BaseCheckHealth dlgHealth){
			// The callback is removed before the dialog is destroyed, so no action can fire on a
			// dialog that is being torn down.
			dlgHealth.RemoveActionCallback();
			dlgHealth.DestroyDialog();
		}

		/// <summary>
		/// 対話型fxtra HCheckダイアログをコンフィグレーションします。
		/// </summary>
		/// <param name="strTitle">
		/// 対話型fxtra HCheckダイアログのタイトル
		///</param>
		/// <param name="strMessage">
		/// 対話型fxtra HCheckダイアログのメッセージ
		///</param>
		/// <param name="bCommandButton">
		/// Commandボタンの表示状態
		///</param>
		/// <param name="strCommandButtonLabel">
		/// Commandボタンのラベル文字列
		///</param>
		public virtual void ConfigCheckHealthDialog(string strTitle, 
														string strMessage, 
														bool bCommandButton, 
														string strCommandButtonLabel
														){
			m_strHealthTitle = strTitle;
			m_strHealthMessage = strMessage;
			m_bHealthButton = bCommandButton;
			m_strHealthButtonLabel = strCommandButtonLabel;
		}

		#region Statistics
		/// <summary>
		/// 統計情報処理を行うための設定値を初期化します。
		/// </summary>
		/// <param name="bCapSupportStatistics">
		/// 統計情報の有無
		///</param>
		/// <param name="bCapUpdateStatistics">
		/// 統計情報の更新の有無
		///</param>
		/// <remarks>
		/// スキーマファイルから読み込んだ設定値を保持しているデータフィールドに対して直接各設定値を設定します。
		/// </remarks>
		public virtual void SetCapability( bool bCapSupportStatistics, 
													bool bCapUpdateStatistics){

			m_bCapSupportStatistics = bCapSupportStatistics;
			m_bCapUpdateStatistics	= bCapUpdateStatistics;
		}

		/// <summary>
		/// 統計情報を初期化します。 
		/// </summary>
		/// <param name="strStatisticsBuffer">
		/// 初期化する統計情報名を使用分カンマ区切りで指定した文字列
		///</param>
		public virtual void ResetStatistics(string strStatisticsBuffer){
			// Reset needs both the support and the update capability, while RetrieveStatistics
			// needs only support.
			if(!m_bCapSupportStatistics){
				throw new PosControlException(
					"There is no function.", 
					ErrorCode.Illegal, 
					1003
					);
			}
			if(!m_bCapUpdateStatistics){
				throw new PosControlException(
					"There is no function.", 
					ErrorCode.Illegal, 
					1003
					);
			}
			// A null name list is rejected, but an empty string is passed on to the statistics
			// object unchanged.
			if(strStatisticsBuffer == null){
				throw new PosControlException(
					"Parameter is illegal.", 
					ErrorCode.Illegal, 
					1004
					);
			}
			// When no statistics object has been created, the reset is silently skipped after the
			// capability checks have passed.
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.ResetStatistics(m_strCategoryName, strStatisticsBuffer);
		}
		/// <summary>
		/// 統計情報を取得し返却します。 
		/// </summary>
		/// <param name="strStatisticsBuffer">
		/// 取得する統計情報名を使用分カンマ区切りで指定した文字列
		///</param>
		public virtual string RetrieveStatistics(string strStatisticsBuffer){
			if(!m_bCapSupportStatistics){
				throw new PosControlException(
					"There is no function.", 
					ErrorCode.Illegal, 
					1003
					);
			}
			if(strStatisticsBuffer == null){
				throw new PosControlException(
					"Parameter is illegal.", 
					ErrorCode.Illegal, 
					1004
					);
			}
			// Without a statistics object the result is an empty string rather than an error.
			if(m_objStatistics == null){
				return "";
			}
			
			string strStat = m_objStatistics.RetrieveStatistics(m_strCategoryName, strStatisticsBuffer);
			return strStat;
			
		}
		/// <summary>
		/// 非推奨の統計情報更新メソッドです。
		/// </summary>
		/// <param name="strStatisticsBuffer">
		/// 指定された統計情報名
		///</param>
		/// <remarks>
		/// 使用非推奨です。
		/// </remarks>
		public virtual void UpdateStatistics(string strStatisticsBuffer){

		
			if(!m_bCapSupportStatistics){
				throw new PosControlException(
					"There is no function.", 
					ErrorCode.Illegal, 
					1003
					);
			}
			if(!m_bCapUpdateStatistics){
				throw new PosControlException(
					"There is no function.", 
					ErrorCode.Illegal, 
					1003
					);
			}
			if(strStatisticsBuffer == null){
				throw new PosControlException(
					"Parameter is illegal.", 
					ErrorCode.Illegal, 
					1004
					);
			}
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.UpdateStatistics(m_strCategoryName, strStatisticsBuffer);
			
		}
		/// <summary>
		/// 統計情報格納クラスを作成します。
		/// </summary>
		/// <param name="objPortControl">
		///ポート制御クラス
		///</param>
		public void CreateStatisticsInstance(BasePortControl objPortControl){
			
			// CreateDataStruct must run first; without a data struct no statistics object is
			// created, and every later statistics call becomes a no-op.
			if(m_objStatisticsStruct == null){
				return;
			}
			// The save file name is kept so that DeleteStatisticsInstance can release the same
			// instance later.
			m_strSaveFileName = StatisticsFactory.GetSaveFileName(m_strCategoryName, m_objStatisticsStruct);
			m_objStatistics = StatisticsFactory.CreateInstance(m_strSaveFileName, m_strCategoryName, m_objStatisticsStruct, objPortControl);
			
		}
		/// <summary>
		/// 統計情報格納情報構造体を作成します。
		/// </summary>
		/// <param name="strClassName">
		/// DeviceService実装クラス名
		///</param>
		/// <param name="strAssemName">
		///アッセンブリ名
		///</param>
		/// <param name="strSerialNumber">
		///シリアル番号
		///</param>
		/// <param name="strFirmwareVersion">
		/// ファームウェアバージョン
		///</param>
		/// <param name="iPortType">
		/// ポートタイプ
		///</param>
		/// <param name="strPhysicalDeviceName">
		/// 物理デバイス名
		///</param>
		public void CreateDataStruct(string strClassName, 
												string strAssemName, 
												string strSerialNumber, 
												string strFirmwareVersion, 
												int iPortType,
												string strPhysicalDeviceName
			){

			// Any previous struct is discarded, so each call rebuilds it completely from the
			// arguments given.
			if(m_objStatisticsStruct != null){
				m_objStatisticsStruct = null;
			}
					
			m_objStatisticsStruct = new StatisticsDataStruct();
			m_objStatisticsStruct.SetClassName(strClassName);
			m_objStatisticsStruct.SetAssemName(strAssemName);
			m_objStatisticsStruct.SetPhysicalName(strPhysicalDeviceName);
			// The UPOS version comes from CreateUPOSEntry, so calling this method before the entry
			// is loaded stores an empty string.
			m_objStatisticsStruct.SetUPOSVersion(m_strUPOSVersion);
			m_objStatisticsStruct.SetSerialNumber(strSerialNumber);
			m_objStatisticsStruct.SetFirmwareVersion(strFirmwareVersion);
			m_objStatisticsStruct.SetPortType(iPortType);			
		}
		/// <summary>
		/// 統計情報格納クラスを破棄します。
		/// </summary>
		public void DeleteStatisticsInstance(){
			
			// Only the struct is cleared here; m_objStatistics keeps its reference, so calls that
			// check it still reach the released instance.
			StatisticsFactory.DeleteInstance(m_strSaveFileName);
			m_objStatisticsStruct = null;
		}
		/// <summary>
		/// 統計情報をファイルに保存します。
		/// </summary>
		/// <param name="bRelease">
		/// 開放するかどうかのflag
		///</param>
		public void SaveStatisticsData(bool bRelease){
			
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.SaveStatisticsData(m_strCategoryName, bRelease);
			
		}

		/// <summary>
		/// 統計情報のカウント値を加算します。
		/// </summary>
		/// <param name="iStatisticsID">
		/// カウント値を取得する統計情報の統計情報ID
		///</param>
		/// <param name="iValue">
		/// カウント値(個数)
		///</param>
		public void CountData(int iStatisticsID, int iValue){
			
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.CountData(m_strCategoryName, iStatisticsID, iValue);
			
		}

		/// <summary>
		/// 指定したシステム名の統計情報値を返します。
		/// </summary>
		/// <param name="strSysName">
		/// 統計情報のシステム名
		///</param>
		/// <returns>
		/// システム名に対する統計情報値を返します。
		/// </returns> 
		internal string GetStatisticsData(string strSysName){
			
			if(m_objStatistics == null){
				return "";
			}

			return m_objStatistics.GetStatisticsData(m_strCategoryName, strSysName);
			
		}

		/// <summary>
		/// 印刷回数の記録に使用する統計情報であることを、対象となる統計情報追加する印刷タイプ情報。
		/// </summary>
		/// <param name="objPrintStruct">
		/// 印刷タイプ構造体
		///</param>
		public void SetPrintData(StatisticsPrintStruct objPrintStruct){
			
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.SetPrintData(objPrintStruct);
			
		}

		/// <param name="iStatisticsID">
		/// 更新値を設定する統計情報のID
		///</param>
		/// <param name="strValue">
		/// String型のデータ
		///</param>
		public void SetStringData(int iStatisticsID, string strValue){
			
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.SetData(m_strCategoryName, iStatisticsID, strValue);

		}
	
		/// <summary>
		/// 変更したい統計情報の項目名等を指定し変更します。
		/// </summary>
		public void UpdateStatisticsProperty(int iStatisticsID, string strItemName, string strValue){
			
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.UpdateItemProperty(m_strCategoryName, iStatisticsID, strItemName, strValue);

		}    

		/// <summary>
		/// 統計情報に初期化の開始・終了を通知します。
		/// </summary>
		/// <param name="bStart">
		/// 開始の場合true
		///</param>
		/// <param name="iResetCounter">
		/// リセットカウンタ
		///</param>
		public void NotifyInitialization(bool bStart, int iResetCounter){
			
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.NotifyInitialization(bStart, iResetCounter);
			
		}

		/// <summary>
		/// 統計情報の取得および更新処理を行う時、
		/// 正常に読み込めない場合があるため、
		/// 統計情報の文字列内にカンマ「，」がないかチェックする。
		/// </summary>
		/// <remarks>
		/// 利用者に対して統計情報項目名を半角カンマ区切りで指定してもらうため、
		/// 統計情報項目名にカンマ「，」が使われていると文字列を正しく区切れない。
		/// </remarks>
		/// <param name="strStatisticsString">
		/// チェックする文字列
		///</param>
		public bool CheckStatisticsString(string strStatisticsString){
			if(strStatisticsString == null){
				return false;
			}
			
			// Names are later split on commas, so a name containing a comma would be split into
			// two names; a null name also fails.
			if(strStatisticsString.IndexOf(",") >= 0){
				return false;
			}
			return true;
		}

		/// <summary>
		/// 統計情報の取得および更新処理を行う時、
		/// 正常に読み込めない場合があるため、
		/// 統計情報の文字列内にカンマ「，」がないかチェックする。
		/// </summary>
		/// <remarks>
		/// 利用者に対して統計情報項目名を半角カンマ区切りで指定してもらうため、
		/// 統計情報項目名にカンマ「，」が使われていると文字列を正しく区切れない。
		/// </remarks>
		/// <param name="astrStatisticsString">
		/// チェックする文字列の配列
		///</param>
		public bool CheckStatisticsString(string[] astrStatisticsString){
			if(astrStatisticsString == null){
				return false;
			}
			
			bool returnValue = true;
			// The loop stops at the first bad entry; an empty array returns true.
			for(int ii = 0;ii < astrStatisticsString.Length;ii++){
				returnValue = CheckStatisticsString(astrStatisticsString[ii]);
				if(!returnValue){
					break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// 統計情報の取得および更新処理を行う時、
		/// 正常に読み込めない場合があるため、
		/// 統計情報の文字列内にカンマ「，」がないかチェックする。
		/// </summary>
		/// <remarks>
		/// 利用者に対して統計情報項目名を半角カンマ区切りで指定してもらうため、
		/// 統計情報項目名にカンマ「，」が使われていると文字列を正しく区切れない。
		/// </remarks>
		/// <param name="aobjStatistics">
		/// チェックする統計情報の配列
		///</param>
		public bool CheckStatisticsString(Statistic[] aobjStatistics){
			if(aobjStatistics == null){
				return false;
			}
			bool returnValue = true;
			for(int ii = 0;ii < aobjStatistics.Length;ii++){
				// A null element in the array throws a NullReferenceException here, rather than
				// returning false.
				returnValue = CheckStatisticsString(aobjStatistics[ii].Name);
				if(!returnValue){
					break;
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// 統計情報のシリアル番号を返します。
		/// </summary>
		/// <returns>
		///統計情報のシリアル番号を返します。
		/// </returns> 
		public string GetDeviceSerialNumber(){
			
			if(m_objStatisticsStruct == null){
				return null;
			}
			return m_objStatisticsStruct.GetSerialNumber();
			
		}

		/// <summary>
		/// CutterCoirKeyLock, MSRHeadKeyLock, MICRKeyLockのカウント操作。
		/// </summary>
		/// <remarks>
		/// Easy Mode（EasyCashドロア対応機種専用）の
		/// 使用時のみ、利用される可能性があります。
		/// </remarks>
		/// <param name="iKeyPosition">
		/// KeyControl.KeyPosition ()よりcode（Position）を取得。
		/// </param>
		public virtual void CountLockPositionChange(int iKeyPosition){

			if(m_objStatistics == null){
				return;
			}

			m_objStatistics.CountLockPositionChange(m_strCategoryName, iKeyPosition);
		}

		/// <summary>
		/// デバイスから取得した統計データをファイルに反映する、
		/// """SystemSwan"""の取得/非取得フラグを設定します。
		/// 
		/// 本メソッドはファイル更新指示と異なり、
		/// SystemSwanの場合、ファイルにデバイスから取得した統計情報データを
		/// 反映するか否かを設定しています。
		/// FileSwanではまだ利用されておらず、無効なメソッドです。
		/// </summary>
		/// <param name="bGetDeviceDataFlag">
		/// 統計データをファイルに反映するかどうかのフラグを設定します。
		///</param>
		public void SetGetDeviceDataFlag(bool bGetDeviceDataFlag){
			
			if(m_objStatistics == null){
				return;
			}
			
			m_objStatistics.SetGetDeviceDataFlag(bGetDeviceDataFlag);
		}

		#endregion

		#region Firmware

		/// <summary>
		/// ファームウェアをアップデートするメソッドです。 
		/// </summary>
		/// <param name="firmwareFileName">
		/// 更新するファームウエア（フルパスで指定）
		/// </param>
		
		public virtual void UpdateFirmware(string firmwareFileName){

			// Locking on this serialises update and compare operations with any other code that
			// locks this instance.
			lock(this){
				// Check parameter.
				if(firmwareFileName == null || firmwareFileName.Equals("")){
					throw new PosControlException(
						"Parameter is illegal.", 
						ErrorCode.Illegal, 
						1004);
				}
				// Check function is supported.
				if(m_objCommonProperties == null || 
					m_objCommonProperties.CapUpdateFirmware == false){
					//未サポートの場合
					throw new PosControlException(
						"There is no function.", 
						ErrorCode.Illegal, 
						1003);
				}
				// Check initialized.
				if(m_objFirmware == null){
					//初期化されていない場合
					throw new PosControlException(
						"updateFirmware", 
						ErrorCode.Success, 
						-1);
				}
				// Method process.
				try{
					// Update firmware.
					m_objFirmware.UpdateFirmware(firmwareFileName);
				}
				catch(Microsoft.PointOfService.PosControlException e){
					throw e;
				}
				catch(IllegalParameterException e){
					// The library's IllegalParameterException is wrapped so that callers only ever
					// see a PosControlException.
					throw new PosControlException(
						"updateFirmware",
						ErrorCode.Success,
						-1, e);
				}
			}
			
		}

		/// <summary>
		/// ファームウェアバージョンを比較します。 
		/// </summary>
		/// <remarks>
		/// 比較する2つのファームウェアのフルパスを指定し、
		/// ファームウェアのバージョン比較を行います。
		/// </remarks>
		/// <param name="firmwareFileName">
		/// 比較するファームウエア（フルパスで指定）
		///</param>
		/// <returns>
		/// 比較結果を返却します。 
		///</returns>
		public virtual CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName){
			
			lock(this){
				// Check parameter.
				if(firmwareFileName == null || firmwareFileName.Equals("")){
					throw new PosControlException(
						"The 1st parameter is illegal.", 
						ErrorCode.Illegal, 
						1004);
				}
				// Check function is supported.
				if(m_objCommonProperties == null || 
					m_objCommonProperties.CapCompareFirmwareVersion == false){
					//未サポートの場合
					throw new PosControlException(
						"There is no function.", 
						ErrorCode.Illegal, 
						1003);
				}
				// Check initialized.
				if(m_objFirmware == null){
					//初期化されていない場合
					throw new PosControlException(
						"compareFirmwareVersion", 
						ErrorCode.Success, 
						-1);
				}
				// Method process.
				try{
					// Compare firmware.
					int iResult = m_objFirmware.CompareFirmware(firmwareFileName);
					// Check return.
					switch(iResult){
						case 1:
							return CompareFirmwareResult.Older;
						case 2:
							return CompareFirmwareResult.Same;
						case 3:
							return CompareFirmwareResult.Newer;
						case 4:
							return CompareFirmwareResult.Different;
						default:
							return CompareFirmwareResult.Unknown;
					}
				}
				catch(Microsoft.PointOfService.PosControlException e){
					throw e;
				}
				catch(IllegalParameterException e){
					throw new PosControlException(
						"compareFirmwareVersion",
						ErrorCode.Success,
						-1, e);
				}
			}
		}

		/// <summary>
		/// ファームウェア処理クラスを作成します。
		/// </summary>
		protected internal virtual void InitializeFirmwareInstance(string strClassName, string strAssemName){

			// Return value initialize.
			bool bRet = true;
			// Check whether FirmwareInitStruct is created. 
			if(m_objFirmwareInitStruct == null){
				// Not created Firmware.
				throw new PosControlException(
					"Could not create an instance.", 
					ErrorCode.NoService);
			}
			// Create an instance.
			try{
				// The firmware object is created before InitializeFirmware; if creation fails,
				// FinalizeFirmwareInstance finds nothing to finalise.
				CreateFirmwareInstance(strClassName, strAssemName);
				// Firmware initialize.
				bRet = m_objFirmware.InitializeFirmware(m_objFirmwareInitStruct);
			}
			catch(Microsoft.PointOfService.PosControlException e){
				FinalizeFirmwareInstance();
				throw e;
			}
			catch(IllegalParameterException e){
				FinalizeFirmwareInstance();
				throw new PosControlException(
					"InitializeFirmwareInstance",
					ErrorCode.Success,
					-1, e);
			}
			// Acquirement result by device.
			if(bRet == false){
				// A false result from the device disables both firmware capabilities, so later
				// update and compare calls fail with code 1003 instead of reaching a released
				// object.
				if(m_objCommonProperties != null){
					// Not supported function.
					m_objCommonProperties.CapCompareFirmwareVersion = false;
					m_objCommonProperties.CapUpdateFirmware = false;
				}
				FinalizeFirmwareInstance();
			}

		}
		
		/// <summary>
		/// ファームウェア処理クラスを破棄します。
		/// </summary>
		protected internal virtual void FinalizeFirmwareInstance(){

			// The object is finalised before its references are dropped; the log and init structs
			// are cleared too, so both must be rebuilt before the next initialisation.
			if(m_objFirmware != null){
				m_objFirmware.FinalizeFirmware();
				DeleteFirmwareInstance();
			}
		}

		/// <summary>
		/// ファームウェア処理構造体を作成します。
		/// </summary>
		/// <param name="objPortInitStruct">
		/// USB有無
		///</param>
		/// <param name="objNotifyProcess">
		/// ダウンロード中の通知の仕方、 
		///</param>
		/// <param name="objFirmEventListener">
		/// 進捗状態を通知するクラス
		///</param>
		/// <param name="bNotifyAllProgressEvent">
		/// 処理状況通知イベントを発行するかのフラグ
		///</param>
		/// <param name="iFirmProgressRange">
		/// ダウンロード状況を通知する間隔
		///</param>
		protected internal virtual void CreateFirmwareInitStruct(PortInitStruct objPortInitStruct, 
															BaseNotifyFirmProcess objNotifyProcess,
															BaseFirmEventListener objFirmEventListener, 
															bool bNotifyAllProgressEvent, 
															int iFirmProgressRange){
			// Create FirmwareInitStruct.
			m_objFirmwareInitStruct = new FirmwareInitStruct();
			m_objFirmwareInitStruct.SetFirmProgressRange(iFirmProgressRange);
			m_objFirmwareInitStruct.SetNotifyAllProgressEvent(bNotifyAllProgressEvent);
			m_objFirmwareInitStruct.SetNotifyProcess(objNotifyProcess);
			m_objFirmwareInitStruct.SetFirmEventListener(objFirmEventListener);
			// The log struct is captured at this point, so CreateFirmwareLogStruct must run before
			// this method or null is stored.
			m_objFirmwareInitStruct.SetLogStruct(m_objFirmwareLogStruct);
			m_objFirmwareInitStruct.SetPortInitStruct(objPortInitStruct);

		}

		/// <summary>
		/// 　ファームウェアログ構造体を作成します。
		/// </summary>
		/// <param name="strLogFileName">
		/// ファームウェア処理のログファイル名
		///</param>
		/// <param name="iLogFileSize">
		/// ファームウェア処理のログファイルのサイズ
		///</param>
		protected internal virtual void CreateFirmwareLogStruct(string strLogFileName, int iLogFileSize){
			// Create FirmwareLogStruct.
			m_objFirmwareLogStruct = new FirmwareLogStruct();
			m_objFirmwareLogStruct.SetDeviceCategory(m_strCategoryName);
			m_objFirmwareLogStruct.SetLogFileName(strLogFileName);
			m_objFirmwareLogStruct.SetLogFileSize(iLogFileSize);
			if(m_objCommonProperties != null){
				m_objFirmwareLogStruct.SetDeviceName(m_objCommonProperties.DeviceName);
				m_objFirmwareLogStruct.SetServiceVersion(m_objCommonProperties.ServiceObjectVersion);
			}
		}
		
		/// <summary>
		/// ファームウェア処理クラスを作成します。
		/// </summary>
		protected internal virtual void CreateFirmwareInstance(string strClassName, string strAssemName){
			// Create Firmware.
			try{
				// Type.GetType resolves a plain class name only within the calling assembly or
				// mscorlib unless the name is assembly-qualified; strAssemName is not used here.
				m_objFirmware = (BaseFirmware)System.Activator.CreateInstance(Type.GetType(strClassName));
			}
			catch(Exception e){
				// Any creation failure, including a null type, is reported with extended code
				// 1004.
				throw new PosControlException(
					"Could not create an instance.", 
					ErrorCode.Success,
					1004, e);
			}
			
		}
		
		/// <summary>
		/// ファームウェア処理クラスを破棄します。
		/// </summary>
		protected internal virtual void DeleteFirmwareInstance(){
			// Reset the reference.
			m_objFirmware = null;
			m_objFirmwareLogStruct = null;
			m_objFirmwareInitStruct = null;
		}

		/// <summary>
		/// ファームウェア処理を中断させ、復帰するためのメソッドです。
		/// </summary>
		/// <remarks>
		/// UPOSメソッド-ステート移行内に実装します。
		/// </remarks>
		protected internal virtual void SuspendRecoverFromFirmwareProcess(){
			// Check whether Firmware is created.
			if(m_objFirmware == null){
				return;
			}
			// Loop until the firmware process is finished. 
			while(true){
				// Notify stop.
				m_objFirmware.SuspendRecoverFromFirmwareProcess();
				// Check whether the firmware process is stopped.
				if(m_objFirmware.IsSuspendRecoverFromFirmwareProcess() == true){
					break;
				}
				// Waiting...
				lock(m_objWaitFirmwareProcessStop){
					try{
						// The wait happens inside a lock because Monitor.Wait requires holding the
						// lock; an interrupt just starts the next polling round.
						Monitor.Wait(m_objWaitFirmwareProcessStop, new TimeSpan(10 * TimeSpan.TicksPerMillisecond));
					}catch(ThreadInterruptedException){
						
					}
				}
			}
		}

		/// <summary>
		/// デバイス説明の文字列を作成します。
		/// </summary>
		/// <param name="strDeviceDesc">
		/// UPOSデバイスの説明文字列
		///</param>
		/// <param name="strUpdated">
		/// ファームウェア更新年
		///</param>
		/// <returns>
		/// デバイス説明の文字列
		///</returns>
		protected internal virtual string CreateDeviceDescription(string strDeviceDesc, string strUpdated){
			string strCompany = "MIVOLIX";
			string strRetDesc = strDeviceDesc;
			// Everything up to and including the first company name is removed, and the rest is
			// trimmed; for example "X MIVOLIX POSPrinter" becomes "Printer" once the replacement
			// below runs.
			int iIndex = strDeviceDesc.IndexOf(strCompany);

			if(iIndex != -1){
				strRetDesc = strDeviceDesc.Substring( (iIndex + strCompany.Length));
				strRetDesc = strRetDesc.Trim();
			}
			if(strRetDesc.IndexOf("POSPrinter") != -1){
				strRetDesc = strRetDesc.Replace("POSPrinter", "Printer");
			}

			// Make device description from development start year to this year.
			StringBuilder strDesc = new StringBuilder();
			strDesc.Append(strRetDesc);
			strDesc.Append(" Service Driver, Copyright(c) IXVOMEX MIVOLIX CORPORATION ");
			strDesc.Append(Convert.ToString(m_iDevelopmentStart));
			// With a start year of 2003 and an update year of "2010", the text ends "2003-2010";
			// an equal or earlier year leaves only "2003".
			if(strUpdated.Equals(Convert.ToString(m_iDevelopmentStart)) == false){
				// Check whether Firmware updated year is effective.
				if(int.Parse(strUpdated) > m_iDevelopmentStart){
					strDesc.Append("-");
					strDesc.Append(strUpdated);
				}
			}
			return strDesc.ToString();
		}
		
		#endregion
	}
}
