/*
 * Runs the menu scene and a level against local store, ad and sign-in classes, and reads results
 * back from UI objects, prefs and the console log. Several checks count marker strings in the log,
 * so they depend on what the scripts write there. A store purchase fails unless PayNextPurchase
 * was called first, which is how the tests tell paid buys from unpaid ones. The last test uses
 * SecurePlayerPrefs and DESEncryption directly, without a scene.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The main menu with its workshop and store, the ads, the leaderboard and the encrypted saves.
/// </summary>
public class MenuTests : Play
{
    /// <summary>
    /// Looked up on every use, because each Load builds a new scene with its own Purchaser.
    /// </summary>
    static Purchaser Shop { get { return Engine.Find<Purchaser>(); } }

    static void Press(System.Action button)
    {
        // Calls the button's handler, then runs one frame so the panel change takes effect before
        // the assertions.
        button();
        Engine.Frame();
    }

    [Fact]
    public void The_menu_switches_panels_goes_back_on_the_back_key_and_quits_from_the_main_panel()
    {
        Load("intro_fly");
        IntroUI ui = IntroUI.current;
        Assert.True(ui.audio1.isPlaying && ui.audio2.isPlaying);
        Assert.Equal(1f, AudioListener.volume);
        Press(ui.showListPanel);
        Assert.True(ui.panelList.activeSelf && !ui.panelMain.activeSelf && !ui.panelWorkShop.activeSelf);
        // Escape from a sub-panel returns to the main panel without quitting; a second Escape on
        // the main panel quits.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(ui.panelMain.activeSelf && !ui.panelList.activeSelf);
        Assert.False(Engine.hasQuit);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.hasQuit);
    }

    [Fact]
    public void A_stored_mute_silences_the_menu()
    {
        // Set before Load so the menu reads it as it starts.
        PlayerPrefs.SetInt("mute", 1);
        Load("intro_fly");
        Assert.Equal(0f, AudioListener.volume);
    }

    [Theory]
    [InlineData("Fly", "1_1")]
    [InlineData("clcSurvival", "Survival")]
    [InlineData("Workshop", "Workshop")]
    [InlineData("mainMenu", "intro_fly")]
    public void The_menu_buttons_load_their_scenes(string button, string scene)
    {
        Load("intro_fly");
        // Each handler gets the scene name as its message argument, and the load happens on the
        // next frame.
        IntroUI.current.SendMessage(button, scene);
        Engine.Frame();
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Theory]
    [InlineData("", "1_1")]
    [InlineData("intro_fly", "1_1")]
    [InlineData("Survival", "Survival")]
    public void LastGame_resumes_the_saved_level_or_falls_back_to_1_1(string saved, string scene)
    {
        Load("intro_fly");
        // A saved "intro_fly" is the menu itself and, like an empty value, falls back to 1_1,
        // while a saved Survival is resumed.
        PlayerPrefs.SetString("level", saved);
        Press(IntroUI.current.LastGame);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void Share_and_rate_open_the_apps_store_page()
    {
        // Share and rate both open the store page for this identifier, and counting the URL in the
        // log checks that each opened it once.
        Application.identifier = "com.example.test";
        Load("intro_fly");
        IntroUI.current.share();
        IntroUI.current.rateUs();
        Assert.Equal(2, log.ToString().Split("Open URL: market://details?id=com.example.test").Length - 1);
    }

    [Fact]
    public void The_workshop_prices_each_level_and_a_buy_spends_coins_and_raises_the_multiplier()
    {
        SecurePlayerPrefs.SetInt("Coins", 120);
        // At fire-rate level 1 the shop prices the next level at 100 and labels the current
        // multiplier 110%; damage, never bought, shows 50 and 100%.
        SecurePlayerPrefs.SetInt(Purchaser.kProductIDFireRate, 1);
        Load("intro_fly");
        Press(IntroUI.current.showWorkShopPanel);
        Purchaser shop = Shop;
        Assert.Equal("120", shop.coinsLbl.text);
        Assert.Equal(new[] { "100", "110%" }, new[] { shop.FireRateBtn.price.text, shop.FireRateBtn.Description.text });
        Assert.Equal(new[] { "50", "100%" }, new[] { shop.DamageBtn.price.text, shop.DamageBtn.Description.text });
        Assert.True(shop.FireRateBtn.btnPrice.interactable);

        // The buy spends 100 of 120 coins, raises the secure level to 2, and writes the multiplier
        // 1.2 as a plain float.
        shop.BuyFireRate();
        Assert.Equal("20", shop.coinsLbl.text);
        Assert.Equal(2, SecurePlayerPrefs.GetInt(Purchaser.kProductIDFireRate));
        Assert.Equal(1.2f, PlayerPrefs.GetFloat(Purchaser.kProductIDFireRate), 4);
        Assert.Equal(new[] { "150", "120%" }, new[] { shop.FireRateBtn.price.text, shop.FireRateBtn.Description.text });
        // With 20 coins left, the next price of 150 is out of reach, so this button and the luck
        // button become non-interactable.
        Assert.False(shop.FireRateBtn.btnPrice.interactable);
        Assert.False(shop.LuckBtn.btnImage.interactable);

        // A buy the player cannot afford changes neither coins nor level.
        shop.BuyFireRate();
        Assert.Equal(20, SecurePlayerPrefs.GetInt("Coins"));
        Assert.Equal(2, SecurePlayerPrefs.GetInt(Purchaser.kProductIDFireRate));

    }

    [Fact]
    public void The_store_shows_and_caches_prices_and_grants_nothing_unpaid()
    {
        // The price comes from the store catalogue and is cached in plain prefs under noAdsprice.
        UnityPurchasing.catalogue["noads"] = "$1.99";
        Load("intro_fly");
        Assert.Equal("$1.99", Shop.noAdsBtn.price.text);
        Assert.Equal("$1.99", PlayerPrefs.GetString("noAdsprice"));
        // Without PayNextPurchase, both buys fail, each logs OnPurchaseFailed once, and neither
        // coins nor no-ads are granted.
        Shop.BuyCoins1();
        Shop.BuyNoAds();
        Assert.Equal(0, SecurePlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt(Purchaser.kProductIDnoAds));
        Assert.Equal(2, log.ToString().Split("OnPurchaseFailed").Length - 1);
    }

    [Fact]
    public void A_paid_coin_pack_adds_coins_and_paid_no_ads_marks_the_row_sold_and_silences_ads()
    {
        Load("intro_fly");
        // Each paid purchase must be armed on its own; the second coin pack takes coins from none
        // to 5000.
        UnityPurchasing.PayNextPurchase();
        Shop.BuyCoins2();
        Assert.Equal("5000", Shop.coinsLbl.text);
        UnityPurchasing.PayNextPurchase();
        Shop.BuyNoAds();
        Assert.Equal(1, PlayerPrefs.GetInt(Purchaser.kProductIDnoAds));
        Assert.True(Shop.noAdsBtn.YesImage.activeSelf);
        Assert.False(Shop.noAdsBtn.btnPrice.gameObject.activeSelf);

        // In a level after no-ads is bought, Ads.Show logs no Advertisement line and the bonus
        // stays hidden.
        Load("1_1");
        Ads.Show();
        Assert.DoesNotContain("Advertisement", log.ToString());
        Assert.False(Engine.Find<Ads>().bonus.activeSelf);
    }

    [Fact]
    public void RestorePurchases_runs_on_Apple_platforms_only()
    {
        Load("intro_fly");
        Shop.RestorePurchases();
        Assert.Contains("Not supported on this platform", log.ToString());
        // Restore runs only after the platform is switched to iPhone.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Shop.RestorePurchases();
        Assert.Contains("RestorePurchases continuing: True", log.ToString());
    }

    [Fact]
    public void A_rewarded_ad_reveals_the_bonus_only_when_watched_to_the_end_and_the_menu_shows_a_plain_ad()
    {
        Load("1_1");
        GameObject bonus = Engine.Find<Ads>().bonus;
        Assert.False(bonus.activeSelf);
        // A skipped ad leaves the bonus hidden, and only a finished one reveals it.
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Skipped;
        Ads.Show();
        Assert.False(bonus.activeSelf);
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
        Ads.Show();
        Assert.True(bonus.activeSelf);

        // In the menu, Ads.Show asks for the standart placement, which gives no reward.
        Load("intro_fly");
        Ads.Show();
        Assert.Contains("standart", log.ToString());
        Assert.Contains("Advertisement: an ad is shown", log.ToString());
    }

    [Fact]
    public void The_leaderboard_signs_in_posts_total_and_best_scores_and_shows_the_boards()
    {
        SecurePlayerPrefs.SetInt("TotalScore", 5000);
        SecurePlayerPrefs.SetInt("BestScore", 1200, 2);
        Load("intro_fly");
        // Showing the boards signs in first, saves SocialAuthenticated as 1, and posts the total
        // and best scores; the local leaderboard prints each board's best, which the log checks
        // read.
        Engine.Find<LeaderBoard>().ShowLeaderboardUI();
        Assert.Contains("YOUR_TOTAL_SCORE_LEADERBOARD_ID: 5000", log.ToString());
        Assert.Contains("YOUR_BEST_SCORE_LEADERBOARD_ID: 1200", log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("SocialAuthenticated"));
    }

    [Fact]
    public void Secure_prefs_keep_values_encrypted_under_hashed_keys_and_per_password()
    {
        SecurePlayerPrefs.SetInt("Coins", 42);
        SecurePlayerPrefs.SetInt("BestScore", 7, 2);
        Assert.Equal(42, SecurePlayerPrefs.GetInt("Coins"));
        // The plain key Coins is absent, so the value sits under a different, hashed key.
        Assert.False(PlayerPrefs.HasKey("Coins"));
        Assert.True(SecurePlayerPrefs.HasKey("Coins"));
        Assert.Equal(7, SecurePlayerPrefs.GetInt("BestScore", 2));
        // Password 2 keeps its own value, so reading BestScore with the default password finds
        // nothing and returns 0.
        Assert.Equal(0, SecurePlayerPrefs.GetInt("BestScore"));
        Assert.Equal("", SecurePlayerPrefs.GetString("missing"));
        Assert.Equal("none", SecurePlayerPrefs.GetString("missing", "none"));
        // Encrypting with a password and decrypting with the same one gives back "42".
        string stored = new DESEncryption().Encrypt("42", "PLACEHOLDER_PASSWORD_001");
        Assert.NotEqual("42", stored);
        Assert.True(new DESEncryption().TryDecrypt(stored, "PLACEHOLDER_PASSWORD_001", out string plain));
        Assert.Equal("42", plain);
        // Input that is not Base64 fails to decrypt and sets the output to an empty string.
        Assert.False(new DESEncryption().TryDecrypt("not base64!", "x", out plain));
        Assert.Equal("", plain);
    }
}
