/*
 * Checks the ad banner, interstitial and native-tool paths by driving the shared scene through
 * Play and reading the lines those paths log. Each test starts with Play.fresh() or Play.level(),
 * so Play.log holds only that test's lines. lastAdCall picks out the newest "Ads: " line, which
 * lets a test check the banner's state after a chain of calls. Tests that change shared
 * singletons, such as IAS_Manager's slot 0 banner or Persistent.disableAds, restore them in a
 * finally block, because the scene is built once and the classes run one after another on it.
 */
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Returns the newest ad call logged since fresh(), or null if there was none.
	/// </summary>
	static string lastAdCall()
	{
		return Play.log.FindLast(l => l.StartsWith("Ads: "));
	}

	[Fact]
	public void introBannerShowsTheServedBannerAndTapOpensItsUrl()
	{
		Play.fresh();
		Moo_Intro.show();
		Play.frames(1);
		UITexture shown = GameObject.Find("ias_main").GetComponent<UITexture>();
		// Same rather than Equal: the handler must show the very texture object the manager serves
		// for this slot.
		Assert.Same(IAS_Manager.Instance.GetAdTexture(0, false), shown.mainTexture);
		Play.tap("ias_main");
		// A tap logs an IAS_ analytics line that joins the package, the slot name and the URL with
		// " / ", and then opens that URL.
		Assert.True(Play.logged("IAS_com.example.choppers (main) / market://details?id=com.example.main / 0"));
		Assert.True(Play.logged("OpenURL: market://details?id=com.example.main"));
	}

	[Fact]
	public void bannerWaitsForItsSlotReloadsOnUpdateAndAnEmptyUrlIsNotOpened()
	{
		Play.fresh();
		Moo_Intro.show();
		IAS_Handler handler = GameObject.Find("ias_main").GetComponent<IAS_Handler>();
		UITexture shown = handler.GetComponent<UITexture>();
		Texture first = IAS_Manager.Instance.GetAdTexture(0, false);
		string firstUrl = IAS_Manager.Instance.GetAdURL(0, false);
		// The served banner is replaced below, so the finally block puts back the original texture
		// and URL for later tests.
		try
		{
			Texture update = new Texture();
			IAS_Manager.Instance.SetBanner(0, false, update, "");
			// A new banner with an empty URL is set while Main_IASReady is false, and the handler
			// keeps showing the old texture through three frames.
			IAS_Manager.Instance.Main_IASReady = false;
			Play.frames(3);
			Assert.Same(first, shown.mainTexture);
			Play.tap("ias_main");
			// Until the slot is ready, a tap only logs "click " and raises no IAS_ event.
			Assert.True(Play.logged("click "));
			Assert.DoesNotContain(Play.log, l => l.StartsWith("Analytics event: IAS_"));

			// Once the slot is ready, one frame is enough for the handler to pick up the new
			// texture.
			IAS_Manager.Instance.Main_IASReady = true;
			Play.frames(1);
			Assert.Same(update, shown.mainTexture);
			Play.tap("ias_main");
			// The empty URL leaves a double space in the event line, and no OpenURL call follows.
			Assert.True(Play.logged("IAS_com.example.choppers (main) /  / 0"));
			Assert.DoesNotContain(Play.log, l => l.StartsWith("OpenURL"));

			// unset() clears the slot in IAS_Manager. A banner set afterwards reaches the handler
			// again within one frame.
			handler.unset();
			Play.frames(2);
			Assert.Null(IAS_Manager.Instance.GetAdTexture(0, false));
			Texture next = new Texture();
			IAS_Manager.Instance.SetBanner(0, false, next, "market://next");
			Play.frames(1);
			Assert.Same(next, shown.mainTexture);
		}
		finally
		{
			IAS_Manager.Instance.SetBanner(0, false, first, firstUrl);
		}
	}

	[Fact]
	public void retryingAPassedLevelChecksForAnInterstitialAndHidesTheBanner()
	{
		Play.level(40);
		// The C key is pressed with the platform switched to WindowsEditor, which brings up the
		// level-passed menu checked below; fresh() sets the platform back to LinuxPlayer.
		Application.platform = RuntimePlatform.WindowsEditor;
		Input.PressKey(KeyCode.C);
		Play.frames(5);
		Assert.Same(Moo_LevelPassed.self, MooManager.self.currentMenu);
		Assert.Equal("Ads: ShowBannerView()", lastAdCall());
		// Cleared so that the retry's own ad calls can be told apart from those of the passed
		// menu.
		Play.log.Clear();
		Play.tap("passed_retry");
		Assert.True(Play.logged("Restarting Level: 40"));
		Assert.True(Play.logged("Ads: DestroyBannerView()"));
		Assert.True(Play.until(() => LevelManager.playing, 300));
		// No interstitial is showing after the reload, and the last banner call is a hide, not a
		// show.
		Assert.False(Persistent.isShowingInterstitial);
		Assert.False(Play.logged("Ads: ShowInterstitial()"));
		Assert.Equal("Ads: HideBannerView()", lastAdCall());
	}

	[Fact]
	public void backScreenHidesTheBannerUntilTheMenuComesBackAndDisabledAdsShowNone()
	{
		Play.fresh();
		Moo_Intro.show();
		Assert.Equal("Ads: ShowBannerView()", lastAdCall());
		// Escape opens the back screen, which hides the banner; tapping back_resume shows it
		// again.
		Input.PressKey(KeyCode.Escape);
		Play.frames(2);
		Assert.True(Persistent.inBackScreen);
		Assert.Equal("Ads: HideBannerView()", lastAdCall());
		Play.tap("back_resume");
		Assert.Equal("Ads: ShowBannerView()", lastAdCall());
		try
		{
			// disableAds is a shared static, so the finally block resets it. With ads off, the
			// intro destroys the banner instead of showing it.
			Persistent.disableAds = true;
			LevelManager.ClearLevel();
			Moo_Intro.show();
			Assert.Equal("Ads: DestroyBannerView()", lastAdCall());
		}
		finally
		{
			Persistent.disableAds = false;
		}
	}

	[Fact]
	public void nativeToolsOnAndroidGoThroughTheBridge()
	{
		Play.fresh();
		// On Android each call goes through the logged Java bridge. getPackages yields null here
		// and also logs a setContext with the current activity.
		Application.platform = RuntimePlatform.Android;
		Assert.Null(NativeTools.getPackages());
		Assert.Contains(Play.log, l => l.EndsWith("Locky.setContext(com.unity3d.player.UnityPlayer.currentActivity)"));
		Assert.Contains(Play.log, l => l.EndsWith("Locky.getPackages()"));
		NativeTools.setWakeLock();
		Assert.Contains(Play.log, l => l.EndsWith("Locky.setWakeLock()"));
		NativeTools.doToast("Hi");
		Assert.True(Play.logged("Android: new java.lang.String(Hi)"));
		Assert.True(Play.logged("Android: com.unity3d.player.UnityPlayer.currentActivity.runOnUiThread(runnable)"));
		// Play.log[^1] is the newest line, so the toast's show() must be the last bridge call.
		Assert.Equal("Android: android.widget.Toast.makeText().show()", Play.log[^1]);
	}

	[Fact]
	public void pickedDateIsWhereThePickerOpensNext()
	{
		Play.fresh();
		Application.platform = RuntimePlatform.Android;
		NativeTools.getDate();
		// lastHanded is the listener proxy the picker was given. Invoking its onDateSet as the
		// dialog would stores those three values, and the next dialog is opened with them.
		AndroidJavaProxy.lastHanded.Invoke("onDateSet", null, 2020, 0, 31);
		Play.log.Clear();
		NativeTools.getDate();
		Assert.True(Play.logged("Android: new android.app.DatePickerDialog(com.unity3d.player.UnityPlayer.currentActivity, android.app.DatePickerDialog$OnDateSetListener, 2020, 0, 31)"));
	}

	[Fact]
	public void offTheDeviceGuardedCallsDoNothingAndTheEditorSkipsToasts()
	{
		Play.fresh();
		// Off Android (fresh() sets LinuxPlayer), getPackages returns a fixed message and the
		// guarded calls log nothing through the bridge.
		Assert.Equal("Skipping package check...", NativeTools.getPackages());
		NativeTools.setWakeLock();
		NativeTools.clearWakeLock();
		NativeTools.runGarbageCollector();
		NativeTools.simClick();
		Assert.DoesNotContain(Play.log, l => l.StartsWith("Android"));
		Application.platform = RuntimePlatform.WindowsEditor;
		NativeTools.doToast("Hi");
		// In the editor a toast is only logged as skipped. Since fresh() cleared the log, that
		// skip message must be the only line in it.
		Assert.Equal(new[] { "Skipping Toast: Hi" }, Play.log);
	}
}
