/*
 * Checks the player character's movement, aiming, collision, weapons and HUD inside a running game
 * screen. Each test reaches the game screen with ToGameScreen and picks out the player with
 * GameRun.Player. It then holds sticks and triggers with Hold, taps buttons with Push and advances
 * frames with Step. Private counters such as loaded and spare rounds, the current weapon and the
 * reload flag are read and set by field name through Get and Set, so the tests pin those names.
 * The expected numbers follow from a walking speed of about 0.05 units per step and a pistol clip
 * of 8.
 */
using AnotherZombieGame.Entities;
using AnotherZombieGame.Screens;
using FlatRedBall;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AnotherZombieGame.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void TheStickMovesAndAimsThePlayerAndTheCameraFollows()
        {
            using (GameRun game = new GameRun())
            {
                Human player = GameRun.Player(game.ToGameScreen());
                // The first vector moves the player right and the second aims up. At about 0.05
                // units per step, 60 steps put X near 3, and aiming up gives a rotation of minus a
                // quarter turn.
                GameRun.Hold(0, new Vector2(1, 0), new Vector2(0, 1));
                game.Step(60);
                Assert.InRange(player.X, 2.8f, 3.2f);
                Assert.Equal(-MathHelper.PiOver2, player.RotationZ, 3);
                Assert.Equal(player.X, SpriteManager.Cameras[0].X, 3);
                // The camera tracks the player's X exactly and sits half a unit below the player
                // in Y.
                Assert.Equal(player.Y - 0.5f, SpriteManager.Cameras[0].Y, 3);
            }
        }

        [Fact]
        public void WallsAndClosedDoorsStopThePlayer()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                // The large health keeps zombies from killing the player during the long walks.
                player.vHealth = 100000;
                GameRun.Hold(0, new Vector2(1, 0));
                // In the open, 600 steps would carry the player about 30 units, so stopping
                // between 19 and 21 shows that a wall was hit.
                game.Step(600);
                Assert.InRange(player.X, 19f, 21f);

                GameRun.Hold(0, new Vector2(0, -1));
                player.X = 0;
                game.Step(600);
                Assert.InRange(player.Y, -17f, -15f);

                // The walk down from X = 0 stopped between -17 and -15. After the first door in
                // lDoor is opened, 120 more steps carry the player past -20, so that door is what
                // blocked the way.
                GameRun.List<Door>(screen, "lDoor")[0].vOpened = true;
                game.Step(120);
                Assert.True(player.Y < -20f);
            }
        }

        static int Loaded(Human player)
        {
            return GameRun.Get<int>(player, "vPistolLoaded");
        }

        [Fact]
        public void ThePistolFiresOncePerPullAndItsBulletFliesAndExpires()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                var bullets = GameRun.List<Bullet>(screen, "lBullet");
                GameRun.Hold(0, rightStick: new Vector2(0, 1), rightTrigger: 1);
                game.Step(30);
                Assert.Single(bullets);
                // Holding the trigger for 30 steps fires only one shot, leaving 7 of the 8 rounds.
                Assert.Equal(7, Loaded(player));
                float y = bullets[0].Y;
                game.Step();
                // A pistol bullet fired upward moves 0.25 units in Y per step.
                Assert.Equal(y + 0.25f, bullets[0].Y, 1);
                game.Step(300);
                // 300 more steps are enough for the bullet to expire and leave the list.
                Assert.Empty(bullets);
            }
        }

        [Fact]
        public void TheSMGFiresWhileHeldAndTheShotgunFiresFivePellets()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                var bullets = GameRun.List<Bullet>(screen, "lBullet");
                // Weapon 2 is the SMG here. Its clip is filled to 35 by hand before the trigger is
                // held.
                GameRun.Set(player, "vCurrentWeapon", 2);
                GameRun.Set(player, "vSMGLoaded", 35);
                GameRun.Hold(0, rightTrigger: 1);
                game.Step(26);
                // 26 held steps give six shots, taking the clip from 35 to 29, so the SMG keeps
                // firing while held rather than once per pull.
                Assert.Equal(6, bullets.Count);
                Assert.Equal(29, GameRun.Get<int>(player, "vSMGLoaded"));

                GameRun.Hold(0);
                // Releasing the trigger and waiting 300 steps clears the SMG bullets, so the five
                // bullets that follow all come from one shotgun pull.
                game.Step(300);
                GameRun.Set(player, "vCurrentWeapon", 3);
                GameRun.Set(player, "vShotgunLoaded", 6);
                game.Push(0, Buttons.RightTrigger);
                Assert.Equal(5, bullets.Count);
                // The shells go from 6 to 5 while five bullets appear, so each shotgun pull spends
                // one shell on five pellets.
                Assert.Equal(5, GameRun.Get<int>(player, "vShotgunLoaded"));
            }
        }

        [Fact]
        public void AnEmptyGunOnlyClicksAndAnEmptyClipReloads()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                var bullets = GameRun.List<Bullet>(screen, "lBullet");
                GameRun.Set(player, "vPistolLoaded", 0);
                game.Push(0, Buttons.RightTrigger);
                Assert.Empty(bullets);
                // Pulling on an empty pistol spawns no bullet but refills the clip. 8 loaded and
                // 104 spare means the spare count started at 112, which the X reload test agrees
                // with (107 + 5).
                Assert.Equal(8, Loaded(player));
                Assert.Equal(104, GameRun.Get<int>(player, "vPistolSpare"));

                GameRun.Set(player, "vPistolLoaded", 0);
                GameRun.Set(player, "vPistolSpare", 0);
                // The 130-step wait outlasts the reload started above, since the X test shows a
                // reload is over within 120 steps.
                game.Step(130);
                game.Push(0, Buttons.RightTrigger);
                Assert.Empty(bullets);
                // With nothing spare, the pull does nothing at all: no bullet appears and the clip
                // stays at 0.
                Assert.Equal(0, Loaded(player));
            }
        }

        [Fact]
        public void XReloadsFromSpareAndBlocksFiringUntilDone()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                GameRun.Set(player, "vPistolLoaded", 3);
                game.Push(0, Buttons.X);
                // From 3 loaded, X tops the clip up to 8, takes 5 from spare and sets vReloading.
                Assert.Equal(8, Loaded(player));
                Assert.Equal(107, GameRun.Get<int>(player, "vPistolSpare"));
                Assert.True(GameRun.Get<bool>(player, "vReloading"));
                game.Push(0, Buttons.RightTrigger);
                // A pull during the reload fires nothing. After 120 steps, the next pull fires
                // again.
                Assert.Equal(8, Loaded(player));
                game.Step(120);
                game.Push(0, Buttons.RightTrigger);
                Assert.Equal(7, Loaded(player));

                GameRun.Set(player, "vPistolLoaded", 0);
                GameRun.Set(player, "vPistolSpare", 5);
                game.Push(0, Buttons.X);
                // With only 5 spare, a reload from empty loads what there is and leaves spare at
                // 0.
                Assert.Equal(5, Loaded(player));
                Assert.Equal(0, GameRun.Get<int>(player, "vPistolSpare"));

                game.Step(120);
                GameRun.Set(player, "vPistolLoaded", 3);
                GameRun.Set(player, "vPistolSpare", 4);
                game.Push(0, Buttons.X);
                // 3 loaded plus 4 spare gives 7, short of a full clip, with spare emptied.
                Assert.Equal(7, Loaded(player));
                Assert.Equal(0, GameRun.Get<int>(player, "vPistolSpare"));
            }
        }

        [Fact]
        public void TheShouldersSwitchWeaponsAndWrap()
        {
            using (GameRun game = new GameRun())
            {
                Human player = GameRun.Player(game.ToGameScreen());
                game.Push(0, Buttons.RightShoulder);
                // The starting weapon is 1. Right moves it to 2, left twice goes from 2 to 1 to 3,
                // and right from 3 wraps back to 1.
                Assert.Equal(2, GameRun.Get<int>(player, "vCurrentWeapon"));
                game.Push(0, Buttons.LeftShoulder);
                game.Push(0, Buttons.LeftShoulder);
                Assert.Equal(3, GameRun.Get<int>(player, "vCurrentWeapon"));
                game.Push(0, Buttons.RightShoulder);
                Assert.Equal(1, GameRun.Get<int>(player, "vCurrentWeapon"));
            }
        }

        [Fact]
        public void TheKnifeSwingsBrieflyAndWaitsForItsDelay()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                var knives = GameRun.List<Knife>(screen, "lKnife");
                game.Push(0, Buttons.LeftTrigger);
                Knife knife = Assert.Single(knives);
                // The knife takes its damage from GlobalData.vKnifeDamage.
                Assert.Equal(GlobalData.vKnifeDamage, knife.vDamage);
                game.Step(5);
                // The swing is gone within 5 steps.
                Assert.Empty(knives);
                game.Push(0, Buttons.LeftTrigger);
                // A pull right after the swing gives no new swing, because the knife waits out a
                // delay between uses.
                Assert.Empty(knives);
                game.Step(30);
                game.Push(0, Buttons.LeftTrigger);
                // After 30 more steps a swing starts again, and it hands back the very same Knife
                // object, so knives are reused rather than built anew.
                Assert.Same(knife, Assert.Single(knives));
            }
        }

        [Fact]
        public void BoostLetsThePlayerSprintWithTheStickClickedIn()
        {
            using (GameRun game = new GameRun())
            {
                Human player = GameRun.Player(game.ToGameScreen());
                GameRun.Hold(0, new Vector2(1, 0), buttons: Buttons.LeftStick);
                game.Step(30);
                // Clicking the stick without vHasSprint leaves the player at normal speed,
                // covering about 1.5 units in 30 steps.
                Assert.InRange(player.X, 1.3f, 1.6f);
                GameRun.Set(player, "vHasSprint", true);
                game.Step(30);
                // With vHasSprint set, the next 30 steps add about 4 units, and vSprintLeft drops
                // by one per step from vSprintLength.
                Assert.InRange(player.X, 5.3f, 5.6f);
                Assert.Equal(GlobalData.vSprintLength - 30, GameRun.Get<int>(player, "vSprintLeft"));
            }
        }

        [Fact]
        public void TheHUDFollowsThePlayer()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                HUD hud = GameRun.List<HUD>(screen, "lHUD")[0];
                player.vPoints = 120;
                player.vHealth = 40;
                // One pistol shot is fired before the switch, so switching back later shows 7. The
                // SMG starts with nothing loaded, which the HUD shows as 0.
                game.Push(0, Buttons.RightTrigger);
                game.Push(0, Buttons.RightShoulder);
                game.Step();
                Assert.Equal("120", hud.ScoreDisplayText);
                Assert.Equal("0", hud.CurrentWeaponLoadedDisplayText);
                Assert.Equal(player.Position, hud.Position);
                Assert.False(hud.ReloadingTextVisible);
                Assert.False(hud.BuyingVisible);
                // Health 40 sets the health bar's right texture coordinate to 0.4, which crops the
                // bar's texture to 40 percent of its width.
                Assert.Equal(0.4f, GameRun.Get<Sprite>(hud, "HealthBar").RightTextureCoordinate, 3);
                // Only the marker sprite for the selected weapon is visible.
                Assert.True(GameRun.Get<Sprite>(hud, "SMGSelected").Visible);
                Assert.False(GameRun.Get<Sprite>(hud, "PistolSelected").Visible);

                game.Push(0, Buttons.LeftShoulder);
                game.Step();
                Assert.Equal("7", hud.CurrentWeaponLoadedDisplayText);
                game.Push(0, Buttons.X);
                // X on the pistol at 7 starts a reload, and the HUD shows the reloading text at
                // once.
                Assert.True(hud.ReloadingTextVisible);
            }
        }
    }
}
