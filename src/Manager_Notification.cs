/*
 * Rebuilds the local notification schedule from scratch. Each call first cancels all pending local
 * notifications. Unless the "StateLocalNoti" preference is above zero, it then schedules reminders
 * at fixed day offsets from 1 to 365. When game data is loaded and the player is logged in, it
 * adds one more at season end.
 */
using UnityEngine;
using SA.Common.Pattern;
using System;

public class Manager_Notification : MonoBehaviour
{
	private static Manager_Notification s_Instance = null;
	public static Manager_Notification instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Manager_Notification)) as Manager_Notification;
			}
			return s_Instance;
		}
	}

	public void RenewNotification(bool ReserveCoin=false)
	{
		UM_NotificationController.Instance.CancelAllLocalNotifications();

		// Skip rescheduling while the local notification flag is set
		int StateLocalNoti = PlayerPrefs.GetInt("StateLocalNoti", 0);
		if (StateLocalNoti > 0)
			return;
		
		// Offsets count from this call, so every RenewNotification restarts the whole ladder of
		// reminders.
		ReserveNotiAfterDays(1);
		ReserveNotiAfterDays(3);
		ReserveNotiAfterDays(7);
		ReserveNotiAfterDays(10);
		ReserveNotiAfterDays(14);
		ReserveNotiAfterDays(21);
		ReserveNotiAfterDays(30);
		ReserveNotiAfterDays(40);
		ReserveNotiAfterDays(50);
		ReserveNotiAfterDays(60);
		ReserveNotiAfterDays(70);
		ReserveNotiAfterDays(100);
		ReserveNotiAfterDays(150);
		ReserveNotiAfterDays(200);
		ReserveNotiAfterDays(250);
		ReserveNotiAfterDays(300);
		ReserveNotiAfterDays(365);

		if(GameData.OnSuccessLoad.get() && GameData.game.OnLogin.get())
		{
			TimeSpan EndTime = GameData.game.SeasonEndTime - GameServerManager.GetCurrentServerTime();
			// A season that has already ended gives a zero or negative span and is skipped.
			if(EndTime.TotalSeconds > 0)
			{
				string Title = Localization.instance.Get("SniperGirls");
				string Content = Localization.instance.Get("LocalNoti_NewSeason");
				UM_NotificationController.Instance.ScheduleLocalNotification(Title, Content, (int)EndTime.TotalSeconds);
			}        
		}
	}

	void ReserveNotiAfterDays(int Days)
	{
		string Title = Localization.instance.Get("SniperGirls");
		// Random.Range with int arguments excludes the upper bound, so the text key is one of
		// "LocalNoti_0", "LocalNoti_1" or "LocalNoti_2".
		string Content = Localization.instance.Get(Mng_Text.CombineString("LocalNoti_", UnityEngine.Random.Range(0, 3).ToString()));
		// Seconds in one day, 86400; for Days 7 the delay is 604800 seconds.
		int TimeSpan = 1*24*60*60;
		int SpenTime = TimeSpan*Days;
		UM_NotificationController.Instance.ScheduleLocalNotification(Title, Content, SpenTime);
	}
}
