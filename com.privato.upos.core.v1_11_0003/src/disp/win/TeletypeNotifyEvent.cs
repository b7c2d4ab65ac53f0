namespace com.privato.upos.disp.win
{
	/// <summary>	<para>Definition of TeletypeNotifyHandler delegate.</para>  </summary>
	public delegate void TeletypeNotifyHandler(TeletypeNotifyEvent e);

}
