/*
 * Checks the SocialPlatform wrapper against the JalsatoService double. Each test seeds the
 * service's tables, calls a platform method with success and failure callbacks, and asserts on
 * what the callbacks captured and what the service recorded. Results are read right after each
 * call, so the tests expect callbacks to run before the call returns. JalsatoTests resets Engine
 * and the service and logs in before every test, and SocialPlatformTests does the same with app
 * credentials. PluginExampleTests drives the rate-me and share-dialog examples.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsato;
using Java.Jalsato;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	public class JalsatoTests
	{
		readonly SocialPlatform platform = new SocialPlatform();

		/// <summary>
		/// xUnit builds a new instance for each test, so this reset and login run before every
		/// test. The service is reset before Initialize so that no seeded data carries over.
		/// </summary>
		public JalsatoTests()
		{
			Engine.Reset();
			JalsatoService.Reset();
			platform.Initialize();
			platform.Login(null);
		}

		[Fact]
		public void L1_AchievementUnlockedIsLoadedAsCompleted()
		{
			JalsatoService.Achievements["first-catch"] = new AchievementData { title = "First catch", points = 10 };
			Jalsato.Achievement achievement = null;
			// A fresh achievement loads as not completed; after 100 percent is reported, a second
			// load shows it completed, so the report reached the service.
			platform.LoadAchievements(list => achievement = (Jalsato.Achievement)list[0]);
			Assert.False(achievement.completed);
			achievement.percentCompleted = 100;
			bool? reported = null;
			achievement.ReportProgress(ok => reported = ok);
			Assert.True(reported);
			IAchievement[] loaded = null;
			platform.LoadAchievements(list => loaded = list);
			Assert.Equal("first-catch", loaded[0].id);
			Assert.True(loaded[0].completed);
		}

		[Fact]
		public void L2_DescriptionsAndIconLoad()
		{
			JalsatoService.Achievements["first-catch"] = new AchievementData { title = "First catch", achievedDescription = "Caught one", points = 10 };
			IAchievementDescription[] descriptions = null;
			platform.LoadAchievementDescriptions(list => descriptions = list);
			Assert.Equal("First catch", descriptions[0].title);
			Assert.Equal(10, descriptions[0].points);
			bool? icon = null;
			((AchievementDescription)descriptions[0]).LoadIcon(ok => icon = ok);
			Assert.True(icon);
			Assert.NotNull(descriptions[0].image);
		}

		[Fact]
		public void L3_FriendCodeRequestedThenVerifiedAndDeleted()
		{
			Code code = null;
			platform.RequestCode("2027-01-01", c => code = c, null);
			// The expiry passed in comes back unchanged on the code.
			Assert.Equal("2027-01-01", code.expireTime);
			bool verified = false;
			platform.VerifyCode(code.code, ok => verified = ok, null);
			Assert.True(verified);
			platform.DeleteCode(null, null);
			string failure = null;
			// After DeleteCode, verifying the same code reaches only the failure callback, with
			// "invalid code".
			platform.VerifyCode(code.code, null, message => failure = message);
			Assert.Equal("invalid code", failure);
		}

		[Fact]
		public void L4_DashboardLaunchCarriesModeAndJson()
		{
			Hashtable parameters = new Hashtable { { Dashboard.KeyMode, Dashboard.ModeRankingList }, { Dashboard.KeyUserId, "1" } };
			platform.LaunchDashboard(parameters);
			// The mode key becomes launch mode 2 and stays out of the JSON; only the user id is
			// written there, as a string.
			Assert.Equal(2, JalsatoService.LastLaunchMode);
			Assert.Equal("{\"user_id\":\"1\"}", JalsatoService.LastLaunchJson);
		}

		[Fact]
		public void L5_ScoreReportedIsLoadedBackAndPaymentIsUnpaid()
		{
			JalsatoService.Leaderboards["1620"] = "High scores";
			bool reported = false;
			new Score("1620", 4200).ReportScore(ok => reported = ok);
			Assert.True(reported);
			IScore[] scores = null;
			platform.LoadScores("1620", list => scores = list);
			Assert.Equal(4200, scores[0].value);
			// The reported score comes back ranked 1 under user "1", the logged-in player.
			Assert.Equal(1, scores[0].rank);
			Assert.Equal("1", scores[0].userID);

			string paid = null, failure = null;
			platform.RequestPayment(new List<PaymentItem> { new PaymentItem { itemId = "coins", unitPrice = 100, quantity = 1 } }, "Coins", "cb", id => paid = id, message => failure = message);
			// The payment fails: nothing reaches the success callback, and the failure message is
			// "unpaid".
			Assert.Null(paid);
			Assert.Equal("unpaid", failure);
		}
	}

	public class SocialPlatformTests
	{
		[Fact]
		public void L5_UsersFriendsNotificationsDialogsAndBoardsGoThroughThePlugins()
		{
			Engine.Reset();
			JalsatoService.Reset();
			JalsatoService.Users["2"] = "Toad";
			JalsatoService.Friends.Add("2");
			SocialPlatform platform = new SocialPlatform();
			// There is no local user until Initialize and Login have run.
			Assert.Null(platform.GetLocalUser());
			platform.Initialize("app", "key", "secret");
			User me = null;
			platform.Login(u => me = u);
			Assert.True(platform.IsAuthorized());
			Assert.Equal("token-1", platform.GetOAuthAccessToken());
			Assert.Equal("Player", platform.GetLocalUser().userName);

			IUserProfile toad = null;
			platform.LoadUser("2", u => toad = u, null);
			Assert.Equal("Toad", toad.userName);
			Assert.True(toad.isFriend);
			string missing = null;
			// An unknown id reaches the failure callback with "no user" followed by the id.
			platform.LoadUser("9", null, m => missing = m);
			Assert.Equal("no user 9", missing);
			bool? friendsLoaded = null;
			platform.LoadFriends(me, ok => friendsLoaded = ok);
			Assert.True(friendsLoaded);
			Assert.Equal("2", me.friends[0].id);

			string notification = null;
			platform.SetLocalNotification(new Hashtable { { "message", "Come back" } }, id => notification = id);
			// The returned notification id is a string; once parsed, it indexes the service's
			// table, whose entry holds the message, and cancelling it empties the table.
			Assert.Contains("Come back", JalsatoService.Notifications[int.Parse(notification)]);
			platform.CancelLocalNotification(int.Parse(notification));
			Assert.Empty(JalsatoService.Notifications);
			platform.SetNotificationEnabled(false);
			Assert.False(platform.GetNotificationEnabled());

			string opened = null, closed = null;
			platform.ShowInviteDialog(new Hashtable { { "text", "Join" } }, m => opened = m, m => closed = m);
			Assert.Equal("opened", opened);
			// The dialog's parameters are recorded under its name, and dismissing it fires the
			// close callback with "closed".
			Assert.Contains("Join", JalsatoService.OpenDialogs["InviteDialog"]);
			platform.DismissInviteDialog();
			Assert.Equal("closed", closed);
			platform.LaunchSns();
			Assert.Equal("sns", JalsatoService.LastBoardLaunch);
			string unverified = null;
			platform.VerifyPayment("p1", null, m => unverified = m);
			Assert.Equal("unpaid", unverified);
			User gone = null;
			platform.Logout(u => gone = u);
			// The logout callback gets the user that was logged in, with id "1", and authorisation
			// ends.
			Assert.Equal("1", gone.id);
			Assert.False(platform.IsAuthorized());
		}
	}

	public class PluginExampleTests
	{
		[Fact]
		public void L6_RateMeExampleAsksToRateAndHearsTheAnswer()
		{
			Engine.Reset();
			new GameObject("RateMe", typeof(RateMePluginExample));
			Engine.Step();
			GUI.Press("Ask the user to rate");
			Engine.Step();
			// The prompt's first entry is the app id, and answering "rate" is accepted and logged
			// by the example.
			Assert.Equal("com.example.mrfrog", RateMe.Prompt[0]);
			Assert.Equal(System.TimeSpan.FromSeconds(1), RateMe.RemindMeDelay);
			Assert.True(RateMe.Answer("rate"));
			Assert.Contains(Debug.Entries, e => e.Value == "RateMePluginExample - Rate button clicked");
		}

		[Fact]
		public void L7_ShareDialogsOpenWithSubjectAndText()
		{
			Engine.Reset();
			// Shared is a static list, cleared so that index 0 holds this test's share.
			Java.ShareDialog.Shared.Clear();
			OpenShareDialogJNI share = new GameObject("Share").AddComponent<OpenShareDialogJNI>();
			Engine.Step();
			share.DoShareMessage("Subject", "Text");
			Assert.Equal(new[] { "Subject", "Text" }, Java.ShareDialog.Shared[0]);
			new GameObject("Android").AddComponent<AndroidShareDialog>().AndroidShare();
			Assert.Equal(2, Java.ShareDialog.Shared.Count);
			// With the platform set to iPhone, DoShare adds no share; the platform is set back to
			// Android for the tests that follow.
			Application.platform = RuntimePlatform.IPhonePlayer;
			share.DoShare();
			Application.platform = RuntimePlatform.Android;
			Assert.Equal(2, Java.ShareDialog.Shared.Count);
		}
	}
}
