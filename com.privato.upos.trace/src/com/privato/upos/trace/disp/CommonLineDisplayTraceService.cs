/*
 * Wraps another LineDisplay object held in m_objInnerService and forwards to it every LineDisplay
 * and common POS property, method and event, with a record written through a
 * CommonTraceServiceHelper before and after each forward. Each overridden property and method
 * follows one shape: GetCallIndex takes a number, the helper records the call (for setters also
 * the new value), the inner object does the work, the helper records the return, and any exception
 * is recorded under the same number and thrown again. The call counter and its lock are static, so
 * all instances share one numbering, while each instance owns its own helper. Open reads the trace
 * settings from configuration and starts the trace before it opens the inner object, and Close
 * ends the trace only after the inner Close succeeds. Events from the inner object are hooked on
 * the first subscription, recorded, and passed on to this wrapper's subscribers.
 */
using System;

using Microsoft.PointOfService;

namespace com.privato.upos.trace.disp {
	/// <summary>
	/// CommonLineDisplayTraceService クラスは、内部の LineDisplay オブジェクトへの呼び出しをトレースしながら委譲する抽象基底クラスです。
	/// </summary>
	public abstract class CommonLineDisplayTraceService : LineDisplay {
		/// <summary>
		/// 呼び出しを委譲する内部の LineDisplay オブジェクトです。
		/// </summary>
		protected LineDisplay m_objInnerService;

		//********************************************
		//	Member variables
		//********************************************

		/// <summary>
		/// トレースを行う CommonTraceServiceHelper のインスタンスです。
		/// </summary>
		protected CommonTraceServiceHelper m_objHelper;

		/// <summary>
		/// デバイスカテゴリ名です。
		/// </summary>
		protected string m_strDeviceCategory;

		/// <summary>
		/// デバイス名です。
		/// </summary>
		protected string m_strDeviceName;

		/// <summary>
		/// 呼び出しインデックスのカウンタです。
		/// </summary>
		protected static long g_lCallIndex;

		/// <summary>
		/// カウンタを保護するロックオブジェクトです。
		/// </summary>
		protected static object g_objCountLock;

		/// <summary>
		/// 静的コンストラクタです。ロックオブジェクトを生成します。
		/// </summary>
		static CommonLineDisplayTraceService() { 
			// The static constructor runs once, before any static member is used. So the lock
			// exists before the first GetCallIndexCount call, and every instance of this class and
			// of its derived classes shares this one lock object.
			g_objCountLock = new object();
		}

		/// <summary>
		/// ロックの中で呼び出しインデックスを 1 増やし、その値を返します。
		/// </summary>
		protected static long GetCallIndexCount() {
			// Starts at 0 only so the variable is definitely assigned; it is always overwritten
			// inside the lock before it is returned.
			long index = 0;
			// The increment and the read of the new value sit inside one lock. Two threads
			// therefore never receive the same number, even when calls on different instances run
			// at the same time.
			lock(g_objCountLock) {
				// Example: if the counter is 41, this call makes it 42. Another thread that is
				// waiting on the lock then makes it 43 and receives 43, not 42.
				g_lCallIndex++;

				// The new value is copied into a local while the lock is still held, so a later
				// increment by another thread cannot change what this call returns.
				index = g_lCallIndex;
			}
			// Returned after the lock is released. The caller uses this number to tie together the
			// entry, return and exception records of one call.
			return index;
		}

		/// <summary>
		/// コンストラクタです。 *m_objHelper* を生成し、デバイスカテゴリを "LineDisplay" に設定します。
		/// </summary>
		public CommonLineDisplayTraceService() {
			// Each wrapper gets its own helper, so trace files and trace state are per instance
			// even though the call numbers come from the shared static counter. Every forwarding
			// member dereferences m_objHelper, so it must not be null while the object is in use.
			m_objHelper = new CommonTraceServiceHelper();
			// The category is fixed for every derived class. m_strDeviceName is not set in this
			// constructor; Open passes whatever value it holds at that time to
			// InitializeDeviceInformation, which may be null.
			m_strDeviceCategory = "LineDisplay";
		}

		~CommonLineDisplayTraceService()
		{
			// The finalizer only drops the two references. It does not call Close, Release or
			// EndTrace, so a trace that is still running is not ended here.
			m_objInnerService = null;
			// Clears the helper reference as well; this class calls no method on the helper from
			// the finalizer.
			m_objHelper = null;
		}

		/// <summary>
		/// トレースモードのときは新しい呼び出しインデックスを、それ以外は 0 を返します。
		/// </summary>
		protected long GetCallIndex() {
			// 0 is the value that every untraced call receives.
			long index = 0;
			// The shared counter advances only when the helper reports trace mode. Calls made
			// while tracing is off all share index 0 and use up no numbers, so traced calls stay
			// consecutive.
			if (m_objHelper.IsTraceMode()) {
				// Example: three traced calls in a row on any instances get 1, 2 and 3. Untraced
				// calls made between them still get 0.
				index = GetCallIndexCount();
			}

			// The same number goes to the entry, return and exception records of this one call,
			// which lets a reader pair them in the trace.
			return index;
		}

