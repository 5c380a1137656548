// The PELTARO framework's jobs, run through the start with the Android and portal stand-ins, then the rules they rest
// on: the dispatcher's targets and skips, the licence results by channel, the purchase log's states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Android;
using Host;
using PELTARO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Facts boot sample scenes by name and drive them with send and press commands; where a server
	/// is needed, the portal records every request and purchase log.
	/// </summary>
	public class PeltaroTests
	{
		/// <summary>
		/// The client id of these runs; Logs keeps only entries from it.
		/// </summary>
		const string TestUser = "PELTARO-TEST-USER-ID";

		// The portal stand-in in this process on a free loopback port, with UNIWEB_HOSTS pointing the code's host names
		// at it; not started when `up` is false (a server that is down).
		sealed class Served : IDisposable
		{
			internal readonly Portal.Server server;
			/// <summary>
			/// Collects one line per request the server served, for Count to search.
			/// </summary>
			internal readonly StringWriter requests = new StringWriter();

			internal Served(bool up = true, int port = 0)
			{
				// Port 0 lets the server choose one, so the hosts variable is built from
				// server.port after construction; it is set even when the server is down, so the
				// code's hosts still lead to this port.
				server = new Portal.Server(port, requests);
				if (up)
					server.Start();
				Environment.SetEnvironmentVariable("UNIWEB_HOSTS", "portal.example=127.0.0.1:" + server.port + ",verify.example=127.0.0.1:" + server.port);
			}

			internal int Count(string request)
			{
				// Counts the recorded lines that contain the text, such as a request with its
				// status.
				return requests.ToString().Split('\n').Count(l => l.Contains(request));
			}

			// What the purchase logs of that sku said, state by state (the states are IAPSTATE numbers).
			internal List<JsonObject> Logs(string sku)
			{
				List<JsonObject> found = new List<JsonObject>();
				foreach (JsonObject log in server.Logs())
				{
					// purchasedata holds its own JSON as a string, so it is parsed a second time
					// before its sku is read.
					JsonObject data = JsonNode.Parse((string)log["purchasedata"]).AsObject();
					if ((string)data["sku"] == sku && (string)log["clientid"] == TestUser)
						found.Add(data);
				}
				return found;
			}

			public void Dispose()
			{
				server.Stop();
				// Clearing the variable keeps later tests from reaching a stopped server's port.
				Environment.SetEnvironmentVariable("UNIWEB_HOSTS", null);
			}
		}

		static int Count(string text, string part)
		{
			// Counts output lines containing part, so repeated messages are counted rather than
			// merely found.
			return text.Split('\n').Count(l => l.Contains(part));
		}

		[Fact]
		public void AnalyticsReachTheActiveDummyProvider()
		{
			Session menu = Session.Started();
			Assert.Contains("GA: place holder sdk start a session.", menu.output.ToString());
			// On the menu, GALog8 with 5 logs an iapJob event.
			Assert.Contains("GA: place holder sdk log event, name = iapJob", menu.Run("send \"UI Root\" GALog8 5"));
			Session s = new Session().Boot("GATest");
			string log = s.Run("send GATest GALog", "send GATest GATransactionLog", "send GATest GAExceptionLog", "send GATest EndSession", "send GATest StartSession");
			Assert.Contains("GA: place holder sdk log event, name = TestEvent", log);
			Assert.Contains("GA: place holder sdk log transaction transId:transIDTest sku:com.peltaro.test.item.01 price:10 currencyCode:CNY", log);
			Assert.Contains("GA: place holder sdk log execption isFatal:False desc:ExceptionTest", log);
			Assert.Contains("GA: place holder sdk end a session.", log);
			Assert.Contains("GA: place holder sdk start a session.", log);
			// Two AutoLog sends 4.1 seconds apart must give exactly two TestEvent lines.
			Assert.Equal(2, Count(s.Run("send GATest AutoLog", "wait 4.1", "send GATest AutoLog", "wait 4"), "name = TestEvent"));

			AnalyticsManager.instance.SetActive("DummyGASDKInfo", false);
			// After the dummy provider is set inactive, none of the three calls prints a line with
			// GA.
			Assert.DoesNotContain("GA:", s.Run("send GATest GALog", "send GATest GATransactionLog", "send GATest StartSession"));
		}

		[Fact]
		public void RemoteConfigIsFetchedThenCachedAndRefreshed()
		{
			string data;
			using (Served portal = new Served())
			{
				Session first = Session.Started();
				data = first.data;
				// The first start fetches the config once with status 200 and caches it, shop3
				// included.
				Assert.Contains("FrameworkConfig new cache:", first.output.ToString());
				Assert.Contains("com.peltaro.frameworks.shop3", PlayerPrefs.GetString("PELTARO.FrameworkConfig.NewCache"));
				Assert.Equal(1, portal.Count("GET /config/framework-iOS.json -> 200"));

				Session next = Session.Started(data);
				// A second start from the same data reads IAPManager_ProductInfo from the config
				// and fetches again, writing a new cache.
				Assert.NotNull(FrameworkConfig.GetFrameworkConfig().Property("IAPManager_ProductInfo"));
				Assert.Equal(2, portal.Count("GET /config/framework-iOS.json -> 200"));
				Assert.Contains("FrameworkConfig new cache:", next.output.ToString());
			}
			using (new Served(up: false))
			{
				Session down = Session.Started(data);
				// With the server down the fetch reports status 0, no new cache key is written,
				// and the menu still comes up.
				Assert.Contains("_FetchConfigureMeta reponse status:0", down.output.ToString());
				Assert.False(PlayerPrefs.HasKey("PELTARO.FrameworkConfig.NewCache"));
				Assert.Contains("Start [on]", down.Run("show"));
			}
		}

		[Fact]
		public void DeviceIdIsMadeOnceAndKeptAcrossStarts()
		{
			Session s = Session.Started();
			// The device id is a GUID, made once, and the same value is the header's userid; a
			// second start from the same data keeps it.
			string id = ReinstallPersistent.GetValue("deviceid");
			Assert.True(Guid.TryParse(id, out _));
			Assert.Equal(id, ServiceHelper.GetHeaderInfo().userid);
			Session.Started(s.data);
			Assert.Equal(id, DeviceID.GetDeviceID());
			Assert.Equal(id, ServiceHelper.GetHeaderInfo().userid);
		}

		[Fact]
		public void UnpaidPurchasesGoToTheVerifierAndGrantNothing()
		{
			using (Served portal = new Served())
			{
				Session s = new Session().Boot("IAPTest");
				string log = s.Run("send IAPTest InitGiftPack1", "send IAPTest BuyButtonClicked", "send IAPTest GetUnProcessed", "send IAPTest GetAllPurchase", "wait 0.1");
				IAPManager.instance.MakePurchaseProcessed(new List<string>(), (result, user) => Debug.Log("processed: " + result));
				log += s.Run("wait 0.1");
				// With no deal recorded, only the start log with state 0 arrives; each query
				// answers an empty list, three in all; processing an empty list still returns OK,
				// and nothing is granted.
				JsonObject start = Assert.Single(portal.Logs("com.peltaro.frameworks.shop1"));
				Assert.Equal(0, (int)start["state"]);
				Assert.Equal(1, portal.Count("POST /IAP_Query -> 200"));
				Assert.Equal(1, portal.Count("POST /IAP_QueryAll -> 200"));
				Assert.Contains("processed: OK", log);
				Assert.Equal(3, Count(log, "[]"));
				Assert.DoesNotContain("IAP TransactionID", log);
				Assert.DoesNotContain("SDK:", log);
			}
		}

		[Fact]
		public void LicenceCheckAtBootQuitsOnARefusalAndGoesOnWithoutAnAnswer()
		{
			Session s = Session.Started();
			// With no licence provider turned on, the boot goes on to the menu without asking to
			// quit.
			Assert.False(Engine.quitRequested);
			s.Run("wait 1");
			Assert.Equal(Scenes.Menu, Engine.loadedScene);

			s = new Session();
			// Each of the two licence providers, turned on alone before Boot, refuses, and the
			// boot asks to quit.
			AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.TapTapAnticrackSDKInfo).IsActive = true;
			s.Boot();
			Assert.True(Engine.quitRequested);

			s = new Session();
			AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.GooglePlayAnticrackSDKInfo).IsActive = true;
			s.Boot();
			Assert.True(Engine.quitRequested);

			s = new Session().Boot("AnticrackTest");
			Assert.Contains("OnGUI [StartCheck]", s.Run("show"));
			// In the licence sample the results go to the sample's own handler, which logs Fail
			// and GoToStore without asking to quit.
			string log = s.Run("press StartCheck", "wait 0.1");
			Assert.Contains("Fail", log);
			Assert.Contains("GoToStore", log);
			Assert.False(Engine.quitRequested);
		}

		[Fact]
		public void NotificationsAreScheduledOnTheAlarmAndCleared()
		{
			Session s = new Session().Boot("LocalNotificationTest");
			s.Run("press \"send notification\"");
			// Sending schedules one alarm 10 seconds out with the test title and text; clearing
			// empties the list and records one cancel.
			PELTARONotifyAlarm.Alarm alarm = Assert.Single(PELTARONotifyAlarm.alarms);
			Assert.Equal(10, alarm.seconds);
			Assert.Equal("test", alarm.title);
			Assert.Equal("test msg", alarm.text);
			Assert.Contains("[localnotification] clear notification", s.Run("press \"clear notification\""));
			Assert.Empty(PELTARONotifyAlarm.alarms);
			Assert.Single(PELTARONotifyAlarm.cancelled);
		}

		[Fact]
		public void QrLaunchLinkAndLocaleComeBack()
		{
			Session s = new Session().Boot("qrlaunchTest");
			// With no launch link the sample shows null, and a link set before Boot comes back as
			// it was given.
			Assert.True(QRLaunchActivity.started);
			Assert.Contains("OnGUI \"null\"", s.Run("show"));

			s = new Session();
			QRLaunchActivity.launchUrl = "peltaro://qrlaunch?code=42";
			s.Boot("qrlaunchTest");
			Assert.Contains("OnGUI \"peltaro://qrlaunch?code=42\"", s.Run("show"));

			CultureInfo culture = CultureInfo.CurrentCulture;
			// The culture is switched to pt-BR for the locale data and restored in finally, so
			// other tests keep their own.
			CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
			try
			{
				s = new Session().Boot("SupplementarySample");
				LocaleInfoData locale = LocaleInfo.instance.GetLocaleData();
				Assert.Equal("BR", locale.Country);
				Assert.Equal("pt", locale.Language);
				Assert.Equal("pt_BR", locale.Identifier);
				Assert.Contains("OnGUI \"Country:BR\"", s.Run("show"));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void RatingSaysWhichStorePageItOpened()
		{
			Session s = Session.Started();
			Assert.DoesNotContain("Load AppId Error", s.output.ToString());
			PELTARORatingInterface.LaunchRating();
			// LaunchRating opens the store page named by this build's app id, which loaded without
			// error at boot.
			Assert.Equal("Google Play: com.example.game", RatingSupplementarySDK.openedPage);
		}

		[Fact]
		public void DebugConsoleAssignsAndLogsIntoTheCallersTable()
		{
			Hashtable table = new Hashtable();
			// Parse adds a line to table["log"] for each statement: a known static gives name,
			// value and type, while an unknown type and a member it lacks each give can't find.
			PELTAROCommandorCS.Parse("var channel = GameChannelManager.currentChannel;", ref table);
			PELTAROCommandorCS.Parse("var other = Nowhere.field;", ref table);
			PELTAROCommandorCS.Parse("var going = GameController.going;", ref table);
			Assert.Equal(new List<string> { "channel  " + GameChannelManager.currentChannel + ":PELTARO.GameChannel", "can't find: Nowhere", "can't find: going" }, table["log"]);
		}

		[Fact]
		public void DispatcherCallsActiveTargetedProvidersAndSkipsMissingOrMismatchedHandlers()
		{
			Session s = new Session().Boot("GATest");
			// The set passed to LogEvent names providers to leave out: the event that leaves out
			// the dummy is never printed, and the one that leaves out another provider is.
			AnalyticsManager.instance.LogEvent("ExceptDummy", new HashSet<GASDKEnum> { GASDKEnum.DummyGASDKInfo });
			AnalyticsManager.instance.LogEvent("ExceptGoogle", new HashSet<GASDKEnum> { GASDKEnum.GoogleGASDKInfo });
			// With two more providers active, the event with data and the transaction still reach
			// the dummy; Init reports only the Firebase info as failed, and no handler throws.
			AnalyticsManager.instance.SetActive("AdjustGASDKInfo", true);
			AnalyticsManager.instance.SetActive("FirebaseGASDKInfo", true);
			AnalyticsManager.instance.LogEventWithData("Mismatched", "c", "l", 1);
			AnalyticsManager.instance.LogTransaction("t", "sku", 1f, "CNY");
			List<string> inits = new List<string>();
			AnalyticsManager.instance.Init(new Hashtable(), (info, result, table) => inits.Add(info.Name + (result == ResultEnum.Ok ? " Ok" : " Failed")));
			AnticrackManager.instance.StartCheck();
			string log = s.output.ToString();
			Assert.DoesNotContain("name = ExceptDummy", log);
			Assert.Contains("name = ExceptGoogle", log);
			Assert.Contains("name = Mismatched", log);
			Assert.Contains("transId:t sku:sku", log);
			Assert.Equal(new List<string> { "FirebaseGASDKInfo Failed" }, inits);
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void LicenceResultsByChannel()
		{
			// Every channel is booted with the server down and one licence provider on; the
			// channel is restored in finally.
			GameChannel kept = GameChannelManager.currentChannel;
			using (new Served(up: false))
			{
				try
				{
					foreach (GameChannel channel in Enum.GetValues(typeof(GameChannel)))
					{
						GameChannelManager.currentChannel = channel;
						Session s = new Session();
						PlayerPrefs.SetString("Language", "CN");
						AnticrackManager.instance.GetSDKInfo(AnticrackSDKEnum.TapTapAnticrackSDKInfo).IsActive = true;
						s.Boot();
						// A refusal at boot asks to quit on every channel but GameChannel.UC,
						// which stays in Boot with time stopped.
						Assert.Equal(channel != GameChannel.UC, Engine.quitRequested);
						if (channel == GameChannel.UC)
						{
							Assert.Equal(Scenes.Boot, Engine.loadedScene);
							Assert.Equal(0f, Time.timeScale);
						}
						// Each failing state quits on every other channel too, but not on
						// GameChannel.UC.
						foreach (AnticrackState state in new[] { AnticrackState.Fail, AnticrackState.NotAvailable, AnticrackState.Retry, AnticrackState.GoToStore })
						{
							Session.Started();
							AnticrackManager.instance.crackHandler(null, state, "");
							Assert.Equal(channel != GameChannel.UC, Engine.quitRequested);
						}
						Session.Started();
						Time.timeScale = 0f;
						// Valid never quits and brings timeScale back to 1 from 0.
						AnticrackManager.instance.crackHandler(null, AnticrackState.Valid, "");
						Assert.False(Engine.quitRequested);
						Assert.Equal(1f, Time.timeScale);
					}
				}
				finally
				{
					GameChannelManager.currentChannel = kept;
				}
			}
		}

		[Fact]
		public void PurchaseLogGoesFromStartToEndAndIsResentAndKept()
		{
			int port;
			Session s;
			using (Served portal = new Served())
			{
				// The port is kept so that the second server listens where the logger will resend.
				port = portal.server.port;
				s = new Session().Boot("IAPTest");
				s.Run("send IAPTest InitGiftPack1", "send IAPTest BuyButtonClicked");
				// Recording deal T-1 makes it show as unprocessed; marking it processed sends the
				// final log.
				portal.server.RecordDeal(TestUser, "T-1", "com.peltaro.frameworks.shop1*1");
				Assert.Contains("{\"TransactionID\":\"T-1\",\"PayItem\":\"com.peltaro.frameworks.shop1*1\"}", s.Run("send IAPTest GetUnProcessed"));
				IAPManager.instance.MakePurchaseProcessed(new List<string> { "T-1" }, null);
				s.Run("wait 0.1");
				// Each state goes in its own request, so the server may take them in either order.
				List<JsonObject> logs = portal.Logs("com.peltaro.frameworks.shop1").OrderBy(l => (int)l["state"]).ToList();
				// Sorted, the logged states must be exactly 0, 3 and 4, and the last one carries
				// T-1.
				Assert.Equal(new[] { 0, 3, 4 }, logs.Select(l => (int)l["state"]));
				Assert.Equal("T-1", (string)logs.Last()["transactionid"]);
				Assert.Contains("\"TransactionID\":\"T-1\"", s.Run("send IAPTest GetAllPurchase"));
			}
			// The second purchase is made with the server stopped, so its log can't be delivered
			// yet.
			s.Run("send IAPTest BuyAnotherButtonClicked", "wait 0.1");
			using (Served portal = new Served(port: port))
			{
				// On the same port nothing arrives at once; within 10.5 seconds the resend
				// delivers one log with state 0.
				Assert.Empty(portal.Logs("com.peltaro.frameworks.shop3"));
				s.Run("wait 10.5");
				Assert.Equal(0, (int)Assert.Single(portal.Logs("com.peltaro.frameworks.shop3"))["state"]);
				s.Run("wait 30");
				// After 30 seconds more the kept cache still holds shop3, but not T-1.
				string kept = ReinstallPersistent.GetValue("IAPLoggerCache");
				Assert.Contains("com.peltaro.frameworks.shop3", kept);
				Assert.DoesNotContain("T-1", kept);
			}
		}
	}
}
