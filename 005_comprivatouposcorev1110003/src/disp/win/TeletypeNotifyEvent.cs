namespace com.privato.upos.core.v1_11_0003.disp.win
{
	/// <summary>	<para>Definition of TeletypeNotifyHandler delegate.</para>  </summary>
	public delegate void TeletypeNotifyHandler(TeletypeNotifyEvent e);

}