		#region plus
        #region LineDisplay Propertys
		/// <summary>
		/// 内部サービスの CapBlink プロパティを取得し、トレースします。
		/// </summary>
		public override DisplayBlink CapBlink {
			get {
				// The index is taken outside the try block so the catch block can record an
				// exception under the same number. GetCallIndex itself is not covered by the
				// catch.
				long index = GetCallIndex();
				try {
					// The entry record is written before the inner property is read. A read that
					// throws therefore still leaves an entry followed by an exception record.
					m_objHelper.CallGetProperty(index,"CapBlink");
					// If a derived class has not assigned m_objInnerService yet, this read throws
					// a NullReferenceException. That exception is recorded and rethrown like any
					// other.
					DisplayBlink result = m_objInnerService.CapBlink;
					// The flag true marks a getter with a value to record. Setters and void
					// methods pass false with null instead.
					m_objHelper.ReturnFunction(index,"CapBlink",true,result);

					// The value from the inner service is returned unchanged; the wrapper only
					// observes it.
					return result;
				} catch (Exception ex) {
					// Any exception, whether from the helper's entry record, the inner service or
					// the return record, is recorded here under the call's index.
					m_objHelper.ThrowException(index,ex);
					// The exception still reaches the caller, so the wrapper never hides a failure
					// from the application.
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapBitmap プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapBitmap {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapBitmap");
					// CapBitmap has no setter in this class. Only the inner value is read and
					// recorded.
					bool result = m_objInnerService.CapBitmap;
					m_objHelper.ReturnFunction(index,"CapBitmap",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapBlinkRate プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapBlinkRate {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapBlinkRate");
					// Records the inner service's flag exactly as it is reported; this class
					// performs no check of its own on capabilities.
					bool result = m_objInnerService.CapBlinkRate;
					m_objHelper.ReturnFunction(index,"CapBlinkRate",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapBrightness プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapBrightness {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapBrightness");
					bool result = m_objInnerService.CapBrightness;
					m_objHelper.ReturnFunction(index,"CapBrightness",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapCharacterSet プロパティを取得し、トレースします。
		/// </summary>
		public override CharacterSetCapability CapCharacterSet {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapCharacterSet");
					// An enumeration value is passed to ReturnFunction as is, without converting
					// it to text first.
					CharacterSetCapability result = m_objInnerService.CapCharacterSet;
					m_objHelper.ReturnFunction(index,"CapCharacterSet",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapCursorType プロパティを取得し、トレースします。
		/// </summary>
		public override DisplayCursors CapCursorType {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapCursorType");
					// Reads the supported cursor kinds. The current setting is the separate
					// CursorType property further down.
					DisplayCursors result = m_objInnerService.CapCursorType;
					m_objHelper.ReturnFunction(index,"CapCursorType",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapCustomGlyph プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapCustomGlyph {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapCustomGlyph");
					bool result = m_objInnerService.CapCustomGlyph;
					m_objHelper.ReturnFunction(index,"CapCustomGlyph",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapDescriptors プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapDescriptors {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapDescriptors");
					// The same entry, return and exception sequence applies to every capability
					// getter in this region.
					bool result = m_objInnerService.CapDescriptors;
					m_objHelper.ReturnFunction(index,"CapDescriptors",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapHMarquee プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapHMarquee {
			get {
				long index = GetCallIndex();
				try { 
					m_objHelper.CallGetProperty(index,"CapHMarquee");
					// CapHMarquee and CapVMarquee are separate reads, each with its own index and
					// its own pair of records.
					bool result = m_objInnerService.CapHMarquee;
					m_objHelper.ReturnFunction(index,"CapHMarquee",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapICharWait プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapICharWait {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapICharWait");
					bool result = m_objInnerService.CapICharWait;
					m_objHelper.ReturnFunction(index,"CapICharWait",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapMapCharacterSet プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapMapCharacterSet {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapMapCharacterSet");
					// The capability flag is read here. The MapCharacterSet setting itself is
					// forwarded by its own property further down.
					bool result = m_objInnerService.CapMapCharacterSet;
					m_objHelper.ReturnFunction(index,"CapMapCharacterSet",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapReadBack プロパティを取得し、トレースします。
		/// </summary>
		public override DisplayReadBack CapReadBack {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapReadBack");
					// The DisplayReadBack value is returned without being interpreted.
					// ReadCharacterAtCursor further down does not consult it before calling the
					// inner service.
					DisplayReadBack result = m_objInnerService.CapReadBack;
					m_objHelper.ReturnFunction(index,"CapReadBack",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapReverse プロパティを取得し、トレースします。
		/// </summary>
		public override DisplayReverse CapReverse {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapReverse");
					// Like the other capability reads, a failure here surfaces to the caller after
					// it has been recorded.
					DisplayReverse result = m_objInnerService.CapReverse;
					m_objHelper.ReturnFunction(index,"CapReverse",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapScreenMode プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapScreenMode {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapScreenMode");
					// Only the flag is read. The ScreenMode setter further down does not check it
					// before forwarding.
					bool result = m_objInnerService.CapScreenMode;
					m_objHelper.ReturnFunction(index,"CapScreenMode",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapVMarquee プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapVMarquee {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapVMarquee");
					// The last capability getter in this region; it uses the same pattern as
					// CapHMarquee.
					bool result = m_objInnerService.CapVMarquee;
					m_objHelper.ReturnFunction(index,"CapVMarquee",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}

		/// <summary>
		/// 内部サービスの BlinkRate プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int BlinkRate {
			get {
				long index = GetCallIndex();
				try {
					// The getter and the setter each take a fresh index, so one read followed by
					// one write produces two separate numbered calls.
					m_objHelper.CallGetProperty(index,"BlinkRate");
					int result = m_objInnerService.BlinkRate;
					m_objHelper.ReturnFunction(index,"BlinkRate",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			// The setter also takes its own index before the try block, just as the getters do.
			set {
				long index = GetCallIndex();
				try {
					// The requested value is recorded before it is applied. If the inner service
					// rejects it, the trace still shows which value was attempted, followed by the
					// exception record.
					m_objHelper.CallSetProperty(index,"BlinkRate",value);
					// No range check is made here. Any int, including 0 or a negative value,
					// reaches the inner service unchanged, and only the inner service can reject
					// it.
					m_objInnerService.BlinkRate = value;
					// false with null, because assigning a property yields no result to record.
					m_objHelper.ReturnFunction(index,"BlinkRate",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}

		/// <summary>
		/// 内部サービスの CharacterSet プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int CharacterSet {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CharacterSet");
					int result = m_objInnerService.CharacterSet;
					m_objHelper.ReturnFunction(index,"CharacterSet",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The character set number is recorded as a plain int. It is not checked
					// against CharacterSetList before it is forwarded.
					m_objHelper.CallSetProperty(index,"CharacterSet",value);
					m_objInnerService.CharacterSet = value;
					m_objHelper.ReturnFunction(index,"CharacterSet",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CharacterSetList プロパティを取得し、トレースします。
		/// </summary>
		public override int[] CharacterSetList {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CharacterSetList");
					// The array reference from the inner service is recorded and returned without
					// being copied in this class. A null array is passed through as null.
					int[] result = m_objInnerService.CharacterSetList;
					m_objHelper.ReturnFunction(index,"CharacterSetList",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの Columns プロパティを取得し、トレースします。
		/// </summary>
		public override int Columns {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"Columns");
					// Columns is read only. The wrapper keeps no copy of it, so every read goes to
					// the inner service.
					int result = m_objInnerService.Columns;
					m_objHelper.ReturnFunction(index,"Columns",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CurrentWindow プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int CurrentWindow {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CurrentWindow");
					int result = m_objInnerService.CurrentWindow;
					m_objHelper.ReturnFunction(index,"CurrentWindow",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The window number is not checked against DeviceWindows here; the inner
					// service decides whether it is valid.
					m_objHelper.CallSetProperty(index,"CurrentWindow",value);
					m_objInnerService.CurrentWindow = value;
					m_objHelper.ReturnFunction(index,"CurrentWindow",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CursorColumn プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int CursorColumn {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CursorColumn");
					int result = m_objInnerService.CursorColumn;
					m_objHelper.ReturnFunction(index,"CursorColumn",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// CursorColumn is not checked against Columns here. A value beyond the window
					// width is forwarded as given.
					m_objHelper.CallSetProperty(index,"CursorColumn",value);
					m_objInnerService.CursorColumn = value;
					m_objHelper.ReturnFunction(index,"CursorColumn",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CursorRow プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int CursorRow {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CursorRow");
					int result = m_objInnerService.CursorRow;
					m_objHelper.ReturnFunction(index,"CursorRow",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// CursorRow is likewise forwarded without a comparison to Rows.
					m_objHelper.CallSetProperty(index,"CursorRow",value);
					m_objInnerService.CursorRow = value;
					m_objHelper.ReturnFunction(index,"CursorRow",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CursorType プロパティを取得・設定し、トレースします。
		/// </summary>
		public override DisplayCursors CursorType {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CursorType");
					DisplayCursors result = m_objInnerService.CursorType;
					m_objHelper.ReturnFunction(index,"CursorType",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The enumeration value is recorded before assignment, so a value the inner
					// service refuses is still visible in the trace.
					m_objHelper.CallSetProperty(index,"CursorType",value);
					m_objInnerService.CursorType = value;
					m_objHelper.ReturnFunction(index,"CursorType",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CursorUpdate プロパティを取得・設定し、トレースします。
		/// </summary>
		public override bool CursorUpdate {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CursorUpdate");
					bool result = m_objInnerService.CursorUpdate;
					m_objHelper.ReturnFunction(index,"CursorUpdate",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// A bool setting; the recorded value is exactly the one passed on.
					m_objHelper.CallSetProperty(index,"CursorUpdate",value);
					m_objInnerService.CursorUpdate = value;
					m_objHelper.ReturnFunction(index,"CursorUpdate",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CustomGlyphList プロパティを取得し、トレースします。
		/// </summary>
		public override RangeOfCharacters[] CustomGlyphList {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CustomGlyphList");
					// The glyph range array is handed through by reference in the same way as
					// CharacterSetList.
					RangeOfCharacters[] result = m_objInnerService.CustomGlyphList;
					m_objHelper.ReturnFunction(index,"CustomGlyphList",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceBrightness プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int DeviceBrightness {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceBrightness");
					int result = m_objInnerService.DeviceBrightness;
					m_objHelper.ReturnFunction(index,"DeviceBrightness",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The brightness value is recorded and forwarded without clamping; range rules
					// belong to the inner service.
					m_objHelper.CallSetProperty(index,"DeviceBrightness",value);
					m_objInnerService.DeviceBrightness = value;
					m_objHelper.ReturnFunction(index,"DeviceBrightness",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceColumns プロパティを取得し、トレースします。
		/// </summary>
		public override int DeviceColumns {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceColumns");
					// The Device* getters read the inner service's values on each call and cache
					// nothing.
					int result = m_objInnerService.DeviceColumns;
					m_objHelper.ReturnFunction(index,"DeviceColumns",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceDescriptors プロパティを取得し、トレースします。
		/// </summary>
		public override int DeviceDescriptors {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceDescriptors");
					// The descriptor count is a getter only. SetDescriptor and ClearDescriptors
					// act on descriptors through the methods further down.
					int result = m_objInnerService.DeviceDescriptors;
					m_objHelper.ReturnFunction(index,"DeviceDescriptors",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceRows プロパティを取得し、トレースします。
		/// </summary>
		public override int DeviceRows {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceRows");
					// Read-only, like DeviceColumns and DeviceWindows.
					int result = m_objInnerService.DeviceRows;
					m_objHelper.ReturnFunction(index,"DeviceRows",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceWindows プロパティを取得し、トレースします。
		/// </summary>
		public override int DeviceWindows {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceWindows");
					// The window count is read live on each call, so windows created or destroyed
					// through this wrapper are reflected on the next read.
					int result = m_objInnerService.DeviceWindows;
					m_objHelper.ReturnFunction(index,"DeviceWindows",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの GlyphHeight プロパティを取得し、トレースします。
		/// </summary>
		public override int GlyphHeight {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"GlyphHeight");
					// GlyphHeight and GlyphWidth are read separately, each with its own index.
					int result = m_objInnerService.GlyphHeight;
					m_objHelper.ReturnFunction(index,"GlyphHeight",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの GlyphWidth プロパティを取得し、トレースします。
		/// </summary>
		public override int GlyphWidth {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"GlyphWidth");
					// Only the inner value is recorded; DefineGlyph does not check glyph data
					// against these sizes.
					int result = m_objInnerService.GlyphWidth;
					m_objHelper.ReturnFunction(index,"GlyphWidth",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの InterCharacterWait プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int InterCharacterWait {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"InterCharacterWait");
					int result = m_objInnerService.InterCharacterWait;
					m_objHelper.ReturnFunction(index,"InterCharacterWait",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The wait value passes through unchanged, including 0.
					m_objHelper.CallSetProperty(index,"InterCharacterWait",value);
					m_objInnerService.InterCharacterWait = value;
					m_objHelper.ReturnFunction(index,"InterCharacterWait",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの MapCharacterSet プロパティを取得・設定し、トレースします。
		/// </summary>
		public override bool MapCharacterSet {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"MapCharacterSet");
					bool result = m_objInnerService.MapCharacterSet;
					m_objHelper.ReturnFunction(index,"MapCharacterSet",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The flag is forwarded without consulting CapMapCharacterSet.
					m_objHelper.CallSetProperty(index,"MapCharacterSet",value);
					m_objInnerService.MapCharacterSet = value;
					m_objHelper.ReturnFunction(index,"MapCharacterSet",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの MarqueeFormat プロパティを取得・設定し、トレースします。
		/// </summary>
		public override DisplayMarqueeFormat MarqueeFormat {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"MarqueeFormat");
					DisplayMarqueeFormat result = m_objInnerService.MarqueeFormat;
					m_objHelper.ReturnFunction(index,"MarqueeFormat",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The marquee settings (format, type, unit wait and repeat wait) are each
					// forwarded separately. This class enforces no order among them.
					m_objHelper.CallSetProperty(index,"MarqueeFormat",value);
					m_objInnerService.MarqueeFormat = value;
					m_objHelper.ReturnFunction(index,"MarqueeFormat",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの MarqueeRepeatWait プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int MarqueeRepeatWait {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"MarqueeRepeatWait");
					int result = m_objInnerService.MarqueeRepeatWait;
					m_objHelper.ReturnFunction(index,"MarqueeRepeatWait",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The int passes through as given; no unit conversion is made here.
					m_objHelper.CallSetProperty(index,"MarqueeRepeatWait",value);
					m_objInnerService.MarqueeRepeatWait = value;
					m_objHelper.ReturnFunction(index,"MarqueeRepeatWait",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの MarqueeType プロパティを取得・設定し、トレースします。
		/// </summary>
		public override DisplayMarqueeType MarqueeType {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"MarqueeType");
					DisplayMarqueeType result = m_objInnerService.MarqueeType;
					m_objHelper.ReturnFunction(index,"MarqueeType",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// MarqueeType takes effect in the inner service. The wrapper only records the
					// value it forwards.
					m_objHelper.CallSetProperty(index,"MarqueeType",value);
					m_objInnerService.MarqueeType = value;
					m_objHelper.ReturnFunction(index,"MarqueeType",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの MarqueeUnitWait プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int MarqueeUnitWait {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"MarqueeUnitWait");
					int result = m_objInnerService.MarqueeUnitWait;
					m_objHelper.ReturnFunction(index,"MarqueeUnitWait",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// Like MarqueeRepeatWait, the value is recorded and then forwarded unchanged.
					m_objHelper.CallSetProperty(index,"MarqueeUnitWait",value);
					m_objInnerService.MarqueeUnitWait = value;
					m_objHelper.ReturnFunction(index,"MarqueeUnitWait",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの MaximumX プロパティを取得し、トレースします。
		/// </summary>
		public override int MaximumX {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"MaximumX");
					// MaximumX and MaximumY are read only; DisplayBitmap and SetBitmap do not
					// compare alignment values against them here.
					int result = m_objInnerService.MaximumX;
					m_objHelper.ReturnFunction(index,"MaximumX",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの MaximumY プロパティを取得し、トレースします。
		/// </summary>
		public override int MaximumY {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"MaximumY");
					int result = m_objInnerService.MaximumY;
					m_objHelper.ReturnFunction(index,"MaximumY",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの Rows プロパティを取得し、トレースします。
		/// </summary>
		public override int Rows {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"Rows");
					// Rows is read live from the inner service, like Columns.
					int result = m_objInnerService.Rows;
					m_objHelper.ReturnFunction(index,"Rows",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの ScreenMode プロパティを取得・設定し、トレースします。
		/// </summary>
		public override int ScreenMode {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"ScreenMode");
					int result = m_objInnerService.ScreenMode;
					m_objHelper.ReturnFunction(index,"ScreenMode",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// The mode number is not checked against ScreenModeList before it is
					// forwarded.
					m_objHelper.CallSetProperty(index,"ScreenMode",value);
					m_objInnerService.ScreenMode = value;
					m_objHelper.ReturnFunction(index,"ScreenMode",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの ScreenModeList プロパティを取得し、トレースします。
		/// </summary>
		public override DisplayScreenMode[] ScreenModeList {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"ScreenModeList");
					// Returned and recorded by reference, like the other array getters.
					DisplayScreenMode[] result = m_objInnerService.ScreenModeList;
					m_objHelper.ReturnFunction(index,"ScreenModeList",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
        #endregion
		#region PosCommon Propertys
		/// <summary>
		/// 内部サービスの CapPowerReporting プロパティを取得し、トレースします。
		/// </summary>
		public override Microsoft.PointOfService.PowerReporting CapPowerReporting { 
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapPowerReporting");
					// The first of the properties common to all POS devices. They use the same
					// pattern as the LineDisplay ones.
					PowerReporting result = m_objInnerService.CapPowerReporting;
					m_objHelper.ReturnFunction(index,"CapPowerReporting",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapStatisticsReporting プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapStatisticsReporting {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapStatisticsReporting");
					// The flag is recorded without a check; UpdateStatistics and the other
					// statistics methods forward regardless of its value.
					bool result = m_objInnerService.CapStatisticsReporting;
					m_objHelper.ReturnFunction(index,"CapStatisticsReporting",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapUpdateStatistics プロパティを取得し、トレースします。
		/// </summary>
		public override bool CapUpdateStatistics {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapUpdateStatistics");
					bool result = m_objInnerService.CapUpdateStatistics;
					m_objHelper.ReturnFunction(index,"CapUpdateStatistics",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}

		/// <summary>
		/// 内部サービスの CheckHealthText プロパティを取得し、トレースします。
		/// </summary>
		public override string CheckHealthText {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CheckHealthText");
					// The text from the inner service is recorded and returned as received, so
					// null is returned if the inner service yields null.
					string result = m_objInnerService.CheckHealthText;
					m_objHelper.ReturnFunction(index,"CheckHealthText",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの Claimed プロパティを取得し、トレースします。
		/// </summary>
		public override bool Claimed {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"Claimed");
					// The wrapper keeps no claim state of its own; this value comes straight from
					// the inner service.
					bool result = m_objInnerService.Claimed;
					m_objHelper.ReturnFunction(index,"Claimed",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceDescription プロパティを取得し、トレースします。
		/// </summary>
		public override string DeviceDescription {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceDescription");
					// Both DeviceDescription and DeviceName come from the inner service.
					// m_strDeviceName is a separate field that only Open uses.
					string result = m_objInnerService.DeviceDescription;
					m_objHelper.ReturnFunction(index,"DeviceDescription",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceEnabled プロパティを取得・設定し、トレースします。
		/// </summary>
		public override bool DeviceEnabled {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceEnabled");
					bool result = m_objInnerService.DeviceEnabled;
					m_objHelper.ReturnFunction(index,"DeviceEnabled",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// Enabling and disabling are recorded before they are applied. If the inner
					// service refuses, the trace shows the attempt followed by the exception.
					m_objHelper.CallSetProperty(index,"DeviceEnabled",value);
					m_objInnerService.DeviceEnabled = value;
					m_objHelper.ReturnFunction(index,"DeviceEnabled",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの DeviceName プロパティを取得し、トレースします。
		/// </summary>
		public override string DeviceName {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"DeviceName");
					string result = m_objInnerService.DeviceName;
					m_objHelper.ReturnFunction(index,"DeviceName",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの FreezeEvents プロパティを取得・設定し、トレースします。
		/// </summary>
		public override bool FreezeEvents {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"FreezeEvents");
					// Only the inner service's setting is reported. The event forwarders below do
					// not check this flag; they pass on whatever the inner service raises.
					bool result = m_objInnerService.FreezeEvents;
					m_objHelper.ReturnFunction(index,"FreezeEvents",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					// Freezing takes effect in the inner service alone, because this wrapper holds
					// no event queue of its own.
					m_objHelper.CallSetProperty(index,"FreezeEvents",value);
					m_objInnerService.FreezeEvents = value;
					m_objHelper.ReturnFunction(index,"FreezeEvents",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの PowerNotify プロパティを取得・設定し、トレースします。
		/// </summary>
		public override Microsoft.PointOfService.PowerNotification PowerNotify {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"PowerNotify");
					// The enumeration value is recorded unchanged, with no translation.
					PowerNotification result = m_objInnerService.PowerNotify;
					m_objHelper.ReturnFunction(index,"PowerNotify",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
			set {
				long index = GetCallIndex();
				try {
					m_objHelper.CallSetProperty(index,"PowerNotify",value);
					// Forwarded as is; whether it may change in the current state is left to the
					// inner service.
					m_objInnerService.PowerNotify = value;
					m_objHelper.ReturnFunction(index,"PowerNotify",false,null);
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの PowerState プロパティを取得し、トレースします。
		/// </summary>
		public override PowerState PowerState { 
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"PowerState");
					// PowerState is read live, like the other inner service properties.
					PowerState result = m_objInnerService.PowerState;
					m_objHelper.ReturnFunction(index,"PowerState",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの ServiceObjectDescription プロパティを取得し、トレースします。
		/// </summary>
		public override string ServiceObjectDescription {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"ServiceObjectDescription");
					// Describes the inner service, not this wrapper, because the value is read
					// from the inner object.
					string result = m_objInnerService.ServiceObjectDescription;
					m_objHelper.ReturnFunction(index,"ServiceObjectDescription",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの ServiceObjectVersion プロパティを取得し、トレースします。
		/// </summary>
		public override Version ServiceObjectVersion {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"ServiceObjectVersion");
					// The Version object is recorded and returned as received.
					Version result = m_objInnerService.ServiceObjectVersion;
					m_objHelper.ReturnFunction(index,"ServiceObjectVersion",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの State プロパティを取得し、トレースします。
		/// </summary>
		public override ControlState State {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"State");
					// State is read live on every call, so it reflects the inner service at the
					// moment of the read.
					ControlState result = m_objInnerService.State;
					m_objHelper.ReturnFunction(index,"State",true,result);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
        #endregion
		#endregion

		#region LineDisplay Methods
        #region LineDisplay Methods
		/// <summary>
		/// 内部サービスの SetBitmap メソッドを呼び出し、トレースします。
		/// </summary>
		public override void SetBitmap(int bitmapNumber , string fileName , int alignmentX , int alignmentY) { 
			// Each method starts the same way as the property accessors: the index is taken first,
			// outside the try block.
			long index = GetCallIndex();
			try {
				// Both SetBitmap overloads record under the same name "SetBitmap". In the trace
				// they differ only by the number of arguments recorded: four here and five in the
				// overload with a width.
				m_objHelper.CallMethod(index,"SetBitmap",bitmapNumber,fileName,alignmentX,alignmentY);			
				// The file name is passed on as given; this class does not check that the file
				// exists.
				m_objInnerService.SetBitmap(bitmapNumber,fileName,alignmentX,alignmentY);
				m_objHelper.ReturnFunction(index,"SetBitmap",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの SetBitmap メソッド (幅指定) を呼び出し、トレースします。
		/// </summary>
		public override void SetBitmap(int bitmapNumber , string fileName , int width , int alignmentX , int alignmentY) {
			long index = GetCallIndex();
			try {
				// The width argument is recorded in the position in which it is passed, between
				// the file name and the alignment values.
				m_objHelper.CallMethod(index,"SetBitmap",bitmapNumber,fileName,width,alignmentX,alignmentY);
				m_objInnerService.SetBitmap(bitmapNumber,fileName,width,alignmentX,alignmentY);
				m_objHelper.ReturnFunction(index,"SetBitmap",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DisplayBitmap メソッドを呼び出し、トレースします。
		/// </summary>
		public override void DisplayBitmap(string fileName , int alignmentX , int alignmentY) { 
			long index = GetCallIndex();
			try {
				// Both DisplayBitmap overloads share one traced name, so the argument list is what
				// tells them apart in the trace.
				m_objHelper.CallMethod(index,"DisplayBitmap",fileName,alignmentX,alignmentY);
				m_objInnerService.DisplayBitmap(fileName,alignmentX,alignmentY);
				m_objHelper.ReturnFunction(index,"DisplayBitmap",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DisplayBitmap メソッド (幅指定) を呼び出し、トレースします。
		/// </summary>
		public override void DisplayBitmap(string fileName , int width , int alignmentX , int alignmentY) { 
			long index = GetCallIndex();
			try {
				// As in the other overload, the file and the size values go to the inner service
				// unchanged.
				m_objHelper.CallMethod(index,"DisplayBitmap",fileName,width,alignmentX,alignmentY);
				m_objInnerService.DisplayBitmap(fileName,width,alignmentX,alignmentY);
				m_objHelper.ReturnFunction(index,"DisplayBitmap",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの ReadCharacterAtCursor メソッドを呼び出し、トレースします。
		/// </summary>
		public override int ReadCharacterAtCursor() { 
			long index = GetCallIndex();
			try { 
				// A method with no arguments passes null to CallMethod in place of an argument
				// list.
				m_objHelper.CallMethod(index,"ReadCharacterAtCursor",null);
				// The character code is read from the inner service. A method with a result is
				// recorded with true and that result, as a getter would be.
				int result = m_objInnerService.ReadCharacterAtCursor();
				m_objHelper.ReturnFunction(index,"ReadCharacterAtCursor",true,result);

				return result;
			} catch(Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DefineGlyph メソッドを呼び出し、トレースします。
		/// </summary>
		public override void DefineGlyph(int glyphCode , byte[] glyph) { 
			long index = GetCallIndex();
			try {
				// The glyph byte array is passed to the helper and then to the inner service; this
				// class neither copies it nor checks its length.
				m_objHelper.CallMethod(index,"DefineGlyph",glyphCode,glyph);
				m_objInnerService.DefineGlyph(glyphCode,glyph);
				m_objHelper.ReturnFunction(index,"DefineGlyph",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの RefreshWindow メソッドを呼び出し、トレースします。
		/// </summary>
		public override void RefreshWindow(int window) { 
			long index = GetCallIndex();
			try { 
				// The window number is recorded and forwarded without a check against
				// DeviceWindows.
				m_objHelper.CallMethod(index,"RefreshWindow",window);
				m_objInnerService.RefreshWindow(window);
				m_objHelper.ReturnFunction(index,"RefreshWindow",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DestroyWindow メソッドを呼び出し、トレースします。
		/// </summary>
		public override void DestroyWindow() { 
			long index = GetCallIndex();
			try {
				// No arguments, so null is recorded in their place.
				m_objHelper.CallMethod(index,"DestroyWindow",null);
				m_objInnerService.DestroyWindow();
				m_objHelper.ReturnFunction(index,"DestroyWindow",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの CreateWindow メソッドを呼び出し、トレースします。
		/// </summary>
		public override void CreateWindow(int viewportRow , int viewportColumn , int viewportHeight , int viewportWidth , int windowHeight , int windowWidth) { 
			long index = GetCallIndex();
			try { 
				// All six sizes are recorded in the order they are passed. Whether they fit the
				// device is decided by the inner service.
				m_objHelper.CallMethod(index,"CreateWindow",viewportRow,viewportColumn,viewportHeight,viewportWidth,windowHeight,windowWidth);
				m_objInnerService.CreateWindow(viewportRow,viewportColumn,viewportHeight,viewportWidth,windowHeight,windowWidth);
				m_objHelper.ReturnFunction(index,"CreateWindow",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの SetDescriptor メソッドを呼び出し、トレースします。
		/// </summary>
		public override void SetDescriptor(int descriptor , DisplaySetDescriptor attribute) { 
			long index = GetCallIndex();
			try {
				// The descriptor number and the enumeration attribute are recorded and then
				// forwarded unchanged.
				m_objHelper.CallMethod(index,"SetDescriptor",descriptor,attribute);
				m_objInnerService.SetDescriptor(descriptor,attribute);
				m_objHelper.ReturnFunction(index,"SetDescriptor",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの ClearDescriptors メソッドを呼び出し、トレースします。
		/// </summary>
		public override void ClearDescriptors() { 
			long index = GetCallIndex();
			try {
				// Clears descriptors in the inner service; the wrapper holds no descriptor state
				// to reset.
				m_objHelper.CallMethod(index,"ClearDescriptors",null);
				m_objInnerService.ClearDescriptors();
				m_objHelper.ReturnFunction(index,"ClearDescriptors",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの ScrollText メソッドを呼び出し、トレースします。
		/// </summary>
		public override void ScrollText(DisplayScrollText direction , int units) { 
			long index = GetCallIndex();
			try {
				// The direction value and the unit count pass through as given, including 0.
				m_objHelper.CallMethod(index,"ScrollText",direction,units);
				m_objInnerService.ScrollText(direction,units);
				m_objHelper.ReturnFunction(index,"ScrollText",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DisplayTextAt メソッドを呼び出し、トレースします。
		/// </summary>
		public override void DisplayTextAt(int row , int column , string data) { 
			long index = GetCallIndex();
			try {
				// Both DisplayTextAt overloads record under one name. The overload with an
				// attribute records four arguments, this one three.
				m_objHelper.CallMethod(index,"DisplayTextAt",row,column,data);
				// The row, column and text go to the inner service without bounds checks, so the
				// inner service decides how to handle a position outside the window.
				m_objInnerService.DisplayTextAt(row,column,data);
				m_objHelper.ReturnFunction(index,"DisplayTextAt",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DisplayTextAt メソッド (属性指定) を呼び出し、トレースします。
		/// </summary>
		public override void DisplayTextAt(int row , int column , string data , DisplayTextMode attribute) { 
			long index = GetCallIndex();
			try {
				// The attribute is recorded as the last argument, after the text.
				m_objHelper.CallMethod(index,"DisplayTextAt",row,column,data,attribute);
				m_objInnerService.DisplayTextAt(row,column,data,attribute);
				m_objHelper.ReturnFunction(index,"DisplayTextAt",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DisplayText メソッドを呼び出し、トレースします。
		/// </summary>
		public override void DisplayText(string data) {
			long index = GetCallIndex();
			try {
				// The text is recorded before it is displayed, so even a string the inner service
				// rejects appears in the trace.
				m_objHelper.CallMethod(index,"DisplayText",data);
				m_objInnerService.DisplayText(data);
				m_objHelper.ReturnFunction(index,"DisplayText",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DisplayText メソッド (属性指定) を呼び出し、トレースします。
		/// </summary>
		public override void DisplayText(string data , DisplayTextMode attribute) {
			long index = GetCallIndex();
			try { 
				// The attribute overload records two arguments under the same name "DisplayText".
				m_objHelper.CallMethod(index,"DisplayText",data,attribute);
				m_objInnerService.DisplayText(data,attribute);
				m_objHelper.ReturnFunction(index,"DisplayText",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}

		}

		/// <summary>
		/// 内部サービスの ClearText メソッドを呼び出し、トレースします。
		/// </summary>
		public override void ClearText() {
			long index = GetCallIndex();
			try {
				// Clears text in the inner service only; this class keeps no text buffer.
				m_objHelper.CallMethod(index,"ClearText",null);
				m_objInnerService.ClearText();
				m_objHelper.ReturnFunction(index,"ClearText",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}
        #endregion
		#region PosCommon Methods
		/// <summary>
		/// 内部サービスの UpdateStatistics メソッド (カテゴリ指定) を呼び出し、トレースします。
		/// </summary>
		public override void UpdateStatistics(Microsoft.PointOfService.StatisticCategories statistics , object value) { 
			long index = GetCallIndex();
			try { 
				// The category and value overload records two arguments under "UpdateStatistics",
				// sharing that name with the array overload below.
				m_objHelper.CallMethod(index,"UpdateStatistics",statistics,value);
				m_objInnerService.UpdateStatistics(statistics,value);
				m_objHelper.ReturnFunction(index,"UpdateStatistics",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの UpdateStatistics メソッド (統計値の配列) を呼び出し、トレースします。
		/// </summary>
		public override void UpdateStatistics(Microsoft.PointOfService.Statistic[] statistics) { 
			long index = GetCallIndex();
			try {
				// The array overload passes the whole statistics array as its argument and
				// forwards the same array to the inner service.
				m_objHelper.CallMethod(index,"UpdateStatistics",statistics);
				m_objInnerService.UpdateStatistics(statistics);
				m_objHelper.ReturnFunction(index,"UpdateStatistics",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの UpdateStatistic メソッドを呼び出し、トレースします。
		/// </summary>
		public override void UpdateStatistic(string name , object value) {
			long index = GetCallIndex();
			try { 
				// The name and value are forwarded unchanged; the wrapper keeps no statistics of
				// its own.
				m_objHelper.CallMethod(index,"UpdateStatistic",name,value);
				m_objInnerService.UpdateStatistic(name,value);
				m_objHelper.ReturnFunction(index,"UpdateStatistic",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの RetrieveStatistic メソッドを呼び出し、トレースします。
		/// </summary>
		public override string RetrieveStatistic(string statistic) {
			long index = GetCallIndex();
			try { 
				m_objHelper.CallMethod(index,"RetrieveStatistic",statistic);
				// The text the inner service returns is recorded as the result and returned as is.
				string result = m_objInnerService.RetrieveStatistic(statistic);
				m_objHelper.ReturnFunction(index,"RetrieveStatistic",true,result);

				return result;
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの RetrieveStatistics メソッド (名前の配列) を呼び出し、トレースします。
		/// </summary>
		public override string RetrieveStatistics(string[] statistics) {
			long index = GetCallIndex();
			try { 
				// The four RetrieveStatistics overloads all record under the same name, so only
				// their recorded arguments tell them apart.
				m_objHelper.CallMethod(index,"RetrieveStatistics",statistics);
				string result = m_objInnerService.RetrieveStatistics(statistics);
				m_objHelper.ReturnFunction(index,"RetrieveStatistics",true,result);

				return result;
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの RetrieveStatistics メソッド (カテゴリ指定) を呼び出し、トレースします。
		/// </summary>
		public override string RetrieveStatistics(Microsoft.PointOfService.StatisticCategories statistics) {
			long index = GetCallIndex();
			try {
				// The category overload records the enumeration value, then returns the inner
				// service's text.
				m_objHelper.CallMethod(index,"RetrieveStatistics",statistics);
				string result = m_objInnerService.RetrieveStatistics(statistics);
				m_objHelper.ReturnFunction(index,"RetrieveStatistics",true,result);

				return result;
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの RetrieveStatistics メソッド (全統計) を呼び出し、トレースします。
		/// </summary>
		public override string RetrieveStatistics() { 
			long index = GetCallIndex();
			try { 
				// The overload with no arguments records null in place of an argument list.
				m_objHelper.CallMethod(index,"RetrieveStatistics",null);
				string result = m_objInnerService.RetrieveStatistics();
				m_objHelper.ReturnFunction(index,"RetrieveStatistics",true,result);

				return result;
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの ResetStatistic メソッドを呼び出し、トレースします。
		/// </summary>
		public override void ResetStatistic(string statistic) { 
			long index = GetCallIndex();
			try {
				// Resetting happens only in the inner service; the wrapper has no copy of the
				// statistics to clear.
				m_objHelper.CallMethod(index,"ResetStatistic",statistic);
				m_objInnerService.ResetStatistic(statistic);
				m_objHelper.ReturnFunction(index,"ResetStatistic",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの ResetStatistics メソッド (名前の配列) を呼び出し、トレースします。
		/// </summary>
		public override void ResetStatistics(string[] statistics) { 
			long index = GetCallIndex();
			try { 
				// The name array is forwarded as given, including an empty array.
				m_objHelper.CallMethod(index,"ResetStatistics",statistics);
				m_objInnerService.ResetStatistics(statistics);
				m_objHelper.ReturnFunction(index,"ResetStatistics",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの ResetStatistics メソッド (カテゴリ指定) を呼び出し、トレースします。
		/// </summary>
		public override void ResetStatistics(Microsoft.PointOfService.StatisticCategories statistics) { 
			long index = GetCallIndex();
			try { 
				// The category overload; like the others it records and then forwards.
				m_objHelper.CallMethod(index,"ResetStatistics",statistics);
				m_objInnerService.ResetStatistics(statistics);
				m_objHelper.ReturnFunction(index,"ResetStatistics",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの ResetStatistics メソッド (全統計) を呼び出し、トレースします。
		/// </summary>
		public override void ResetStatistics() { 
			long index = GetCallIndex();
			try {
				// The overload with no arguments records null as its argument list.
				m_objHelper.CallMethod(index,"ResetStatistics",null);
				m_objInnerService.ResetStatistics();
				m_objHelper.ReturnFunction(index,"ResetStatistics",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの Release メソッドを呼び出し、トレースします。
		/// </summary>
		public override void Release() { 
			long index = GetCallIndex();
			try {
				// The wrapper tracks no claim state, so Release is forwarded without any check
				// that a claim is held.
				m_objHelper.CallMethod(index,"Release",null);
				m_objInnerService.Release();
				m_objHelper.ReturnFunction(index,"Release",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの DirectIO メソッドを呼び出し、トレースします。
		/// </summary>
		public override DirectIOData DirectIO(int command , int data , object obj) {
			long index = GetCallIndex();
			try {
				// The command, the data and the object are recorded before the call. The object is
				// passed by reference, so anything the inner service changes in it is not visible
				// in this entry record.
				m_objHelper.CallMethod(index,"DirectIO",command,data,obj);
				// The DirectIOData result is recorded with true and returned unchanged.
				DirectIOData result = m_objInnerService.DirectIO(command,data,obj);
				m_objHelper.ReturnFunction(index,"DirectIO",true,result);

				return result;
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 構成プロパティからトレースファイル、最大サイズ (KB)、トレース有無を読み取ってトレースを開始し、内部サービスの Open メソッドを呼び出します。
		/// 失敗したときはトレースを終了します。
		/// </summary>
		public override void Open() { 
			// Tracing is configured only here. Calls made before Open are numbered according to
			// the helper's trace mode before StartTrace has been called.
			string file = GetConfigurationProperty("Upos.trace.file");
			// The size is read as a count of kilobytes and is multiplied by 1024 below.
			string size = GetConfigurationProperty("Upos.trace.max.size");
			// All three settings are needed. If any of them is null, tr stays false and si stays
			// 0, so StartTrace is called with tracing off.
			string trace = GetConfigurationProperty("Upos.tracing");
            // si ends up in bytes. Example: a setting of "512" gives 512 * 1024 = 524288.
            int si = 0;
			bool tr = false;

			// All three values must be present before any parsing is tried. A missing file name
			// alone is enough to switch tracing off.
			if (file != null && size != null && trace != null) {
				try {
					// int.Parse throws on text such as "" or "10KB". The catch block below then
					// leaves tracing off.
					si = int.Parse(size) * 1024;
					// bool.Parse accepts "True" or "False" in any letter case. If this line throws
					// after the size was parsed, si keeps its computed value but tr is still set
					// to false.
					tr = bool.Parse(trace);
				} catch {
					// Parse errors are swallowed rather than passed to the caller, so a bad
					// setting turns tracing off instead of making Open fail.
					tr = false;
				}
			}

			string lname = null;
			// The logical name is recorded together with the category and device name. It is read
			// separately from the trace settings and does not affect whether tracing is on.
			lname = GetConfigurationProperty("LogicalName");

			// Device information is handed to the helper before the trace starts, so the helper
			// has it when StartTrace runs.
			m_objHelper.InitializeDeviceInformation(m_strDeviceCategory,m_strDeviceName,lname);
			// Starts, or keeps off, the trace with the flag, file and byte size worked out above.
			m_objHelper.StartTrace(tr,file,si);

			// The index is taken only after StartTrace, so the Open call is numbered according to
			// the trace mode that was just set.
			long index = GetCallIndex();
			try {
				m_objHelper.CallMethod(index,"Open",null);
				// The inner service is opened only after tracing has been set up, so its Open is
				// the first numbered call of the session.
				m_objInnerService.Open();
				m_objHelper.ReturnFunction(index,"Open",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				// On a failed Open the exception is recorded first and the trace is ended
				// afterwards, so the failure is the last record written.
				m_objHelper.EndTrace();
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの Close メソッドを呼び出してトレースし、トレースを終了します。
		/// </summary>
		public override void Close() {
			long index = GetCallIndex();
			try {
				m_objHelper.CallMethod(index,"Close",null);
				// Close is forwarded to the inner service first.
				m_objInnerService.Close();
				m_objHelper.ReturnFunction(index,"Close",false,null);
				// The trace ends only after the inner Close and its return record have succeeded.
				// If Close throws, the exception is recorded and the trace keeps running.
				m_objHelper.EndTrace();
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの Claim メソッドを呼び出し、トレースします。
		/// </summary>
		public override void Claim(int timeout) { 
			long index = GetCallIndex();
			try {
				m_objHelper.CallMethod(index,"Claim",timeout);
				// The timeout is passed through unchanged; this class does not interpret any
				// timeout value.
				m_objInnerService.Claim(timeout);
				m_objHelper.ReturnFunction(index,"Claim",false,null);
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		/// <summary>
		/// 内部サービスの CheckHealth メソッドを呼び出し、トレースします。
		/// </summary>
		public override string CheckHealth(HealthCheckLevel level) { 
			long index = GetCallIndex();
			try {
				m_objHelper.CallMethod(index,"CheckHealth",level);
				// The level is recorded, then the text from the inner service is recorded and
				// returned unchanged.
				string result = m_objInnerService.CheckHealth(level);
				m_objHelper.ReturnFunction(index,"CheckHealth",true,result);

				return result;
			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}
        #endregion
		#endregion

		#region Event methods

		/// <summary>
		/// 登録された DirectIOEvent ハンドラです。
		/// </summary>
		private event DirectIOEventHandler TraceDirectIOEvent;

		/// <summary>
		/// 登録された StatusUpdateEvent ハンドラです。
		/// </summary>
		private event StatusUpdateEventHandler TraceStatusUpdateEvent;

		/// <summary>
		/// DirectIOEvent の登録と解除です。最初の登録で内部サービスのイベントに接続し、最後の解除で切断します。
		/// </summary>
		public override event DirectIOEventHandler DirectIOEvent {
			add {
				// A null delegate means there are no subscribers yet. Only the first subscription
				// attaches this wrapper's forwarder to the inner service, so the inner event
				// carries one forwarder however many handlers are added here.
				if(TraceDirectIOEvent==null)
					((LineDisplay)m_objInnerService).DirectIOEvent +=new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
				// A handler added twice is stored twice and will be called twice for each event.
				TraceDirectIOEvent+=value;
			}
			remove {	
				// The handler is removed before the check below, so removing the last one lets the
				// inner hook be detached in the same call.
				TraceDirectIOEvent-=value;
				// Once no subscribers remain, the forwarder is detached from the inner service. A
				// new delegate for the same instance and method compares equal to the one attached
				// earlier, so the removal matches it.
				if(TraceDirectIOEvent==null)
				((LineDisplay)m_objInnerService).DirectIOEvent -=new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
			}
		}

		/// <summary>
		/// 内部サービスの DirectIOEvent を受けてトレースし、登録されたハンドラへ転送します。
		/// </summary>
		private void m_objInnerService_DirectIOEvent(object sender,DirectIOEventArgs e) {
			// Events draw their numbers from the same shared counter as calls, so an event record
			// sits in sequence with the calls around it.
			long index = GetCallIndex();
			try { 
				// The event is recorded before any subscriber runs, and EndEvent records it after
				// they all return.
				m_objHelper.FireEvent(index,"DirectIOEvent",e);
				if(TraceDirectIOEvent!=null)
					TraceDirectIOEvent(sender,e);
				// Not reached if a subscriber throws. In that case the event has a FireEvent
				// record and an exception record but no end record.
				m_objHelper.EndEvent(index,"DirectIOEvent",e);
			}catch(Exception ex) {
				m_objHelper.ThrowException(index,ex);
				// An exception from a subscriber is recorded and then thrown back into the inner
				// service's event raising.
				throw ex;
			}
		}

		/// <summary>
		/// StatusUpdateEvent の登録と解除です。最初の登録で内部サービスのイベントに接続し、最後の解除で切断します。
		/// </summary>
		public override event StatusUpdateEventHandler StatusUpdateEvent {
			add {
				// Works the same way as DirectIOEvent: the inner service's event is attached only
				// once, for the first subscriber.
				if(TraceStatusUpdateEvent==null)
					((LineDisplay)m_objInnerService).StatusUpdateEvent +=new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
				// Duplicate handlers are kept, just as for DirectIOEvent.
				TraceStatusUpdateEvent+=value;
			}
			remove {	
				TraceStatusUpdateEvent-=value;
				// Detaches the forwarder when the last subscriber is removed, which relies on the
				// same delegate equality as above.
				if(TraceStatusUpdateEvent==null)
					((LineDisplay)m_objInnerService).StatusUpdateEvent -=new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
				}
		}

		/// <summary>
		/// 内部サービスの StatusUpdateEvent を受けてトレースし、登録されたハンドラへ転送します。
		/// </summary>
		private void m_objInnerService_StatusUpdateEvent(object sender,StatusUpdateEventArgs e) {
			// Status updates are numbered from the shared counter as well.
			long index = GetCallIndex();
			try { 
				// The event arguments are passed to the helper as they are, both before and after
				// the subscribers run.
				m_objHelper.FireEvent(index,"StatusUpdateEvent",e);
				if(TraceStatusUpdateEvent!=null)
					TraceStatusUpdateEvent(sender,e);
				// Skipped if a subscriber throws, just as in the DirectIO forwarder.
				m_objHelper.EndEvent(index,"StatusUpdateEvent",e);
			}catch(Exception ex) {
				m_objHelper.ThrowException(index,ex);
				// The subscriber's exception goes back to the inner service that raised the event.
				throw ex;
			}
		}
		#endregion

		#region LineDisplay Extention Methods

		/// <summary>
		/// 内部サービスの CapCompareFirmwareVersion プロパティを取得し、文字列としてトレースします。
		/// </summary>
		public override bool CapCompareFirmwareVersion { 
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapCompareFirmwareVersion");
					bool result = m_objInnerService.CapCompareFirmwareVersion;
					// Unlike the other bool getters, this one records text: bool.ToString gives
					// "True" or "False". The caller still receives the bool itself.
					string strResult = result.ToString();
					m_objHelper.ReturnFunction(index,"CapCompareFirmwareVersion",true,strResult);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}
		/// <summary>
		/// 内部サービスの CapUpdateFirmware プロパティを取得し、文字列としてトレースします。
		/// </summary>
		public override bool CapUpdateFirmware {
			get {
				long index = GetCallIndex();
				try {
					m_objHelper.CallGetProperty(index,"CapUpdateFirmware");
					bool result = m_objInnerService.CapUpdateFirmware;
					// Converted to text for the record in the same way; the returned value is
					// still the bool.
					string strResult = result.ToString();
					m_objHelper.ReturnFunction(index,"CapUpdateFirmware",true,strResult);

					return result;
				} catch (Exception ex) {
					m_objHelper.ThrowException(index,ex);
					throw ex;
				}
			}
		}

		/// <summary>
		/// 内部サービスの CompareFirmwareVersion メソッドを呼び出し、引数と結果をトレースします。
		/// </summary>
		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName) {
			long index = GetCallIndex();
			try{
				// The firmware file name is recorded on entry.
				m_objHelper.CallMethod(index,"CompareFirmwareVersion",firmwareFileName);
				CompareFirmwareResult result = m_objInnerService.CompareFirmwareVersion(firmwareFileName);
				// The end is recorded with CallEndMethod instead of ReturnFunction, and the file
				// name is recorded again together with the result. The entry and the end can then
				// each be read on their own.
				m_objHelper.CallEndMethod(index,"CompareFirmwareVersion",firmwareFileName,result);

				// The comparison result from the inner service is returned unchanged.
				return result;

			} catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}
		
		/// <summary>
		/// 内部サービスの UpdateFirmware メソッドを呼び出し、トレースします。
		/// </summary>
		public override void UpdateFirmware(string firmwareFileName) { 
			long index = GetCallIndex();
			try { 
				// Recorded on entry in the same way as CompareFirmwareVersion.
				m_objHelper.CallMethod(index,"UpdateFirmware",firmwareFileName);
				// The update runs in the inner service. The wrapper records only its start and its
				// completion, or an exception.
				m_objInnerService.UpdateFirmware(firmwareFileName);
				// CallEndMethod receives the file name only, because UpdateFirmware returns
				// nothing.
				m_objHelper.CallEndMethod(index,"UpdateFirmware",firmwareFileName);
			}catch (Exception ex) {
				m_objHelper.ThrowException(index,ex);
				throw ex;
			}
		}

		#endregion
	}
}
