/*
 * Drives the menu through Script's clicks and held keys, then checks the window size, the
 * switches, the exit paths and saved settings. Persistence is checked by building a second
 * HeliChase in the same process. Its constructor reads the file the first one wrote, because the
 * XDG_DATA_HOME set by NewGame is still in effect.
 */
using Xunit;

namespace HeliChase.Tests
{
    /// <summary>
    /// The menu's jobs, clicked and keyed through the stand-ins, and the rules they rest on.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void StartOpensAn800By480WindowWithTheSwitchesOn()
        {
            using (var game = Script.NewGame())
            {
                // One frame loads content and runs a first update. With no settings file, both
                // switches then read true.
                game.RunOneFrame();

                Assert.Equal(Const.WIDTH, game.Window.ClientBounds.Width);
                Assert.Equal(Const.HEIGHT, game.Window.ClientBounds.Height);
                Assert.True(game.Sound);
                Assert.True(game.Vibration);
            }
        }

        [Fact]
        public void AboutPageReactsOnlyToItsBackAreaAndEscape()
        {
            using (var game = Script.NewGame())
            {
                // The Exit area is inert on the about page, and Escape leaves the page instead of
                // the game, even when held for many frames; only the last Escape, on the menu,
                // closes the window.
                bool reached = false;
                // Opens the about page and tries the Exit area there, then holds Escape for 20
                // frames. It opens the page again and leaves by its own area, and only then lets
                // Escape act on the menu.
                var script = new Script(game).Click(155, 305)
                                             .Click(115, 390)
                                             .Hold("Escape", 20)
                                             .Click(155, 305)
                                             .Click(670, 400)
                                             .Then(() => reached = true)
                                             .Hold("Escape")
                                             .Wait(30)
                                             .Run();

                Assert.True(reached);
                // False means the game closed itself before the script ran out of steps.
                Assert.False(script.Ended);
                Assert.Null(game.Player);
            }
        }

        [Fact]
        public void SwitchesAreKeptOverARestart()
        {
            using (var game = Script.NewGame())
            {
                // The two clicks turn both switches off, and Escape on the menu closes the game,
                // whose OnExiting saves them.
                new Script(game).Click(580, 55).Click(690, 60).Hold("Escape").Run();

                Assert.False(game.Sound);
                Assert.False(game.Vibration);
            }

            // Built without NewGame, yet it reads the same file because the environment variable
            // is still set.
            using (var restarted = new HeliChase())
            {
                restarted.RunOneFrame();

                Assert.False(restarted.Sound);
                Assert.False(restarted.Vibration);
            }
        }

        [Fact]
        public void ExitAreaClosesTheWindowAndSavesTheSettings()
        {
            using (var game = Script.NewGame())
            {
                // Ended stays false because the Exit click closes the window within the 30 frames
                // the script allows.
                Assert.False(new Script(game).Click(115, 390).Wait(30).Run().Ended);
            }

            using (var restarted = new HeliChase())
            {
                // The -1 and false defaults show that each key was written: both scores are 0 and
                // sound is on.
                Assert.Equal(0, restarted.GetSetting("highScore", -1));
                Assert.Equal(0, restarted.GetSetting("lastScore", -1));
                Assert.True(restarted.GetSetting("sound", false));
            }
        }

        [Fact]
        public void ClickOutsideTheAreasDoesNothing()
        {
            using (var game = Script.NewGame())
            {
                // Clicks away from every area: the script has to end the run itself, no player
                // exists, and both switches are unchanged.
                var script = new Script(game).Click(400, 120).Click(20, 460).Wait(30).Run();

                Assert.True(script.Ended);
                Assert.Null(game.Player);
                Assert.True(game.Sound);
                Assert.True(game.Vibration);
            }
        }

        [Fact]
        public void SettingsGiveTheDefaultWhenMissingAndReadBackWhenSaved()
        {
            using (var game = Script.NewGame())
            {
                // No file has been written yet, so the given defaults come back.
                Assert.Equal(7, game.GetSetting("highScore", 7));
                Assert.True(game.GetSetting("sound", true));

                game.SetSetting("highScore", 1234);
                game.SetSetting("sound", false);
                // Only this call writes to disk. lastScore is never set, so the restarted game
                // returns its default 5 for it.
                game.SaveSettings();
            }

            using (var restarted = new HeliChase())
            {
                Assert.Equal(1234, restarted.GetSetting("highScore", 7));
                Assert.False(restarted.GetSetting("sound", true));
                Assert.Equal(5, restarted.GetSetting("lastScore", 5));
            }
        }

        [Fact]
        public void HighScoreOnlyRises()
        {
            using (var game = Script.NewGame())
            {
                game.RunOneFrame();
                // A second menu with no sprite batch, used only for SetScore and Save.
                var menu = new MenuScreen(game, null);
                menu.LoadContent();

                // 500 then 200: highScore keeps 500 while lastScore takes 200.
                menu.SetScore(500);
                menu.SetScore(200);
                menu.Save();

                Assert.Equal(500, game.GetSetting("highScore", -1));
                Assert.Equal(200, game.GetSetting("lastScore", -1));
            }
        }
    }
}
