using System;
using System.Net;

namespace com.privato.uposcommon.util
{
    public class FtpRequestCreator
        : IWebRequestCreate
    {
        #region IWebRequestCreate メンバ

        public FtpRequestCreator()
        {
		}

		/// <summary>
		/// FTPリクエスト生成メソッド
		/// </summary>
		/// <returns>生成したリクエスト</returns>
		public WebRequest Create(Uri uri)
        {
            // Returns whatever request type WebRequest.CreateDefault picks for the URI's scheme.
            return WebRequest.CreateDefault(uri);
        }

        #endregion
    }
}
