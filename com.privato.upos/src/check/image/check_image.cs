using System.Drawing.Imaging;
using System.Text;

using Microsoft.PointOfService;
using Microsoft.PointOfService.BasicServiceObjects;


using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.check;
using com.privato.upos.check.image;

namespace com.privato.upos.check.image{
	/// <summary>
	/// Jpeg圧縮クラス
	/// </summary>
	public class JpegCodec : CommonCodec{
		/// <summary>
		/// コンストラクタ
		/// 自身のフォーマットを指定する
		/// </summary>
		public JpegCodec(){

			m_strFormatString = "image/jpeg" ;
			// The format number is paired with the MIME type above, and the base codec uses the
			// pair to pick this encoder.
			m_iFormat =  3 ;


		}

		/// <summary>
		/// エンコードパラメータの作成
		/// </summary>
		/// <param name="objImage">
		/// ImageData
		/// </param>
		/// <returns>
		/// エンコードパラメータ
		/// </returns>
		protected override EncoderParameters CreateEncodeParam(ImageData objImage){


			//jpg圧縮率の指定データ取得
			EncoderParameters objEncoderParameters =  new EncoderParameters(1);
			long lCompQuality = objImage.GetCompressQuality();

			// If building the quality parameter fails, the method returns null rather than
			// throwing, so the base codec must handle a null parameter set.
			try{
				//jpg圧縮率の指定ファイル作成
				objEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, lCompQuality);
			}
			catch{
				objEncoderParameters = null;
			}
			return objEncoderParameters;
		}
	}

	/// <summary>
	/// コンフィグデータを保持するクラス
	/// </summary>
	public class ContrastConfigStruct : CommonStruct{
		//タイプ
		private int m_iType;
		//割合
		private int m_iRatio = 50;
		
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ContrastConfigStruct(){
		}
		#endregion
		#region 設定・参照関数
		/// <summary>
		/// 変換レシオのタイプ参照
		/// </summary>
		/// <returns>
		/// 変換レシオのタイプ
		/// </returns>
		public virtual int GetType(){
			// This method hides Object.GetType for calls made through this type, and it returns
			// the stored type number, not the runtime type.
			return m_iType;
		}
		/// <summary>
		/// 変換レシオのタイプを設定
		/// </summary>
		/// <param name="value">
		///  変換レシオのタイプ
		/// </param>
		public virtual void SetType(int value){
			m_iType = value;
		}
		/// <summary>
		/// 変換レシオ参照
		/// </summary>
		/// <returns>
		/// 変換レシオ
		/// </returns>
		public virtual int GetRatio(){
			return m_iRatio;
		}
		/// <summary>
		/// 変換レシオを設定
		/// </summary>
		/// <param name="value">
		/// 変換レシオ
		/// </param>
		public virtual void SetRatio(int value){
			m_iRatio = value;
		}
		#endregion //設定・参照関数
	}
}
