/*
 * Checks zombie spawning, chasing, crowding, damage and door collision in a running game screen.
 * PlaceZombie is the shared setup. It lets the first wave spawn, then moves the first zombie in
 * lZombie to a chosen spot with chosen health, so a test can shoot it or collide with it directly.
 * Tests read zombies, bullets, explosions and doors straight from the screen's private lists. They
 * give the player large health where a long run would otherwise end in death. Kills are counted
 * through player.vPoints: a hit that does not kill earns 10, and a kill after it brings the total
 * to 60.
 */
using System.Linq;
using AnotherZombieGame.Entities;
using AnotherZombieGame.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AnotherZombieGame.Tests
{
    public class ZombieTests
    {
        /// <summary>
        /// A game whose zombies have all spawned, with one of them taken from the edge and put
        /// where the test wants it.
        /// </summary>
        static Zombie PlaceZombie(GameRun game, GameScreen screen, float x, float y, int health)
        {
            // Ten steps are enough for the first wave of four to spawn, so index 0 exists.
            game.Step(10);
            Zombie zombie = GameRun.List<Zombie>(screen, "lZombie")[0];
            zombie.X = x;
            zombie.Y = y;
            zombie.vHealth = health;
            // nTargetNode is cleared after the move, so no target chosen before the move stays
            // set.
            GameRun.Set(zombie, "nTargetNode", null);
            return zombie;
        }

        [Fact]
        public void ZombiesSpawnInWavesAtTheEdgesAndHurtThePlayer()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                var zombies = GameRun.List<Zombie>(screen, "lZombie");
                game.Step(10);
                // After 10 steps the first wave holds four zombies. Each one spawned beyond the
                // edges at Y 69, X 79, Y -109 or X -119.
                Assert.Equal(4, zombies.Count);
                Assert.All(zombies, zombie => Assert.True(zombie.Y > 69 || zombie.X > 79 || zombie.Y < -109 || zombie.X < -119));
                // The test waits up to 60 * 180 steps for any zombie to reach the player and hurt
                // them below 100 health.
                game.StepUntil(() => player.vHealth < 100, 60 * 180);
                player.vHealth = 100000;
                // With the player kept alive, later waves bring the zombie count up to seven.
                game.StepUntil(() => zombies.Count == 7, 60 * 60);
            }
        }

        [Fact]
        public void AZombieFindsThePlayerInAnyRoomThroughTheWindows()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                player.vHealth = 100000;
                var zombies = GameRun.List<Zombie>(screen, "lZombie");
                // The chaser starts at (80, 60), with health too large to run out.
                Zombie zombie = PlaceZombie(game, screen, 80, 60, 100000);
                // The others are taken away as they come, so no crowd stands between the two.
                System.Func<bool> reached = () =>
                {
                    // Counting down keeps the indexes valid if Destroy takes a zombie out of the
                    // list during the loop.
                    for (int i = zombies.Count - 1; i > -1; i--)
                    {
                        if (zombies[i] != zombie) zombies[i].Destroy();
                    }
                    // Coming within 2.5 units of the player counts as reaching them.
                    return Vector3.Distance(zombie.Position, player.Position) < 2.5f;
                };
                foreach (Vector3 room in new[] { new Vector3(-44, -70, 0), new Vector3(-44, 0, 0), new Vector3(0, -35, 0) })
                {
                    // The player is moved to each of three spots in turn, and the chaser must
                    // reach each one within 60 * 240 steps.
                    player.Position = room;
                    game.StepUntil(reached, 60 * 240);
                }
            }
        }

        [Fact]
        public void ZombiesNearThePlayerPushEachOtherApart()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Zombie first = PlaceZombie(game, screen, 10, 10, 1000);
                Zombie second = GameRun.List<Zombie>(screen, "lZombie")[1];
                // The second zombie is stacked exactly on the first near (10, 10); after 10 steps
                // the two must be more than 1.5 units apart.
                second.Position = first.Position;
                game.Step(10);
                Assert.True(Vector3.Distance(first.Position, second.Position) > 1.5f);
            }
        }

        [Fact]
        public void ShotsDamageThenKillAZombieForPointsAndItsPlaceIsRefilled()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                var zombies = GameRun.List<Zombie>(screen, "lZombie");
                var explosions = GameRun.List<Explosion>(screen, "lExplosion");
                // The zombie stands six units to the right with 30 health. Holding the right stick
                // right for one step turns the player toward it before firing.
                Zombie zombie = PlaceZombie(game, screen, 6, 0, 30);
                GameRun.Hold(0, rightStick: new Vector2(1, 0));
                game.Step();
                game.Push(0, Buttons.RightTrigger, default);
                // The first bullet takes 25 health, leaving 5, earns 10 points and is used up on
                // the hit.
                game.StepUntil(() => zombie.vHealth == 5, 60);
                Assert.Equal(10, player.vPoints);
                Assert.Empty(GameRun.List<Bullet>(screen, "lBullet"));

                game.Step(15);
                game.Push(0, Buttons.RightTrigger);
                game.StepUntil(() => !zombies.Contains(zombie), 60);
                // The second shot kills the zombie, bringing the total to 60 points, and one
                // explosion appears.
                Assert.Equal(60, player.vPoints);
                Explosion explosion = Assert.Single(explosions);
                // The dead zombie's slot goes back to vZombieSpawnPool, so live zombies plus the
                // pool still make four.
                Assert.Equal(4, zombies.Count + screen.vZombieSpawnPool);
                game.Step(60);
                Assert.Empty(explosions);
                // Within 60 steps the explosion is gone and a new zombie has refilled the wave to
                // four.
                Assert.Equal(4, zombies.Count);
            }
        }

        [Fact]
        public void TheKnifeSweepsAZombieInFront()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                Human player = GameRun.Player(screen);
                Zombie zombie = PlaceZombie(game, screen, 2, 0, 1000);
                GameRun.Hold(0, rightStick: new Vector2(1, 0));
                game.Step();
                game.Push(0, Buttons.LeftTrigger);
                game.Step(5);
                // One swing at a zombie two units in front takes 50 health and earns 10 points,
                // the same points as a bullet hit.
                Assert.Equal(950, zombie.vHealth);
                Assert.Equal(10, player.vPoints);
            }
        }

        [Fact]
        public void ClosedDoorsPushZombiesOutAlongTheDoorAndOpenDoorsDoNot()
        {
            using (GameRun game = new GameRun())
            {
                GameScreen screen = game.ToGameScreen();
                var doors = GameRun.List<Door>(screen, "lDoor");
                Zombie zombie = PlaceZombie(game, screen, 0, -17.2f, 1000);
                game.Step();
                // A zombie placed at Y -17.2 is pushed up past -16.2 in a single step by the
                // closed door there.
                Assert.True(zombie.Y > -16.2f);

                zombie.Position = new Vector3(-21.7f, 0, 0);
                game.Step();
                // The same happens at X -21.7: one step moves the zombie right of -20.7.
                Assert.True(zombie.X > -20.7f);

                // Once the door at (-22, 0) is opened, a zombie placed in it stays almost where it
                // was, left of -21.5.
                doors.First(door => door.X == -22 && door.Y == 0).vOpened = true;
                zombie.Position = new Vector3(-21.7f, 0, 0);
                game.Step();
                Assert.True(zombie.X < -21.5f);
            }
        }
    }
}
