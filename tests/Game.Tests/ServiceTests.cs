using UnityEngine;
using Xunit;

/// <summary>The player id and the push server, the portal page's answers.</summary>
public class ServiceTests
{
	[Fact]
	public void PortalPageAnswersGuestAndSignedInUserAndRefusesUnpaidPurchases()
	{
		Play.Boot(1);
		Assert.Equal(1, PortalPage.Stats["initialized"]);
		Assert.True(Kongregate.isConnected);
		Assert.True(Kongregate.IsGuest);
		Assert.Equal("0", Kongregate.UserID);

		PortalPage.SignIn(42, "Perseus", "token42");
		Kongregate.Instance.Initialize();
		Assert.False(Kongregate.IsGuest);
		Assert.Equal("Perseus", Kongregate.UserName);
		Assert.Equal("42", Kongregate.UserID);
		Assert.Equal("token42", Kongregate.GameAuthToken);

		// The developers' portal panel shows the bridge and tries its purchase.
		Application.LoadLevel(MissionScenes.DEV_PORTAL);
		Engine.Run(2);
		Assert.Contains("Connected :)", GUI.Labels);
		Assert.Contains("Items is empty", GUI.Labels);
		Engine.ClickGUI(20f, 100f);
		Engine.Run(1);
		Assert.Equal(new[] { "coinpack05" }, PortalPage.Purchases);
		Assert.Contains("purchase failed (coinpack05)", Kongregate.LogText);
		Assert.Empty(Kongregate.Items);
		// Once the user owns an item, the panel fetches and lists it.
		PortalPage.Items.Add("coinpack05");
		Engine.Run(1);
		Assert.Contains("\t[0] = coinpack05", GUI.Labels);
	}

	/// <summary>Runs frames while the answers of the servers on this machine come, up to five seconds of real time.</summary>
	static bool Wait(System.Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); i++)
		{
			Engine.Frame();
			System.Threading.Thread.Sleep(10);
		}
		return condition();
	}

	[Fact]
	public void AnIdFromThePushServerIsKeptAndReusedByTheNextStart()
	{
		string prefs = System.IO.Path.GetTempFileName();
		try
		{
			// The iCloud reset asks the next menu for a new id.
			MenuScreenManager.ReceiveNewPlayerId = true;
			int registered = PushServer.Registrations.Count;
			Play.Boot(1, prefs);
			Assert.True(Wait(() => PushServer.Registrations.Count > registered));
			string id = PushNotifications.PlayerID;
			Assert.Equal(PushServer.IdsGiven.ToString(), id);
			Assert.Equal(new[] { id, "2", SystemInfo.deviceName }, PushServer.Registrations[registered]);
			Assert.Contains(Engine.ExternalCalls, c => c.StartsWith("Keen.addEvent(\"user_created\""));
			PlayerPrefs.Save();

			Play.IntoRun(2, prefs);
			Assert.Equal(id, PushNotifications.PlayerID);
			System.Threading.Thread.Sleep(300);
			Assert.Equal(registered + 1, PushServer.Registrations.Count);
			Assert.DoesNotContain(Engine.ExternalCalls, c => c.StartsWith("Keen.addEvent(\"user_created\""));
		}
		finally
		{
			System.IO.File.Delete(prefs);
		}
	}

	[Fact]
	public void WithThePushServerDownTheGameMakesItsOwnId()
	{
		MenuScreenManager.ReceiveNewPlayerId = true;
		Engine.Echo = false;
		Host.Start(null);
		PushServer.Stop();
		Assert.True(Wait(() => !string.IsNullOrEmpty(PushNotifications.PlayerID)));
		Assert.StartsWith(SystemInfo.deviceUniqueIdentifier + "-", PushNotifications.PlayerID);
		Assert.Contains(Engine.Log, l => l.Contains("Try another again"));
		Assert.Contains(Engine.ExternalCalls, c => c.StartsWith("Keen.addEvent(\"user_created\""));
	}
}
