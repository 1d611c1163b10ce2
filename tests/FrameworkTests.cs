// The OBTAVEL framework's rules: offers, scene switching, pause, text tables and application events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBTAVEL;
using OBTAVEL.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each case rebuilds the host on a new temporary data folder and checks one framework rule from
/// what it returns, the state it keeps and the lines it prints.
/// </summary>
public class FrameworkTests
{
    const float Frame = 1f / 60f;

    static void Start(int seed = 1)
    {
        // A folder named after a fresh Guid, so nothing saved by an earlier case is read back.
        Host.Reset(Path.Combine(Path.GetTempPath(), "fw-" + Guid.NewGuid().ToString("N")));
        UnityEngine.Random.InitState(seed);
        // Offers left over by a case that failed before its cleanup are removed before the
        // framework starts again.
        OffersManager.RemoveOffer<TestOffer>();
        Host.Startup(typeof(OffersManager).Assembly);
    }

    static void Run(float seconds)
    {
        // Advances in fixed 1/60 s frames; the float sum can round below the target and add one
        // more step.
        for (float t = 0; t < seconds; t += Frame)
            Host.Step(Frame);
    }

    /// <summary>
    /// Records its priority in the shared tried list each time it is asked to show, and always
    /// gives back the reply it was built with; empty is public so a case can toggle it.
    /// </summary>
    class TestOffer : ISceneOffer
    {
        /// <summary>
        /// Static, so it is shared by every instance; each case clears it before use.
        /// </summary>
        public static List<int> tried = new List<int>();
        readonly int order;
        public bool empty;
        readonly OfferReply reply;

        public TestOffer(int priority, OfferReply reply, bool empty = false)
        {
            order = priority;
            this.reply = reply;
            this.empty = empty;
        }

        public int priority { get { return order; } }
        public bool IsEmpty() { return empty; }
        public Scenes OfferScene() { return Scenes.None; }

        public OfferReply TryShow(Scenes current_scene, Scenes target_scene)
        {
            tried.Add(order);
            return reply;
        }
    }

    [Fact]
    public void OffersAreTriedByPriorityAndAnEmptyOneIsSkippedUntilItIsNot()
    {
        Start();
        TestOffer.tried.Clear();
        // It has the highest priority, but IsEmpty is true, so ShowOffers passes over it without
        // calling TryShow.
        var hidden = new TestOffer(3000, OfferReply.ShownNoAds, true);
        OffersManager.AddOffer(new TestOffer(1000, OfferReply.Skipped));
        OffersManager.AddOffer(hidden);
        OffersManager.AddOffer(new TestOffer(500, OfferReply.ShownNoAds));
        OffersManager.AddOffer(new TestOffer(2000, OfferReply.Skipped));
        OffersManager.AddOffer(new TestOffer(100, OfferReply.Skipped));
        try
        {
            var reply = OffersManager.ShowOffers(Scenes.MainMenu, Scenes.Cabinet);

            Assert.Equal(OfferReply.ShownNoAds, reply);
            // Offers are tried in descending priority (2000, 1000, then 500), and the round stops
            // at the first reply that is not Skipped, so 100 is never tried; the target scene is
            // kept as suspendedScene.
            Assert.Equal(new[] { 2000, 1000, 500 }, TestOffer.tried);
            Assert.Equal(Scenes.Cabinet, OffersManager.suspendedScene);

            // Hidden only for a while: shown once it is no longer empty.
            hidden.empty = false;
            TestOffer.tried.Clear();
            OffersManager.ShowOffers(Scenes.MainMenu, Scenes.Cabinet);
            // Now that it is not empty, 3000 goes first, and its ShownNoAds ends the round there.
            Assert.Equal(new[] { 3000 }, TestOffer.tried);
        }
        finally
        {
            // Removes every TestOffer, so none of them reaches the next case even when an assert
            // fails.
            OffersManager.RemoveOffer<TestOffer>();
        }
        Assert.Equal(OfferReply.Skipped, OffersManager.ShowOffers(Scenes.None, Scenes.Cabinet));
        // A round in which nothing is shown resets suspendedScene to None; after the earlier round
        // it was Cabinet.
        Assert.Equal(Scenes.None, OffersManager.suspendedScene);
    }

    [Fact]
    public void SwitchReachesTheSceneUnlessAnOfferDivertsIt()
    {
        Start();
        int built = 0;
        // The builder counts how often the scene is actually built.
        Host.RegisterScene("HomeADSBox", () => built++);
        var diverting = new TestOffer(5000, OfferReply.ShownNoAds);
        try
        {
            OffersManager.AddOffer(diverting);
            SceneLoader.SwitchToScene(Scenes.HomeADSBox, SceneLoader.TransitionMethod.Default);
            Run(1f);
            // The diverting offer shows instead, so after a second the scene has not been built
            // and its name is kept as suspendedScene.
            Assert.Equal(0, built);
            Assert.False(SceneLoader.IsSceneActive("HomeADSBox"));
            Assert.Equal(Scenes.HomeADSBox, OffersManager.suspendedScene);

            OffersManager.RemoveOffer(diverting);
            SceneLoader.SwitchToScene(Scenes.HomeADSBox);
            Run(2f);
        }
        finally
        {
            OffersManager.RemoveOffer<TestOffer>();
        }
        // Built exactly once: the diverted switch never built the scene later on.
        Assert.Equal(1, built);
        Assert.Equal("HomeADSBox", SceneManager.GetActiveScene().name);
        Assert.Contains("[scene] HomeADSBox", Host.Output);
    }

