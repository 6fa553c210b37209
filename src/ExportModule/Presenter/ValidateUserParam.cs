using System.Threading;

namespace ExportModule.Presenter
{
	/// <summary>
	/// What the user validation hands to the presenter's worker and gets back from it: the row of
	/// the mailbox table the user is checked for, the result, and the event set when done.
	/// </summary>
	public class ValidateUserParam
	{
		public int m_RowIndex;
		public bool m_blResult;
		public ManualResetEvent m_objDone;
	}
}
