/// <summary>
/// Runs a callback once, the first time checkTrigger is given a time at or past the stored hour and
/// minutes.
/// </summary>
public class TimeTrigger
	{
		public delegate void Trigger();
		
		private int hour;
		private int minutes;
		private Trigger trigger;
		private bool triggered;
		
		public TimeTrigger (int hour, int minutes, Trigger trigger)
		{
			this.hour = hour;
			this.minutes = minutes;
			this.trigger = trigger;
		}
		
		public void checkTrigger (int hour, int minutes)
		{
			if(!triggered)
			{
				// Reached when the hour is later, or the same hour with equal or later minutes; a
				// target of 8:24 fires at 9:05 or at 8:24.
				if(hour > this.hour || (hour == this.hour && minutes >= this.minutes))
				{
					trigger ();
					triggered = true;
				}
			}
		}
		
		public void SetTimeTrigger (int hour, int minutes, Trigger trigger)
		{
			this.hour = hour;
			this.minutes = minutes;
			this.trigger = trigger;
		}
	}
