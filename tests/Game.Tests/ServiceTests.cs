using UnityEngine;
using Xunit;

/// <summary>K2, K3: the player id and the push server, the portal page's answers.</summary>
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

		Kongregate.PurchaseItem("coinpack05");
		Assert.Equal(new[] { "coinpack05" }, PortalPage.Purchases);
		Assert.Contains("purchase failed (coinpack05)", Kongregate.LogText);
		Assert.Empty(Kongregate.Items);
	}
}