    [Fact]
    public void PauseStopsScaledTimeAndTheSoundsThatDoNotIgnoreIt()
    {
        Start();
        var told = new List<bool>();
        // The delegate is kept in a variable so that the same instance can be unsubscribed in the
        // finally block.
        Action<bool> onPause = told.Add;
        PauseManager.OnPause += onPause;
        try
        {
            AudioController.PlaySound("Kardiomonitor", StreamGroup.FX, 1f, true);
            // IgnorePause marks hp-1 to keep playing through the pause, unlike Kardiomonitor.
            AudioController.Play("hp-1").IgnorePause().Start();
            Run(0.2f);
            float time = Time.time;

            PauseManager.SetPause(true);
            Run(0.5f);
            Assert.True(PauseManager.IsPaused());
            Assert.Equal(time, Time.time);
            // The AudioSource holding the Kardiomonitor clip stops playing, yet AudioController
            // still reports the sound as playing.
            Assert.False(UnityEngine.Object.FindObjectsOfType<AudioSource>().First(s => s.clip != null && s.clip.name == "Kardiomonitor").isPlaying);
            Assert.True(AudioController.IsSoundPlaying("Kardiomonitor"));   // paused, still in progress
            Assert.True(AudioController.IsSoundPlaying("hp-1"));

            PauseManager.TogglePause();
            Run(0.5f);
            Assert.False(PauseManager.IsPaused());
            Assert.True(Time.time > time);
            Assert.True(AudioController.IsSoundPlaying("Kardiomonitor"));
            // One notice for each change: true from SetPause(true), false from TogglePause.
            Assert.Equal(new[] { true, false }, told);
        }
        finally
        {
            PauseManager.OnPause -= onPause;
        }
        // Exactly one play line for Kardiomonitor: resuming it prints no second play.
        Assert.Single(Host.Output, "[sound] play Kardiomonitor");
    }

    [Fact]
    public void TheThreeTextFormatsFillTheTable()
    {
        Start();
        LocalizationText json, xml, csv;
        Assert.True(LocalizationText.TryParse("{\"data\":[{\"key\":\"play\",\"text\":\"Play\"}]}", TextFormat.json, out json));
        Assert.True(LocalizationText.TryParse(
            "<?xml version=\"1.0\"?><LocalizationText><data><String key=\"play\" text=\"Jouer\" /></data></LocalizationText>",
            TextFormat.xml, out xml));
        Assert.True(LocalizationText.TryParse(
            "Keys,English,Russian\nplay,\"Play, now\",Играть\nexit,Exit,\"Выход, да\"\n",
            TextFormat.Obsolete, out csv, "Russian"));

        Assert.Equal("Play", json["play"]);
        Assert.Equal("Jouer", xml["play"]);
        Assert.Equal("Играть", csv["play"]);
        Assert.Equal("Выход, да", csv["exit"]);
        // A key that is not in the table reads as "####".
        Assert.Equal("####", json["exit"]);
        // Parsing fails when the requested language has no column, and also when the header has no
        // rows below it.
        Assert.False(LocalizationText.TryParse("Keys,English\nplay,Play\n", TextFormat.Obsolete, out csv, "French"));
        Assert.False(LocalizationText.TryParse("Keys,English\n", TextFormat.Obsolete, out csv, "English"));
        // A row that stops short of the chosen column, like "exit,Exit", does not fail the parse:
        // that key just reads as "####".
        Assert.True(LocalizationText.TryParse("Keys,English,French\nexit,Exit\nplay,Play,Jouer\n", TextFormat.Obsolete, out csv, "French"));
        Assert.Equal("Jouer", csv["play"]);
        Assert.Equal("####", csv["exit"]);

        // The loader names the table after its language: LanguageText/Text + Spanish.
        LocalizationText loaded = null;
        new LoadableLangText("LanguageText/Text", TextFormat.json, (result, ok, lang) => loaded = ok ? result : null,
            Languages.Language.Spanish).Load(Scenes.None);
        // The callback has already run by the time Load returns, since loaded is checked straight
        // after the call.
        Assert.NotNull(loaded);
        Assert.NotEqual("Play", loaded["play_btn"]);
    }

    [Fact]
    public void ApplicationEventsReachTheSubscribersAndTheQuitIsLogged()
    {
        // Launcher.Start is used here without Host.Reset, and Application.Quit then prints the
        // analytics close line followed by the quit line.
        Example.Launcher.Start("MainMenu");
        Application.Quit();   // nothing subscribed: the agent is there from the start all the same
        Assert.Equal(new[] { "[analytics] CloseApplication", "[app] quit" }, Host.Output.TakeLast(2));
        var events = new List<string>();
        Action<bool> onPause = p => events.Add("pause " + p), onFocus = f => events.Add("focus " + f);
        ApplicationEventAgent.OnPause += onPause;
        ApplicationEventAgent.OnFocus += onFocus;
        try
        {
            Host.SetApplicationPaused(true);
            Host.SetApplicationPaused(false);
        }
        finally
        {
            ApplicationEventAgent.OnPause -= onPause;
            ApplicationEventAgent.OnFocus -= onFocus;
        }
        // Pausing reports the focus loss before the pause, and resuming reports the pause end
        // before the focus comes back: the order is mirrored.
        Assert.Equal(new[] { "focus False", "pause True", "pause False", "focus True" }, events);
    }
}
