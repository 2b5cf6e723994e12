/*
 * Holds a local time of day: Now takes a snapshot of System.DateTime.Now, and Update overwrites
 * the fields in place. minutes24 counts minutes since midnight, from 0 to 1439, so 13:05 gives
 * 785.
 */
using UnityEngine;

namespace DALRIREL{
public class DateTime {
	
	public int second;
	public int minute;
	public int hour;
	public int minutes24;
	
	public DateTime(int hour_, int minute_, int second_  ) {
		second = second_;
		minute = minute_;
		hour = hour_;
		minutes24 = minute + hour * 60;
	}
	
	public static DateTime Now() {
		System.DateTime now = System.DateTime.Now;
		DateTime date = new DateTime(now.Hour, now.Minute, now.Second);
		return date;
	}
	
	public void Update() {
		System.DateTime now = System.DateTime.Now;
		hour = now.Hour;
		minute = now.Minute;
		second = now.Second;
		minutes24 = minute + hour * 60;
	}
}
	}
