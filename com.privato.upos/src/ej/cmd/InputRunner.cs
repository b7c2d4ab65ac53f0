namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// InputRunner controls input EJournal actions, the queries that bring the journal's
	/// content to the application. ClearInput stops them.
	/// </summary>
	public abstract class InputRunner : CommonRunner
	{
	}
}
