using System;
using System.Xml;
using System.Globalization;

namespace LORRITOR.Sitekeeper.Scheduler
{
	/// <summary>
	/// Kind of a schedule trigger, stored as an int in the trigger XML (the console's job queue
	/// grid maps 0-4 to Once, Daily, Weekly, Monthly by date and Monthly by day of week).
	/// </summary>
	public enum TriggerType
	{
		Never		= -1,
		Once		= 0,
		Daily		= 1,
		Weekly		= 2,
		Weeks		= Weekly,
		MonthlyDate	= 3,
		MonthlyDOW	= 4,
	}

	/// <summary>
	/// Week interval of a weekly schedule; the value is the number of weeks between runs.
	/// </summary>
	public enum DaysOfTheWeek
	{
		Once				= 1,
		EveryTwoWeeks		= 2,
		EveryFourWeeks		= 4,
		EveryEightWeeks		= 8,
		EverySixteenWeeks	= 16,
		EveryThirtyTwoWeeks	= 32,
		EverySixtyFourWeeks	= 64,
	}

	/// <summary>
	/// When a job runs: a begin date and start time, an optional end date and stop time, and the
	/// repetition given by the trigger type. A trigger without a begin date starts when its job is
	/// added.
	/// </summary>
	public class ScheduleTrigger : MarshalByRefObject
	{
		#region Fields
		/// <summary>
		/// Times are written as "yyyy/MM/dd HH:mm"; a next run in the year 3000 means never.
		/// </summary>
		public const string TimeFormat = "yyyy/MM/dd HH:mm";
		public static readonly DateTime NeverTime = new DateTime(3000, 1, 1, 0, 0, 0);

		protected TriggerType	_triggerType = TriggerType.Once;
		private bool			_hasBeginDate = false;
		private bool			_hasStartTime = false;
		private bool			_hasEndDate = false;
		private DateTime		_beginDate = DateTime.MinValue;
		private int				_startHour = 0;
		private int				_startMinute = 0;
		private DateTime		_endDate = DateTime.MinValue;
		private int				_stopHour = 23;
		private int				_stopMinute = 59;
		#endregion

		#region Constructors
		public ScheduleTrigger()
		{
		}
		#endregion

		#region Public methods
		public void SetBeginDate(short year, short month, short day)
		{
			_beginDate = new DateTime(year, month, day);
			_hasBeginDate = true;
		}

		public void SetStartTime(short hour, short minute)
		{
			_startHour = hour;
			_startMinute = minute;
			_hasStartTime = true;
		}

		public void SetEndDate(short year, short month, short day)
		{
			_endDate = new DateTime(year, month, day);
			_hasEndDate = true;
		}

		public void SetStopTime(short hour, short minute)
		{
			_stopHour = hour;
			_stopMinute = minute;
		}
		#endregion

		#region Scheduler helpers
		/// <summary>
		/// Fixes a missing begin date or start time to the given moment (the time the job is added).
		/// </summary>
		internal void SetDefaultBegin(DateTime now)
		{
			if (!_hasBeginDate)
			{
				_beginDate = now.Date;
				_hasBeginDate = true;
			}
			if (!_hasStartTime)
			{
				_startHour = now.Hour;
				_startMinute = now.Minute;
				_hasStartTime = true;
			}
		}

		private DateTime Begin
		{
			get
			{
				return _beginDate.Date.AddHours(_startHour).AddMinutes(_startMinute);
			}
		}

		/// <summary>
		/// The k-th run counted from the begin time.
		/// </summary>
		private DateTime Occurrence(int k)
		{
			DateTime begin = Begin;
			switch (_triggerType)
			{
				case TriggerType.Daily:
					return begin.AddDays(k);
				case TriggerType.Weekly:
					return begin.AddDays(7 * k);
				case TriggerType.MonthlyDate:
					return begin.AddMonths(k);
				case TriggerType.MonthlyDOW:
				{
					// The same weekday in the same week of the month as the begin date, e.g. the
					// second Tuesday; a fifth week that a month lacks falls back to its last one.
					int week = (begin.Day - 1) / 7;
					DateTime month = new DateTime(begin.Year, begin.Month, 1).AddMonths(k);
					int first = ((int)begin.DayOfWeek - (int)month.DayOfWeek + 7) % 7;
					int day = first + 7 * week;
					while (day >= DateTime.DaysInMonth(month.Year, month.Month))
					{
						day -= 7;
					}
					return month.AddDays(day).AddHours(_startHour).AddMinutes(_startMinute);
				}
				default:
					return begin;
			}
		}

