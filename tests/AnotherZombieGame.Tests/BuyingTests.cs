/*
 * Drives the real game to its play screen through GameRun, stands the player at a door or weapon
 * stall, holds A for a few frames, and then checks points, opened doors, spare ammo, the sprint
 * flag and the HUD's buying message. Each GameRun starts in trial mode, and only the full-game
 * test turns it off, after it reaches the screen. Fields that the tests can't reach directly are
 * read and written by name through GameRun.Get and GameRun.Set.
 */
using System.Linq;
using AnotherZombieGame.Entities;
using AnotherZombieGame.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AnotherZombieGame.Tests
{
    public class BuyingTests
    {
        /// <summary>
        /// Stands the player at a spot and holds A long enough for a few buying checks.
        /// </summary>
        static void BuyAt(GameRun game, Human player, float x, float y)
        {
            // The position is set directly, so no walking is needed. A is released at the end so
            // that the next BuyAt begins from a frame with A up.
            player.Position = new Vector3(x, y, 0);
            GameRun.Hold(0, buttons: Buttons.A);
            game.Step(10);
            GameRun.Hold(0);
        }

        [Fact]
        public void PointsOpenADoorFromEitherSide()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                HUD hud = GameRun.List<HUD>(screen, "lHUD")[0];
                var doors = GameRun.List<Door>(screen, "lDoor");
                // The player stands at y = -15 and later at y = -20, one on each side of this
                // door. 400 points is refused, and 600 leaves 100, so this door costs 500.
                Door door = doors.First(d => d.X == 0 && d.Y == -17.5f);
                player.vPoints = 400;
                BuyAt(game, player, 0, -15);
                Assert.False(door.vOpened);
                Assert.Equal("You don't have enough points!", hud.BuyingDisplayText);

                player.vPoints = 600;
                BuyAt(game, player, 0, -20);
                Assert.True(door.vOpened);
                Assert.Equal(100, player.vPoints);

                // The player stands at x = -19 beside this door. 250 points go to 0, so it costs
                // 250.
                Door turned = doors.First(d => d.X == -22 && d.Y == 0);
                player.vPoints = 250;
                BuyAt(game, player, -19, 0);
                Assert.True(turned.vOpened);
                Assert.Equal(0, player.vPoints);
            }
        }

        /// <summary>
        /// First throws if no stall sells the item. Item 1's stall fills vPistolSpare, as the test
        /// below shows.
        /// </summary>
        static WeaponStall Selling(GameScreen screen, int item)
        {
            return GameRun.List<WeaponStall>(screen, "lStalls").First(stall => stall.vWeaponForSale == item);
        }

        [Fact]
        public void TheTrialSellsOnlyPistolAmmo()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                // The spare ammo starts below the maximum so that buying has room to fill it. The
                // checks that follow show the refill goes to the maximum for one vPistolAmmoPrice.
                GameRun.Set(player, "vPistolSpare", 10);
                player.vPoints = 10000;
                WeaponStall pistol = Selling(screen, 1);
                BuyAt(game, player, pistol.X, pistol.Y);
                Assert.Equal(GlobalData.vPistolMaximumSpareAmmo, GameRun.Get<int>(player, "vPistolSpare"));
                Assert.Equal(10000 - GlobalData.vPistolAmmoPrice, player.vPoints);

                // In trial mode stalls 2 to 4 take no points, and neither SMG ammo nor sprint is
                // gained.
                foreach (int item in new[] { 2, 3, 4 })
                {
                    WeaponStall stall = Selling(screen, item);
                    BuyAt(game, player, stall.X, stall.Y);
                }
                Assert.Equal(10000 - GlobalData.vPistolAmmoPrice, player.vPoints);
                Assert.Equal(0, GameRun.Get<int>(player, "vSMGSpare"));
                Assert.False(GameRun.Get<bool>(player, "vHasSprint"));
            }
        }

        [Fact]
        public void TheFullGameSellsEveryStallsItemOnce()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                HUD hud = GameRun.List<HUD>(screen, "lHUD")[0];
                // This is set after ToGameScreen because constructing GameRun sets trial mode back
                // to true.
                Guide.IsTrialMode = false;
                player.vPoints = 10000;
                foreach (int item in new[] { 2, 3, 4 })
                {
                    WeaponStall stall = Selling(screen, item);
                    BuyAt(game, player, stall.X, stall.Y);
                    // Each stall is bought at twice, and the points fall by each price only once,
                    // so a second purchase is refused. The last refusal, from stall 4, leaves the
                    // Boost message on the HUD.
                    BuyAt(game, player, stall.X, stall.Y);
                }
                Assert.Equal(GlobalData.vSMGMaximumSpareAmmo, GameRun.Get<int>(player, "vSMGSpare"));
                Assert.Equal(GlobalData.vShotgunMaximumSpareAmmo, GameRun.Get<int>(player, "vShotgunSpare"));
                Assert.True(GameRun.Get<bool>(player, "vHasSprint"));
                Assert.Equal("You already have Boost!", hud.BuyingDisplayText);
                Assert.Equal(10000 - GlobalData.vSMGAmmoPrice - GlobalData.vShotgunAmmoPrice - GlobalData.vSprintPrice, player.vPoints);

                // With 0 points and full pistol ammo, the "already have" message appears rather
                // than the points message, so that check comes first. Once the spare ammo is
                // emptied, the points check is the one that refuses.
                player.vPoints = 0;
                WeaponStall pistol = Selling(screen, 1);
                BuyAt(game, player, pistol.X, pistol.Y);
                Assert.Equal("You already have Laser Ammo!", hud.BuyingDisplayText);
                GameRun.Set(player, "vPistolSpare", 0);
                BuyAt(game, player, pistol.X, pistol.Y);
                Assert.Equal("You don't have enough points!", hud.BuyingDisplayText);
            }
        }
    }
}
