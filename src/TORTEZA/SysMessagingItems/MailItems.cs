/*
 * Holds recurrence settings for weekly, monthly, yearly and custom patterns. Each pattern is a
 * serializable class of independent properties with no validation. The end options NoEndDate,
 * EndAfter and EndBy are separate flags, so nothing here stops more than one being true. Interval
 * and occurrence counts accept any int, including zero and negatives. Each Dispose only sets that
 * class's string fields to null, leaving numbers, flags and enum values as they were, and the
 * object can still be read afterwards.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
	#region Weekly
	[Serializable]
	public class Weekly : IDisposable
	{
		#region Variable Declaration
			/// <summary>
			/// No constructor is declared, so fields start at 0, false or null.
			/// </summary>
			private int m_intInterval;
			private int m_intOccurrence;
			private string m_strRepeatforUnit;
			private string m_strWeekDays;
			/// <summary>
			/// Kept apart from the WeekDays string, so setting one does not update the other.
			/// </summary>
			private int  m_iWeekDaysInNumber;
			private bool m_bNoEndDate;
			private bool m_bRegenerateNewTask;
			private bool m_bEndAfter;
			private bool m_bEndBy;
		#endregion

		#region properties
		public string WeekDays
		{
			get
			{
				return m_strWeekDays;
			}
			set
			{
				m_strWeekDays = value;
			}
		}
		       
		public int Interval
		{
			get
			{
				return m_intInterval;
			}
			set
			{
				m_intInterval = value;
			}
		}

		public int Occurrence
		{
			get
			{
				return m_intOccurrence;
			}
			set
			{
				m_intOccurrence = value;
			}		
		}

		public string RepeatforUnit
		{
			get
			{
				return m_strRepeatforUnit;
			}
			set
			{
				m_strRepeatforUnit = value;
			}
		}

		public bool NoEndDate
		{
			get
			{
				return m_bNoEndDate;
			}
			set
			{
				m_bNoEndDate = value;
			}
		}

		public bool EndAfter
		{
			get
			{
				return m_bEndAfter;
			}
			set
			{
				m_bEndAfter = value;
			}
		}

		public bool EndBy
		{
			get
			{
				return m_bEndBy;
			}
			set
			{
				m_bEndBy = value;
			}
		}

		public bool RegenerateNewTask
		{
			get
			{
				return m_bRegenerateNewTask;
			}
			set
			{
				m_bRegenerateNewTask = value;
			}
			
		}

		public int WeekDaysInNumber
		{
			set
			{
				m_iWeekDaysInNumber = value;
			}
			get
			{
				return m_iWeekDaysInNumber;
			}
		}

		#endregion
		public void Dispose()
		{
			if(this!=null)
			{
				// Only the two string fields are cleared. Interval, Occurrence, WeekDaysInNumber
				// and the flags keep their values.
				m_strRepeatforUnit = null;
				m_strWeekDays = null;
			}
		}
	}
	#endregion Weekly

	#region Monthly
	[Serializable]
	public class Monthly : IDisposable
	{
		#region Variable Declaration
			/// <summary>
			/// Nothing in this class ties this value to which of the other fields are filled.
			/// </summary>
			private RecSubType m_enumRecSub;
			private int m_intInterval;
			private int m_intOccurrence;
			private string m_strRepeatforUnit;
			/// <summary>
			/// Day of month is stored as a string, with no parsing or range check.
			/// </summary>
			private string m_strDayOfMonth;
			private string m_strWeek_Day;
			private bool m_bNoEndDate;
			private bool m_bRegenerateNewTask;
			private bool m_bEndAfter;
			private bool m_bEndBy;
			/// <summary>
			/// Independent of the Week_Day string, like Weekly's pair of weekday fields.
			/// </summary>
			private int m_intWeekDaysInNumber;
			private int m_iWeek;
		#endregion

		#region properties
		public RecSubType RecSubType
		{
			get
			{
				return m_enumRecSub;
			}
			set
			{
				m_enumRecSub = value;
			}
		}
		public int WeekDaysInNumber
		{
			set
			{
				m_intWeekDaysInNumber = value;
			}
			get
			{
				return m_intWeekDaysInNumber;
			}
		}

		public int Interval
		{
			get
			{
				return m_intInterval;
			}
			set
			{
				m_intInterval = value;
			}
		}

		public int Occurrence
		{
			get
			{
				return m_intOccurrence;
			}
			set
			{
				m_intOccurrence = value;
			}		
		}

		public string RepeatforUnit
		{
			get
			{
				return m_strRepeatforUnit;
			}
			set
			{
				m_strRepeatforUnit = value;
			}
		}
		public string DayOfMonth
		{
			get
			{
				return m_strDayOfMonth;
			}
			set
			{
				m_strDayOfMonth = value;
			}
		}

		public string Week_Day
		{
			get
			{
				return m_strWeek_Day;
			}
			set
			{
				m_strWeek_Day = value;
			}
		}

		public bool NoEndDate
		{
			get
			{
				return m_bNoEndDate;
			}
			set
			{
				m_bNoEndDate = value;
			}
		}

		public bool EndAfter
		{
			get
			{
				return m_bEndAfter;
			}
			set
			{
				m_bEndAfter = value;
			}
		}

		public bool EndBy
		{
			get
			{
				return m_bEndBy;
			}
			set
			{
				m_bEndBy = value;
			}
		}

		public bool RegenerateNewTask
		{
			get
			{
				return m_bRegenerateNewTask;
			}
			set
			{
				m_bRegenerateNewTask = value;
			}	
		}

		public int Week
		{
			set
			{
				m_iWeek = value;
			}
			get
			{
				return m_iWeek;
			}
		}
		#endregion
		public void Dispose()
		{
			if(this!=null)
			{
				// Clears the three string fields. Week, WeekDaysInNumber, RecSubType and the
				// counts remain.
				m_strRepeatforUnit = null;
				m_strDayOfMonth = null;
				m_strWeek_Day = null;
			}
		}
	}
	#endregion Monthly

	#region Yearly
	[Serializable]
	public class Yearly : IDisposable
	{
		#region Variable Declaration
			private RecSubType m_enumRecSub;
			private int m_intInterval;
			private int m_intOccurrence;
			private string m_strRepeatforUnit;
			private string m_strDayOfMonth;
			/// <summary>
			/// Yearly uses enums for month, week and weekday where Monthly uses strings and ints.
			/// DayOfMonth is still a string.
			/// </summary>
			private Months m_MonthOfYearEnum;
			private Weeks m_WeekEnum;
			private WeekDays m_WeekDaysEnum;
			private bool m_bNoEndDate;
			private bool m_bRegenerateNewTask;
			private bool m_bEndAfter;
			private bool m_bEndBy;
			/// <summary>
			/// Stored alongside WeekDaysEnum with no link between the two.
			/// </summary>
			private int  m_intWeekDaysInNumber;
		#endregion

		#region properties
		public RecSubType RecSubType
		{
			get
			{
				return m_enumRecSub;
			}
			set
			{
				m_enumRecSub = value;
			}
		}
		public int WeekDaysInNumber
		{
			set
			{
				m_intWeekDaysInNumber = value;
			}
			get
			{
				return m_intWeekDaysInNumber;
			}
		}
		
		public int Interval
		{
			get
			{
				return m_intInterval;
			}
			set
			{
				m_intInterval = value;
			}
		}

		public int Occurrence
		{
			get
			{
				return m_intOccurrence;
			}
			set
			{
				m_intOccurrence = value;
			}		
		}

		public string RepeatforUnit
		{
			get
			{
				return m_strRepeatforUnit;
			}
			set
			{
				m_strRepeatforUnit = value;
			}
		}
		public string DayOfMonth
		{
			get
			{
				return m_strDayOfMonth;
			}
			set
			{
				m_strDayOfMonth = value;
			}
		}

		public Months MonthOfYearEnum
		{
			get
			{
				return m_MonthOfYearEnum;
			}
			set
			{
				m_MonthOfYearEnum = value;
			}
		}

		public Weeks WeekEnum
		{
			get
			{
				return m_WeekEnum;
			}
			set
			{
				m_WeekEnum = value;
			}
		}

		public WeekDays WeekDaysEnum
		{
			get
			{
				return m_WeekDaysEnum;
			}
			set
			{
				m_WeekDaysEnum = value;
			}
		}

		public bool NoEndDate
		{
			get
			{
				return m_bNoEndDate;
			}
			set
			{
				m_bNoEndDate = value;
			}
		}

		public bool EndAfter
		{
			get
			{
				return m_bEndAfter;
			}
			set
			{
				m_bEndAfter = value;
			}
		}

		public bool EndBy
		{
			get
			{
				return m_bEndBy;
			}
			set
			{
				m_bEndBy = value;
			}
		}

		public bool RegenerateNewTask
		{
			get
			{
				return m_bRegenerateNewTask;
			}
			set
			{
				m_bRegenerateNewTask = value;
			}
			
		}

		#endregion
		public void Dispose()
		{
			if(this!=null)
			{
				// Enum, number and flag fields are not reset.
				m_strRepeatforUnit = null;
				m_strDayOfMonth = null;
			}
		}
	}
	#endregion Yearly

	#region Custom
	[Serializable]
	public class Custom : IDisposable
	{
		#region Variable Declaration
		/// <summary>
		/// Start and end dates are kept as strings and never parsed here, so their format is
		/// whatever the caller writes.
		/// </summary>
		private string m_strRepeatStartDates;
		private string m_strRepeatEndDates;
		/// <summary>
		/// A plain int, with no unit or range enforced by this class.
		/// </summary>
		private int m_intDuration;
		#endregion

		#region properties
		public string RepeatStartDates
		{
			get
			{
				return m_strRepeatStartDates;
			}
			set
			{
				m_strRepeatStartDates = value;
			}
		}

		public string RepeatEndDates
		{
			get
			{
				return m_strRepeatEndDates;
			}
			set
			{
				m_strRepeatEndDates = value;
			}
		}

		public int Duration
		{
			get
			{
				return m_intDuration;
			}
			set
			{
				m_intDuration = value;
			}
		}
		#endregion
		public void Dispose()
		{
			if(this!=null)
			{
				// Duration is left unchanged.
				m_strRepeatStartDates = null;
				m_strRepeatEndDates = null;
			}
		}
	}
	#endregion Custom
}
