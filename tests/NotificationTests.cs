/*
 * Schedules four notifications through both instance and static calls, then checks each entry's
 * delay, repeat flag, repeat interval and id in NotificationManager.Scheduled, and that CancelAll
 * empties the list.
 */
using System.Linq;
using SimpleLocalNotification;
using SimpleLocalNotifications;
using Xunit;

public class NotificationTests
{
	[Fact]
	public void EachScheduleReachesTheDeviceAndCancelAllClearsIt()
	{
		// Clears entries left by earlier runs so that the four expected entries match by position.
		LocalNotifications.CancelAll();
		LocalNotifications notifications = new LocalNotifications();
		notifications.ScheduleSimple(2, "Race", "Come back");
		// The same call with true and with false must each add its own entry, both with a one-hour
		// delay but with different repeat intervals.
		LocalNotifications.SchedulewithCallBack(1, "Bonus", "Coins wait", true);
		LocalNotifications.SchedulewithCallBack(1, "Bonus", "Coins wait", false);
		// Expected as a 24-hour delay (86400 s) and a 12-hour repeat interval (43200 s).
		notifications.ScheduleRepeatingNotification(24, 12, "Daily", "Ride again");
		var scheduled = NotificationManager.Scheduled;
		Assert.Equal(new double[] { 7200, 3600, 3600, 86400 }, scheduled.Select(n => n.Delay.TotalSeconds));
		Assert.Equal(new[] { false, false, false, true }, scheduled.Select(n => n.Repeat));
		Assert.Equal(new double[] { 0, 10, 3600.0 * 3600, 43200 }, scheduled.Select(n => n.RepeatInterval.TotalSeconds));
		Assert.Equal(4, scheduled.Select(n => n.Id).Distinct().Count());
		LocalNotifications.CancelAll();
		Assert.Empty(NotificationManager.Scheduled);
	}
}
