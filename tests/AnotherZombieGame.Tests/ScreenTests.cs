/*
 * Covers how the game screen pauses, resumes, ends on death and starts again, and how its bullet
 * pool reuses objects. Each test enters the game screen and drives it with Hold, Push and Step, as
 * the other test classes do. The pause and dying popups are found through the screen's private
 * sPauseScreen and sDieingScreen fields. Each field holds its popup while it shows and is null
 * when it is not showing. Several tests go from a finished game back through the main menu into a
 * fresh GameScreen, and they check that state from the old game does not carry into the new one.
 */
using AnotherZombieGame.Entities;
using AnotherZombieGame.Screens;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AnotherZombieGame.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void StartPausesTheGameUnderAPopupAndAResumesIt()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                GameRun.Hold(0, new Vector2(1, 0));
                game.Step(10);
                game.Push(0, Buttons.Start, new Vector2(1, 0));
                // Start pauses the screen and creates the pause popup.
                Assert.True(screen.IsPaused);
                Assert.NotNull(GameRun.Get<PauseScreen>(screen, "sPauseScreen"));
                float x = player.X;
                game.Step(60);
                // While paused, 60 steps leave the player's X unchanged even though the stick is
                // still held.
                Assert.Equal(x, player.X);

                game.Push(0, Buttons.A, new Vector2(1, 0));
                Assert.False(screen.IsPaused);
                Assert.Null(GameRun.Get<PauseScreen>(screen, "sPauseScreen"));
                game.Step(30);
                // After A resumes, the popup field is null again. 30 steps then carry the player
                // more than one unit, near the 1.5 units that 0.05 per step gives.
                Assert.True(player.X > x + 1);
            }
        }

        [Fact]
        public void ALostControllerPausesAndBQuitsToTheMenu()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                // A default GamePadState reports the pad as disconnected, which is enough to pause
                // the game on the next step.
                InputManager.Xbox360GamePads[0].HeldState = new GamePadState();
                game.Step();
                Assert.True(screen.IsPaused);
                game.Push(0, Buttons.B);
                // From that pause, B leaves the game for the main menu.
                game.StepUntil(() => GameRun.Current is MainMenu);
            }
        }

        [Fact]
        public void DeathShowsTheDyingPopupThenTheScoreAndAReturnsToTheMenu()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                player.vPoints = 1234;
                player.vHealth = 1;
                game.Step(10);
                Zombie zombie = GameRun.List<Zombie>(screen, "lZombie")[0];
                // With 1 health, placing the first zombie on the player kills them, and the dying
                // popup must appear within 20 steps.
                zombie.Position = player.Position;
                game.StepUntil(() => GameRun.Get<DieingScreen>(screen, "sDieingScreen") != null, 20);
                DieingScreen dying = GameRun.Get<DieingScreen>(screen, "sDieingScreen");
                game.Step(60);
                // 60 steps into the dying popup, its CameraBlockObjectAlpha has risen to between
                // 0.3 and 0.4.
                Assert.InRange(dying.CameraBlockObjectAlpha, 0.3f, 0.4f);
                game.StepUntil(() => GameRun.Current is DeadScreen, 300);
                // The dead screen shows the score set before death, as text.
                Assert.Equal("1234", ((DeadScreen)GameRun.Current).ScoreDisplayText);
                game.Push(0, Buttons.A);
                game.StepUntil(() => GameRun.Current is MainMenu);
            }
        }

        [Fact]
        public void PausingDuringTheDeathFadeLeavesTheNextGameUnpaused()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                player.vHealth = 1;
                game.Step(10);
                GameRun.List<Zombie>(screen, "lZombie")[0].Position = player.Position;
                game.StepUntil(() => GameRun.Get<DieingScreen>(screen, "sDieingScreen") != null, 20);
                // Start is pushed while the dying popup is up, and this must not leave the next
                // game paused.
                game.Push(0, Buttons.Start);
                game.StepUntil(() => GameRun.Current is DeadScreen, 300);
                game.Push(0, Buttons.A);
                game.StepUntil(() => GameRun.Current is MainMenu);
                game.Push(0, Buttons.A, new Vector2(-1, 0));
                game.StepUntil(() => GameRun.Current is GameScreen);
                GameRun.Hold(0);
                game.Step();
                screen = (GameScreen)GameRun.Current;
                game.Push(0, Buttons.Start);
                Assert.NotNull(GameRun.Get<PauseScreen>(screen, "sPauseScreen"));
                game.Push(0, Buttons.A);
                // In the new game, Start and A must still open and close the pause popup normally,
                // leaving IsPaused false.
                Assert.False(screen.IsPaused);
                game.Step(10);
            }
        }

        [Fact]
        public void PooledBulletsAreHandedOutAgainAfterTheyExpire()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                var bullets = GameRun.List<Bullet>(screen, "lBullet");
                game.Push(0, Buttons.RightTrigger);
                Bullet first = Assert.Single(bullets);
                // 310 steps outlast the bullet's life, which empties the list.
                game.Step(310);
                Assert.Empty(bullets);
                game.Push(0, Buttons.RightTrigger);
                // The next shot hands back the same Bullet object, so expired bullets are reused.
                Assert.Same(first, Assert.Single(bullets));
            }
        }

        [Fact]
        public void ASecondGameLoadsItsContentAfresh()
        {
            using (GameRun game = new GameRun())
            {
                game.ToGameScreen();
                game.Push(0, Buttons.Start);
                game.Push(0, Buttons.B);
                // Pausing and then pressing B ends this game; A with the stick held left starts a
                // second one from the menu.
                game.StepUntil(() => GameRun.Current is MainMenu);
                game.Push(0, Buttons.A, new Vector2(-1, 0));
                game.StepUntil(() => GameRun.Current is GameScreen);
                GameRun.Hold(0);
                GameScreen screen = (GameScreen)GameRun.Current;
                game.Step(10);
                Zombie zombie = GameRun.List<Zombie>(screen, "lZombie")[0];
                zombie.Position = new Vector3(-3, 0, 0);
                // A zombie with 1 health at (-3, 0) is shot once. Reaching 50 points within 60
                // steps shows that shooting, hits and scoring work in the new game.
                zombie.vHealth = 1;
                game.Push(0, Buttons.RightTrigger);
                game.StepUntil(() => GameRun.Player(screen).vPoints == 50, 60);
            }
        }
    }
}