		/// <summary>
		/// First run at or after 'from' (strictly after it when 'inclusive' is false); NeverTime
		/// when none is left before the end date.
		/// </summary>
		internal DateTime GetNextRunTime(DateTime from, bool inclusive)
		{
			DateTime next = NeverTime;
			if (_triggerType == TriggerType.Once)
			{
				// A one-time trigger runs once, even when its begin time has already passed.
				if (inclusive)
				{
					next = Begin;
				}
			}
			else if (_triggerType != TriggerType.Never)
			{
				for (int k = 0; k < 100000; k++)
				{
					DateTime t = Occurrence(k);
					if (t > from || (inclusive && t == from))
					{
						next = t;
						break;
					}
				}
			}
			if (_hasEndDate && next != NeverTime && next > _endDate.Date.AddHours(_stopHour).AddMinutes(_stopMinute))
			{
				next = NeverTime;
			}
			return next;
		}

		internal void WriteXml(XmlTextWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("ScheduleTrigger");
			xmlWriter.WriteAttributeString("TriggerType", ((int)_triggerType).ToString());
			xmlWriter.WriteAttributeString("BeginTime", Begin.ToString(TimeFormat, CultureInfo.InvariantCulture));
			if (_hasEndDate)
			{
				DateTime end = _endDate.Date.AddHours(_stopHour).AddMinutes(_stopMinute);
				xmlWriter.WriteAttributeString("EndTime", end.ToString(TimeFormat, CultureInfo.InvariantCulture));
			}
			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Rebuilds a trigger from a ScheduleTrigger element written by WriteXml.
		/// </summary>
		internal static ScheduleTrigger FromXml(XmlNode node)
		{
			TriggerType type = (TriggerType)int.Parse(node.Attributes["TriggerType"].Value);
			ScheduleTrigger trigger;
			switch (type)
			{
				case TriggerType.Once:			trigger = new TriggerOnce(); break;
				case TriggerType.Daily:			trigger = new TriggerDaily(); break;
				case TriggerType.Weekly:		trigger = new TriggerWeekly(); break;
				case TriggerType.MonthlyDate:	trigger = new TriggerMonthly(); break;
				case TriggerType.MonthlyDOW:	trigger = new TriggerMonthlyDOW(); break;
				default:						trigger = new ScheduleTrigger(); trigger._triggerType = type; break;
			}
			DateTime begin = ParseTime(node.Attributes["BeginTime"].Value);
			trigger.SetBeginDate((short)begin.Year, (short)begin.Month, (short)begin.Day);
			trigger.SetStartTime((short)begin.Hour, (short)begin.Minute);
			XmlAttribute endAttribute = node.Attributes["EndTime"];
			if (endAttribute != null)
			{
				DateTime end = ParseTime(endAttribute.Value);
				trigger.SetEndDate((short)end.Year, (short)end.Month, (short)end.Day);
				trigger.SetStopTime((short)end.Hour, (short)end.Minute);
			}
			return trigger;
		}

		internal static DateTime ParseTime(string time)
		{
			return DateTime.ParseExact(time, TimeFormat, CultureInfo.InvariantCulture);
		}
		#endregion
	}

	public class TriggerOnce : ScheduleTrigger
	{
		public TriggerOnce()
		{
			_triggerType = TriggerType.Once;
		}
	}

	public class TriggerDaily : ScheduleTrigger
	{
		public TriggerDaily()
		{
			_triggerType = TriggerType.Daily;
		}
	}

	public class TriggerWeekly : ScheduleTrigger
	{
		public TriggerWeekly()
		{
			_triggerType = TriggerType.Weekly;
		}
	}

	public class TriggerMonthly : ScheduleTrigger
	{
		public TriggerMonthly()
		{
			_triggerType = TriggerType.MonthlyDate;
		}
	}

	public class TriggerMonthlyDOW : ScheduleTrigger
	{
		public TriggerMonthlyDOW()
		{
			_triggerType = TriggerType.MonthlyDOW;
		}
	}
}
