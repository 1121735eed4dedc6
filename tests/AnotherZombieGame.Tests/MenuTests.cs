/*
 * Drives a whole game run through its start-up screens and main menu with scripted pad input, and
 * checks where each input leads. Every test builds its own GameRun in a using block. It advances
 * the run with Step or StepUntil and sends input with Push, giving a pad index, a button and, for
 * menu choices, a stick direction. The stick picks the menu option: up opens credits, right the
 * buy option, down quits, and left starts play. A quit is detected through the game's private
 * _shouldExit flag, not through a screen change.
 */
using AnotherZombieGame.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace AnotherZombieGame.Tests
{
    public class MenuTests
    {
        static bool ExitRequested(GameRun game)
        {
            // Reads the private field by its name, so renaming _shouldExit breaks every test that
            // checks for an exit.
            return GameRun.Get<bool>(game, "_shouldExit");
        }

        [Fact]
        public void StartShowsTheSplashThenWaitsForAController()
        {
            using (GameRun game = new GameRun())
            {
                Assert.True(GlobalContent.IsInitialized);
                Assert.IsType<SplashScreen>(GameRun.Current);
                // StepUntil waits for the splash to hand over. The 600 steps after it show that
                // the controller screen stays put when no input is given.
                game.StepUntil(() => GameRun.Current is PlayerIndexScreen);
                game.Step(600);
                Assert.IsType<PlayerIndexScreen>(GameRun.Current);
            }
        }

        [Fact]
        public void StartOnAnyPadClaimsItAndOpensTheMenuWithItsMusic()
        {
            using (GameRun game = new GameRun())
            {
                game.StepUntil(() => GameRun.Current is PlayerIndexScreen);
                // Pad 2 is used rather than pad 0 to show that the pad pressing Start is the one
                // taken, not a fixed first pad.
                game.Push(2, Buttons.Start);
                game.StepUntil(() => GameRun.Current is MainMenu);
                Assert.Equal(2, GlobalData.vPlayerIndex);
                Assert.Same(GlobalData.mGamePad, FlatRedBall.Input.InputManager.Xbox360GamePads[2]);
                // The menu music is checked by reference against the song active in the media
                // player's queue.
                Assert.Same(GlobalData.BackgroundMusic1, MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void StickLeftAndAPlays()
        {
            using (GameRun game = new GameRun())
            {
                // The only check is that ToGameScreen hands back a screen; every gameplay test in
                // the other classes starts from this same call.
                Assert.NotNull(game.ToGameScreen());
            }
        }

        [Fact]
        public void MenuOptionsNeedTheStickAndBGoesBack()
        {
            using (GameRun game = new GameRun())
            {
                game.ToMainMenu();
                MainMenu menu = (MainMenu)GameRun.Current;
                // A with the stick centred must leave the same menu showing, with no option
                // selected.
                game.Push(0, Buttons.A);
                Assert.Same(menu, GameRun.Current);
                Assert.False(menu.SelectedPlay1Visible || menu.SelectedCreditsVisible);

                // Down with A selects Quit and sets the exit flag at once, without any Step in
                // between.
                game.Push(0, Buttons.A, new Vector2(0, -1));
                Assert.True(menu.SelectedQuitVisible);
                Assert.True(ExitRequested(game));

                // B with the stick held left returns from the menu to the controller screen.
                game.Push(0, Buttons.B, new Vector2(-1, 0));
                game.StepUntil(() => GameRun.Current is PlayerIndexScreen);
            }
        }

        [Fact]
        public void BuyingFromTheMenuInTrialAsksForASignIn()
        {
            using (GameRun game = new GameRun())
            {
                game.ToMainMenu();
                MainMenu menu = (MainMenu)GameRun.Current;
                game.Step(100);
                // In trial mode, the buy option has faded in past half opacity after 100 steps.
                Assert.True(menu.PlayButton2Alpha > 0.5f);
                game.Push(0, Buttons.A, new Vector2(1, 0));
                Assert.True(menu.SelectedPlay2Visible);
                Assert.Same(menu, GameRun.Current);
                // BuyGame reports false here, so no purchase goes through from the test run.
                Assert.False(GlobalData.BuyGame());
            }
        }

        [Fact]
        public void TheFullGameHidesTheBuyOption()
        {
            using (GameRun game = new GameRun())
            {
                game.ToMainMenu();
                // Trial mode is switched off only after the menu is showing. The following steps
                // still bring the buy option's alpha to exactly 0 and block its selection, so the
                // menu picks up the change while running.
                Guide.IsTrialMode = false;
                MainMenu menu = (MainMenu)GameRun.Current;
                game.Push(0, Buttons.A, new Vector2(1, 0));
                game.Step(100);
                Assert.Equal(0, menu.PlayButton2Alpha);
                Assert.False(menu.SelectedPlay2Visible);
            }
        }

        [Fact]
        public void CreditsAndBackToTheMenu()
        {
            using (GameRun game = new GameRun())
            {
                game.ToMainMenu();
                // Stick up with A opens the credits; B alone then brings the menu back.
                game.Push(0, Buttons.A, new Vector2(0, 1));
                game.StepUntil(() => GameRun.Current is CreditsScreen);
                game.Push(0, Buttons.B);
                game.StepUntil(() => GameRun.Current is MainMenu);
            }
        }

        [Fact]
        public void OnlyBackOnPadZeroExits()
        {
            using (GameRun game = new GameRun())
            {
                game.ToMainMenu();
                // Back on pad 1 is ignored; only Back on pad 0 sets the exit flag.
                game.Push(1, Buttons.Back);
                Assert.False(ExitRequested(game));
                game.Push(0, Buttons.Back);
                Assert.True(ExitRequested(game));
            }
        }
    }
}
