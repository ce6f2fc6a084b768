// The start: does the engine's part (loads the scenes, runs the frames, gives the finger's input) and
// plays as a person would. What it prints comes from the scripts: their logs and their panels' texts.
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Plays one session end to end: it loads saved prefs, sets the app id and four store prices, and
// registers the scenes. It then flies level 1_1 by dragging a finger, prints the scores, buys a
// fire-rate upgrade in the workshop and presses back twice. Each load or panel change is followed
// by Engine.Run or Engine.Frame, so the scripts get frames to react before their panels are read.
Engine.UsePrefsFile("PlayerPrefs.json");
Application.identifier = "com.example.planeshooter";
UnityPurchasing.catalogue["noads"] = "$1.99";
UnityPurchasing.catalogue["coins1"] = "$0.99";
UnityPurchasing.catalogue["coins2"] = "$2.99";
UnityPurchasing.catalogue["coins3"] = "$4.99";
Scenes.Register();

Application.LoadLevel("intro_fly");
Engine.Run(0.5f);
Console.WriteLine("> Menu. Coins: " + Engine.Find<Purchaser>().coinsLbl.text);

Console.WriteLine("> Opening the level list and flying 1_1");
IntroUI.current.showListPanel();
IntroUI.current.Fly("1_1");
Engine.Run(0.5f);
Console.WriteLine("> Level " + Application.loadedLevelName + ": a finger on the plane, dragging it up and down");
Vector3 start = Camera.main.WorldToScreenPoint(GameManager.player.transform.position);
// t counts unscaled seconds, one frameTime per frame, so the drag lasts at most 90 s (5400 frames
// at 1/60). It stops early once the level is finished or the player is dead.
for (float t = 0; t < 90 && !GameManager.current.levelFinished && !GameManager.dead; t += Engine.frameTime)
{
    // The finger swings up to 150 pixels above and below the plane's starting screen point, with a
    // full cycle every 2π/1.5 ≈ 4.2 s; at t = 1.05 s, sin(1.575) ≈ 1, so the finger is about 150
    // pixels up.
    Engine.Touch(new Vector2(start.x, start.y + 150 * (float)Math.Sin(t * 1.5)));
    Engine.Frame();
}
Engine.Release();
Engine.Run(20);
Console.WriteLine("> " + (GameManager.dead ? "Shot down" : "Landed, time scale " + Time.timeScale));
Console.WriteLine("> Score " + UImanager.current.Score.GetComponent<Text>().text
    + ", best " + UImanager.current.BestScore.GetComponent<Text>().text
    + ", total " + UImanager.current.TotalScore.GetComponent<Text>().text
    + ", coins" + UImanager.current.CoinsForLevel.GetComponent<Text>().text);
Console.WriteLine("> Saved level: " + PlayerPrefs.GetString("level"));

Console.WriteLine("> Back to the menu, into the workshop");
Application.LoadLevel("intro_fly");
Engine.Run(0.5f);
IntroUI.current.showWorkShopPanel();
Engine.Run(0.5f);
Purchaser shop = Engine.Find<Purchaser>();
Console.WriteLine("> Coins " + shop.coinsLbl.text + "; fire rate " + shop.FireRateBtn.Description.text + " for " + shop.FireRateBtn.price.text
    + (shop.FireRateBtn.btnPrice.interactable ? "" : " (not enough coins)"));
shop.BuyFireRate();
Console.WriteLine("> After buying: coins " + shop.coinsLbl.text + "; fire rate " + shop.FireRateBtn.Description.text);

Console.WriteLine("> Back key twice: main panel, then quit");
// A pressed key counts for one frame only, so each Escape gets its own Frame.
Engine.PressKey(KeyCode.Escape);
Engine.Frame();
Engine.PressKey(KeyCode.Escape);
Engine.Frame();
Console.WriteLine("> " + (Engine.hasQuit ? "Quit" : "Still running"));
