using System.Collections;
using com.privato.upos.pntr.state;

namespace com.privato.upos.check
{
	/// <summary> State of a printer with a check scanner (the main state its device-information file
	/// names): the printer's state, and the check mechanism's (GetCheckSelect), which follows the
	/// service's requests and the check sensor that the ASB tells.
	/// </summary>
	/// <remarks>
	/// Standby (1100) waits for nothing; wait for insertion (1130) becomes check set (1131) when a
	/// check is in; scanning (1132), prescan (1133) and eject (1134) become standby when the check
	/// has left (a scanned check passes through); -1 is unknown until the sensor tells. The
	/// arrival and leaving of a check are told to the listeners of NOTIFY_SLIP as StateEvents of
	/// type EVENT_SLIP (state 1 the front side faces the scanner, -1 out).
	/// </remarks>
	public class CheckScannerState : PrinterState, BaseCheckState
	{
		/// <summary> Notify type and event type of the check's arriving and leaving</summary>
		public const int NOTIFY_SLIP = 32;
		public const int EVENT_SLIP = 2;

		/// <summary> ASB bit: a check is in (bit 0 of the fourth byte)</summary>
		public const int ASB_CHECK = 0x00000001;

		/// <summary> Check states</summary>
		public const int CHECK_NONE = -1;
		public const int CHECK_STANDBY = 1100;
		public const int CHECK_INSERT_WAIT = 1130;
		public const int CHECK_SLIP_SET = 1131;

		/// <summary> Form control modes: begin and end insertion, begin and end removal</summary>
		public const int FORM_INSERT = 1;
		public const int FORM_INSERT_END = 2;
		public const int FORM_EJECT = 3;
		public const int FORM_EJECT_END = 4;

		/// <summary> Station of ConfirmCondition that confirms the cover and the check for the form
		/// control mode</summary>
		public const int CONFIRM_COVER_AND_SLIP = 5;

		/// <summary> State error codes: the condition does not allow it, the cover is open</summary>
		private const int STATE_FAILURE = 1;
		private const int EXT_COVER_OPEN = 1024;

		protected int m_iCheckSelect = CHECK_STANDBY;
		protected int m_iCheckMode;
		/// <summary> The sensor tells a check is in</summary>
		protected bool m_bCheck;

		private ArrayList m_vSlipListeners = new ArrayList();

		public virtual int GetCheckSelect()
		{
			return m_iCheckSelect;
		}

		/// <summary> Sets the check state; waiting for a check that is in already sets it at once</summary>
		public virtual void SetCheckSelect(int iCheckSelect)
		{
			lock (this)
			{
				m_iCheckSelect = (iCheckSelect == CHECK_INSERT_WAIT && m_bCheck) ? CHECK_SLIP_SET : iCheckSelect;
			}
		}

		/// <summary> Scan function of the station in use (1 check, 2 card)</summary>
		public virtual int GetCheckMode()
		{
			return m_iCheckMode;
		}

		public virtual void SetCheckMode(int iCheckMode)
		{
			m_iCheckMode = iCheckMode;
		}

		/// <summary> Whether the check has left the scanner</summary>
		public override bool IsRemovalSuccess()
		{
			return !m_bCheck;
		}

		/// <summary> For CONFIRM_COVER_AND_SLIP: throws when the cover is open or the check state does
		/// not allow the form control mode; a removal ends a wait for insertion. Otherwise as the
		/// printer.</summary>
		public override void ConfirmCondition(int iStation)
		{
			if (iStation != CONFIRM_COVER_AND_SLIP)
			{
				base.ConfirmCondition(iStation);
				return;
			}
			lock (this)
			{
				ConfirmOffline();
				if (m_objPropStruct.GetCoverOpen())
				{
					throw new PrinterStateException(STATE_FAILURE, EXT_COVER_OPEN, "The cover is open.");
				}
				if (m_iCheckSelect == CHECK_NONE)
				{
					m_iCheckSelect = m_bCheck ? CHECK_SLIP_SET : CHECK_STANDBY;
				}
				bool bAllowed;
				switch (m_iFormControlMode)
				{
					case FORM_INSERT:
						bAllowed = m_iCheckSelect == CHECK_STANDBY || m_iCheckSelect == CHECK_INSERT_WAIT || m_iCheckSelect == CHECK_SLIP_SET;
						break;
					case FORM_INSERT_END:
						bAllowed = m_iCheckSelect == CHECK_SLIP_SET;
						break;
					case FORM_EJECT:
						bAllowed = m_bCheck || m_iCheckSelect == CHECK_INSERT_WAIT;
						if (m_iCheckSelect == CHECK_INSERT_WAIT)
						{
							m_iCheckSelect = CHECK_STANDBY;
						}
						break;
					case FORM_EJECT_END:
						bAllowed = m_iCheckSelect == CHECK_STANDBY;
						break;
					default:
						bAllowed = true;
						break;
				}
				if (!bAllowed)
				{
					throw new PrinterStateException(STATE_FAILURE, "It cannot be executed under the current condition of the check.");
				}
			}
		}

		/// <summary> Takes an ASB: the printer's state and the check sensor</summary>
		public override void AnalyzeASB(int iASB)
		{
			base.AnalyzeASB(iASB);
			bool bCheck = (iASB & ASB_CHECK) != 0;
			UpdateState[] aobjListeners;
			lock (this)
			{
				if (bCheck == m_bCheck)
				{
					return;
				}
				m_bCheck = bCheck;
				if (bCheck && (m_iCheckSelect == CHECK_INSERT_WAIT || m_iCheckSelect == CHECK_NONE))
				{
					m_iCheckSelect = CHECK_SLIP_SET;
				}
				else if (!bCheck && m_iCheckSelect != CHECK_INSERT_WAIT)
				{
					m_iCheckSelect = CHECK_STANDBY;
				}
			}
			lock (m_vSlipListeners)
			{
				aobjListeners = (UpdateState[]) m_vSlipListeners.ToArray(typeof(UpdateState));
			}
			foreach (UpdateState objListener in aobjListeners)
			{
				objListener(new StateEvent(EVENT_SLIP, bCheck ? 1 : -1));
			}
		}

		/// <summary> Tells one listener the current state: the printer's, and a check that is in</summary>
		public override void NotifyStatusUpdate(UpdateState objListener)
		{
			base.NotifyStatusUpdate(objListener);
			if (m_bCheck)
			{
				objListener(new StateEvent(EVENT_SLIP, 1));
			}
		}

		/// <summary> Adds a listener; one of NOTIFY_SLIP also hears the check's arriving and leaving</summary>
		public override void AddStateListener(UpdateState objListener, int iNotifyType, int iPriority)
		{
			base.AddStateListener(objListener, iNotifyType, iPriority);
			lock (m_vSlipListeners)
			{
				m_vSlipListeners.Remove(objListener);
				if ((iNotifyType & NOTIFY_SLIP) != 0)
				{
					m_vSlipListeners.Add(objListener);
				}
			}
		}

		public override void RemoveStateListener(UpdateState objListener)
		{
			base.RemoveStateListener(objListener);
			lock (m_vSlipListeners)
			{
				m_vSlipListeners.Remove(objListener);
			}
		}
	}
}
