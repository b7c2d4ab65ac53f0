namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// OutputRunner controls output EJournal actions.
	/// This class implement common parts of processing Output EJournal actions.
	/// </summary>
	public abstract class OutputRunner : CommonRunner
	{
	}
}
