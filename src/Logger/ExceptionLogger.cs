using System;
using log4net;

namespace Logger
{
	/// <summary>
	/// Writes the program's error, debug and information lines to the log4net logger of the
	/// name it is given.
	/// </summary>
	[Serializable]
	public class ExceptionLogger
	{
		[NonSerialized]
		private ILog m_objLog;
		private readonly string m_strName;

		public ExceptionLogger(string p_strName)
		{
			m_strName = p_strName;
		}

		private ILog Log
		{
			get { return m_objLog ?? (m_objLog = LogManager.GetLogger(m_strName ?? string.Empty)); }
		}

		public void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
		{
			Log.Error(p_strClassName + "." + p_strMethodName, p_objException);
		}

		public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
		{
			Log.Error(p_strClassName + "." + p_strMethodName + ": " + p_strMessage);
		}

		public void LogDebug(string p_strClassName, string p_strMethodName, Exception p_objException)
		{
			Log.Debug(p_strClassName + "." + p_strMethodName, p_objException);
		}

		public void LogInformation(string p_strMessage)
		{
			Log.Info(p_strMessage);
		}
	}
}
