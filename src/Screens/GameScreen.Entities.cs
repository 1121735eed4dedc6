/*
 * Runs the per-frame game rules of the zombie screen. Setup places doors, one player with a HUD
 * and four weapon stalls. Each frame then checks pausing and death, releases zombies from a spawn
 * pool, points zombies at the first human, resolves collisions and advances the counters.
 * v10Ticker cycles 1 to 10 and picks which collision group runs, so each group runs on three
 * frames in ten. The pool gains three zombies each time vMinuteTimer wraps while fewer than 50
 * exist, and one more per kill. Lists such as lDoor and lStalls are handed to entities by
 * reference, so items added later are still seen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall;
using AnotherZombieGame.Entities;
using AnotherZombieGame.Screens;
using AnotherZombieGame.Factories;
using FlatRedBall.Input;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Color = Microsoft.Xna.Framework.Color;
using Vector3 = Microsoft.Xna.Framework.Vector3;
namespace AnotherZombieGame.Screens
{
    public partial class GameScreen
    {
        /// <summary>
        /// Seconds accumulated from TimeManager.SecondDifference. On the call after it passes 59 it
        /// resets to 0, and the frame where it reads above 59 is when SpawnZombies queues more
        /// zombies.
        /// </summary>
        float vMinuteTimer;
        /// <summary>
        /// Frame counter that cycles 1 to 60, one step per CustomActivity call.
        /// </summary>
        int v60Ticker;
        /// <summary>
        /// Frame counter that cycles 1 to 10. CollisionActivity and UpdateZombies read it so that
        /// each kind of check runs only on chosen frames.
        /// </summary>
        int v10Ticker;
        /// <summary>
        /// Non-null while the pause popup is open; set back to null when A resumes play.
        /// </summary>
        PauseScreen sPauseScreen;
        /// <summary>
        /// Stays null until a dead human is found. Once set, CheckDead stops searching for deaths
        /// and fades the screen out instead.
        /// </summary>
        DieingScreen sDieingScreen;
        Xbox360GamePad mGamePad;
        /// <summary>
        /// One generator shared by stall and zombie placement, so successive calls give different
        /// values.
        /// </summary>
        Random rand;
        /// <summary>
        /// Loaded once here and handed to each zombie in SpawnAZombie, so all zombies share the
        /// same network object.
        /// </summary>
        FlatRedBall.AI.Pathfinding.NodeNetwork nZombieNodeNetwork;

        /// <summary>
        /// Called at the end of AddToManagers, after every factory has been bound to its list, so
        /// the CreateNew calls here add their entities to this screen's lists.
        /// </summary>
        void CustomInitialize()
        {
            //Sets up all the global game variables
            GlobalData.vCurrentLevel = 0;
            GlobalData.SetPaused(false);
            //Makes a reference to the gamepad because we use it all over in the code
            mGamePad = GlobalData.mGamePad;
            rand = new Random();
            nZombieNodeNetwork = FlatRedBall.Content.AI.Pathfinding.NodeNetworkSave.FromFile("Content/Entities/Zombie/NodeNetworkFile.nntx").ToNodeNetwork();

            // Starts fully opaque; CustomActivity drops it to 0 on its first call.
            CameraBlockAlpha = 1f;

            //Makes the programmer shapes invisible
            AllCollisionShape.Visible = false;
            HumanCollisionShape.Visible = false;
            RoomCollision.Visible = false;
            
            //Creates the minute and tick counters
            vMinuteTimer = 0;
            // Both tickers start at 1, so the first frame matches the first value of each cycle.
            v60Ticker = 1;
            v10Ticker = 1;

            //Creates all the doors
            SpawnDoors();

            //Creates the first (maybe only) player
            Human mPlayer = HumanFactory.CreateNew();
            //Spawns their HUD too
            HUD mPlayersHUD = HUDFactory.CreateNew(HUDLayer);
            // new Vector3() places the player at the origin.
            mPlayer.Position = new Vector3();
            // DoorList takes the list itself, so doors added to lDoor later are seen too.
            mPlayer.DoorList = lDoor;
            mPlayer.ThisPlayersHUD = mPlayersHUD;

            // Stalls come after the player because SpawnAStall hands lStalls to each human already
            // in lHuman.
            SpawnStalls();

            //Sets the camera back a bit so it can see more
            SpriteManager.Cameras[0].Z = 20f;
        }

        /// <summary>
        /// Pausing and death are checked before spawning and collisions. The tickers advance last,
        /// so every step in a frame reads the same v10Ticker value.
        /// </summary>
        void CustomActivity(bool firstTimeCalled)
        {
            // Clears the opaque block that CustomInitialize set, so the scene is visible from the
            // first frame on.
            if (firstTimeCalled) { CameraBlockAlpha = 0f; }
            //Checks if one of the players is trying to pause the game
            //Collision Activity
            //UpdateTickersAndTimers
            CheckPausing();
            CheckDead();
            SpawnZombies();
            UpdateZombies();
            CollisionActivity();
            UpdateTickersAndTimers();
        }
        /// <summary>
        /// Works in two phases. Until a death is seen it scans lHuman for vDead. After that, each
        /// frame it keeps CameraBlock over the camera and raises its alpha by 0.006, so from 0 the
        /// fade takes about 167 frames before the move to DeadScreen.
        /// </summary>
        void CheckDead()
        {
            if (sDieingScreen != null)
            {
                CameraBlock.X = SpriteManager.Cameras[0].X;
                CameraBlock.Y = SpriteManager.Cameras[0].Y;
                // Repeated float steps can pass 1 without equaling it. A value just above 1 is
                // snapped to 1 on the next frame, and the move to DeadScreen happens on the frame
                // after that, when the value reads exactly 1.
                if (CameraBlockAlpha < 1f)
                {
                    CameraBlockAlpha += 0.006f;
                }
                else if (CameraBlockAlpha > 1f) {
                    CameraBlockAlpha = 1f;
                }
                else if (CameraBlockAlpha == 1f) {
                    MoveToScreen(typeof(DeadScreen).FullName);
                }
            }
            else
            {
                // A human flagged vDead by CollisionActivity causes the dying popup to load. Its
                // block is placed at the camera with alpha 0, and that human's vPoints are
                // recorded as the score.
                for (int j = lHuman.Count - 1; j > -1; j--)
                {
                    if (lHuman[j].vDead == true)
                    {
                        sDieingScreen = LoadPopup(typeof(DieingScreen).FullName, false) as DieingScreen;
                        sDieingScreen.CameraBlockObject.Position = SpriteManager.Cameras[0].Position;
                        sDieingScreen.CameraBlockObjectAlpha = 0f;
                        GlobalData.SetScoreBoard(lHuman[j].vPoints);
                    }
                }
            }
        }
        /// <summary>
        /// While unpaused, any human's vWantToPause request pauses the screen. While paused, A on
        /// the shared gamepad resumes play and B leaves for the main menu through the loading
        /// screen. Activity calls CustomActivity whether or not the screen is paused, which is what
        /// lets this method see the unpause buttons.
        /// </summary>
        void CheckPausing()
        {
            //Checks for a pause state (If it's false)
            if (GlobalData.IsPaused() == false)
            {
                for (int i = lHuman.Count - 1; i > -1; i--)
                {
                    //Checks if any humans are trying to pause the game
                    if (lHuman[i].vWantToPause == true)
                    {
                        //If it is these lines of code run
                        lHuman[i].vWantToPause = false;
                        //Set the pause to true so we know
                        GlobalData.SetPaused(true);
                        //Call the Pause command
                        PauseThisScreen();
                        //If the sPauseScreen isn't instantiated do so and load it automatically
                        if (sPauseScreen == null)
                        {
                            // Shifting the popup's scene and its collision by the camera's X and Y
                            // puts the popup over the current view and keeps its collision lined
                            // up with what is drawn.
                            sPauseScreen = LoadPopup(typeof(PauseScreen).FullName, true) as PauseScreen;
                            sPauseScreen.SceneFile.Shift(new Vector3(SpriteManager.Cameras[0].X, SpriteManager.Cameras[0].Y, 0));
                            sPauseScreen.Collision.Shift(new Vector3(SpriteManager.Cameras[0].X, SpriteManager.Cameras[0].Y, 0));
                        }
                    }
                }
            }
            else
            {
                //Checks for if any player wants to unpause the game.
                if (mGamePad.ButtonPushed(Xbox360GamePad.Button.A) == true)
                {
                    //When we find one we set the pause screen to be finished //Causing it to close
                    sPauseScreen.IsActivityFinished = true;
                    //We then clear the pause screen (Set it to null)
                    sPauseScreen = null;
                    //Everything else is self explanitory
                    GlobalData.SetPaused(false);
                    UnpauseThisScreen();
                }else if (mGamePad.ButtonPushed(Xbox360GamePad.Button.B))
                {
                    //We set pause to false
                    GlobalData.SetPaused(false);

                    // Stops gamepad vibration before leaving; the pad comes from GlobalData and
                    // outlives this screen.
                    mGamePad.SetVibration(0, 0);

                    // GlobalData tells the loading screen which screen to load next, so it is set
                    // before moving there.
                    GlobalData.SetScreenToBeLoaded("MainMenu");
                    //Move to the loading screen
                    MoveToScreen(typeof(LoadingScreen).FullName);
                }
            }
        }
        /// <summary>
        /// Stall 1 always gets weapon 1, and weapons 2, 3 and 4 are dealt to the other three stalls
        /// in one of three rotations, so each weapon appears once. Example: rand4 = 3 gives rand2 =
        /// 4 and rand3 = 2, so the stalls with planets 4, 3 and 2 sell weapons 3, 4 and 2.
        /// </summary>
        void SpawnStalls()
        {
            // first, make a random number between 2 and 4 inclusive
            int rand4 = rand.Next(3) + 2;

            // rand2 & rand3 are what planets we make the remaining two
            // ... it is either 3 & 4, 4 & 2, 2 & 3
            int rand2, rand3;
            if (rand4 == 2) { rand2 = 3; rand3 = 4; }
            else if (rand4 == 3) { rand2 = 4; rand3 = 2; }
            else { rand2 = 2; rand3 = 3; }
            SpawnAStall(-44f, 0f, 1, 1); // guns
            
            SpawnAStall(-44f, -35f, rand4, 4); // spaceship
            SpawnAStall(00f, -35f, rand2, 3); // puzzle
            SpawnAStall(00f, -70f, rand3, 2); // moon
        }
        /// <summary>
        /// ID is stored as vWeaponForSale and Planet as vPlanet. lStalls is then handed to every
        /// human by reference, so each human also sees stalls made after this call.
        /// </summary>
        void SpawnAStall(float vX, float vY, int ID, int Planet)
        {
            WeaponStall nStall = WeaponStallFactory.CreateNew();
            nStall.X = vX;
            nStall.Y = vY;
            nStall.vWeaponForSale = ID;
            nStall.vPlanet = Planet;
            // also pass in the stall list
            for (int i = lHuman.Count - 1; i > -1; i--)
            {
                lHuman[i].StallList = lStalls;
            }
        }
        /// <summary>
        /// Splits collision work into four groups by v10Ticker: zombies against walls and each
        /// other on 3, 6 and 9; weapon hits on 2, 5 and 8; zombie damage to humans on 1, 4 and 7;
        /// humans against walls and closed doors on 4, 7 and 10. vSize 1, 2 or 3 chooses which of a
        /// zombie's three bodies is tested.
        /// </summary>
        void CollisionActivity()
        {
            
            if(v10Ticker == 3 || v10Ticker == 6 || v10Ticker == 9)
            {
                //Checking for the Zombie Collisions
                for (int i = lZombie.Count - 1; i > -1; i--)
                {
                    if (lZombie[i].vSize == 1)
                    {
                        // A zombie mass of 0 against 100 for the walls puts the whole push-out on
                        // the zombie, so the level shapes stay where they are.
                        lZombie[i].Body1.CollideAgainstMove(AllCollisionShape,0f,100f);
                    }
                    else if (lZombie[i].vSize == 2)
                    {
                        lZombie[i].Body2.CollideAgainstMove(AllCollisionShape, 0f, 100f);
                    }
                    else if (lZombie[i].vSize == 3)
                    {
                        lZombie[i].Body3.CollideAgainstMove(AllCollisionShape, 0f, 100f);
                    }

                    // A pair is only separated when both zombies have vLengthOfLOS under 25. The i
                    // != i2 test keeps a zombie from colliding with itself, and each pair is
                    // visited twice, once from each side.
                    for (int i2 = lZombie.Count - 1; i2 > -1; i2--)
                    {
                        if(lZombie[i].vLengthOfLOS < 25f && lZombie[i2].vLengthOfLOS < 25f)
                        {
                            if(i != i2 && lZombie[i].vSize == 1 && lZombie[i2].vSize == 1)
                            {
                                // Equal masses of 0.5 split the overlap evenly between the two
                                // zombies.
                                lZombie[i].Body1.CollideAgainstMove(lZombie[i2].Body1, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 1 && lZombie[i2].vSize == 2)
                            {
                                lZombie[i].Body1.CollideAgainstMove(lZombie[i2].Body2, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 1 && lZombie[i2].vSize == 3)
                            {
                                lZombie[i].Body1.CollideAgainstMove(lZombie[i2].Body3, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 2 && lZombie[i2].vSize == 1)
                            {
                                lZombie[i].Body2.CollideAgainstMove(lZombie[i2].Body1, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 2 && lZombie[i2].vSize == 2)
                            {
                                lZombie[i].Body2.CollideAgainstMove(lZombie[i2].Body2, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 2 && lZombie[i2].vSize == 3)
                            {
                                lZombie[i].Body2.CollideAgainstMove(lZombie[i2].Body3, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 3 && lZombie[i2].vSize == 1)
                            {
                                lZombie[i].Body3.CollideAgainstMove(lZombie[i2].Body1, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 3 && lZombie[i2].vSize == 2)
                            {
                                lZombie[i].Body3.CollideAgainstMove(lZombie[i2].Body2, 0.5f, 0.5f);
                            }
                            else if (i != i2 && lZombie[i].vSize == 3 && lZombie[i2].vSize == 3)
                            {
                                lZombie[i].Body3.CollideAgainstMove(lZombie[i2].Body3, 0.5f, 0.5f);
                            }
                        }
                    }
                }
            }
            // Every zombie is checked against every bullet, then against every knife.
            if (v10Ticker == 2 || v10Ticker == 5 || v10Ticker == 8)
            {
                //Checking to see if any zombies are getting shot
                for (int iZom = lZombie.Count - 1; iZom > -1; iZom--)
                {
                    for (int iBult = lBullet.Count - 1; iBult > -1; iBult--)
                    {
                        // Destroy takes an entity out of its list. The loop's own step reaches the
                        // next bullet, and a killed zombie's index is stepped down. The != -1 tests
                        // stop the remaining passes from indexing at -1 once the zombie at index 0
                        // is gone.
                        if (iZom != -1 && iBult != -1 && lZombie[iZom].vSize == 1)
                        {
                            if (lZombie[iZom].Body1.CollideAgainst(lBullet[iBult].Body))
                            {
                                // Damage must be strictly less than health to wound. Health 30
                                // against damage 10 leaves 20, destroys the bullet and scores 10.
                                // Health 10 against damage 10 kills instead.
                                if (lZombie[iZom].vHealth > lBullet[iBult].vDamage)
                                {
                                    lZombie[iZom].vHealth -= lBullet[iBult].vDamage;
                                    lBullet[iBult].Destroy();
                                    lHuman[0].vPoints += 10;
                                }
                                else
                                {
                                    // A kill leaves an explosion of the zombie's size at its
                                    // position and plays the sound. It steps iZom down past the
                                    // removed entry, queues one replacement zombie in the pool and
                                    // gives 50 points. All points go to lHuman[0].
                                    Explosion newExp = ExplosionFactory.CreateNew();
                                    newExp.vSize = lZombie[iZom].vSize;
                                    newExp.Position = lZombie[iZom].Position;
                                    lZombie[iZom].Destroy();
                                    Space_Explosion_sfx.Play();
                                    iZom--;
                                    vZombieSpawnPool += 1;
                                    lHuman[0].vPoints += 50;
                                }
                            }
                        }else if (iZom != -1 && iBult != -1 && lZombie[iZom].vSize == 2)
                        {
                            if(lZombie[iZom].Body2.CollideAgainst(lBullet[iBult].Body) == true)
                            {
                                if (lZombie[iZom].vHealth > lBullet[iBult].vDamage)
                                {
                                    lZombie[iZom].vHealth -= lBullet[iBult].vDamage;
                                    lBullet[iBult].Destroy();
                                    lHuman[0].vPoints += 10;
                                }
                                else
                                {
                                    Explosion newExp = ExplosionFactory.CreateNew();
                                    newExp.vSize = lZombie[iZom].vSize;
                                    newExp.Position = lZombie[iZom].Position;
                                    lZombie[iZom].Destroy();
                                    Space_Explosion_sfx.Play();
                                    iZom--;
                                    vZombieSpawnPool += 1;
                                    lHuman[0].vPoints += 50;
                                }
                            }
                        }else if (iZom != -1 && iBult != -1 && lZombie[iZom].vSize == 3)
                        {
                            if(lZombie[iZom].Body3.CollideAgainst(lBullet[iBult].Body) == true)
                            {
                                if (lZombie[iZom].vHealth > lBullet[iBult].vDamage)
                                {
                                    lZombie[iZom].vHealth -= lBullet[iBult].vDamage;
                                    lBullet[iBult].Destroy();
                                    lHuman[0].vPoints += 10;
                                }
                                else
                                {
                                    Explosion newExp = ExplosionFactory.CreateNew();
                                    newExp.vSize = lZombie[iZom].vSize;
                                    newExp.Position = lZombie[iZom].Position;
                                    lZombie[iZom].Destroy();
                                    Space_Explosion_sfx.Play();
                                    iZom--;
                                    vZombieSpawnPool += 1;
                                    lHuman[0].vPoints += 50;
                                }
                            }
                        }
                    }
                    // Follows the same rules as the bullet pass but uses the knife's vDamage; a
                    // wounding hit destroys the knife.
                    for(int i = lKnife.Count - 1; i > -1; i--)
                    {
                        if (iZom != -1 && i != -1 && lZombie[iZom].vSize == 1)
                        {
                            if (lZombie[iZom].Body1.CollideAgainst(lKnife[i].Body))
                            {
                                if (lZombie[iZom].vHealth > lKnife[i].vDamage)
                                {
                                    lZombie[iZom].vHealth -= lKnife[i].vDamage;
                                    lKnife[i].Destroy();
                                    lHuman[0].vPoints += 10;
                                }
                                else
                                {
                                    Explosion newExp = ExplosionFactory.CreateNew();
                                    newExp.vSize = lZombie[iZom].vSize;
                                    newExp.Position = lZombie[iZom].Position;
                                    lZombie[iZom].Destroy();
                                    Space_Explosion_sfx.Play();
                                    iZom--;
                                    vZombieSpawnPool += 1;
                                    lHuman[0].vPoints += 50;
                                }
                            }
                        }
                        else if (iZom != -1 && i != -1 && lZombie[iZom].vSize == 2)
                        {
                            if (lZombie[iZom].Body2.CollideAgainst(lKnife[i].Body) == true)
                            {
                                if (lZombie[iZom].vHealth > lKnife[i].vDamage)
                                {
                                    lZombie[iZom].vHealth -= lKnife[i].vDamage;
                                    lKnife[i].Destroy();
                                    lHuman[0].vPoints += 10;
                                }
                                else
                                {
                                    Explosion newExp = ExplosionFactory.CreateNew();
                                    newExp.vSize = lZombie[iZom].vSize;
                                    newExp.Position = lZombie[iZom].Position;
                                    lZombie[iZom].Destroy();
                                    Space_Explosion_sfx.Play();
                                    iZom--;
                                    vZombieSpawnPool += 1;
                                    lHuman[0].vPoints += 50;
                                }
                            }
                        }
                        else if (iZom != -1 && i != -1 && lZombie[iZom].vSize == 3)
                        {
                            if (lZombie[iZom].Body3.CollideAgainst(lKnife[i].Body) == true)
                            {
                                if (lZombie[iZom].vHealth > lKnife[i].vDamage)
                                {
                                    lZombie[iZom].vHealth -= lKnife[i].vDamage;
                                    lKnife[i].Destroy();
                                    lHuman[0].vPoints += 10;
                                }
                                else
                                {
                                    Explosion newExp = ExplosionFactory.CreateNew();
                                    newExp.vSize = lZombie[iZom].vSize;
                                    newExp.Position = lZombie[iZom].Position;
                                    lZombie[iZom].Destroy();
                                    Space_Explosion_sfx.Play();
                                    iZom--;
                                    vZombieSpawnPool += 1;
                                    lHuman[0].vPoints += 50;
                                }
                            }
                        }
                    }
                }
            }

            // Each zombie touching a human costs that human 1 health on each of these frames, so
            // one zombie in contact takes 3 health per 10 frames. vDead is set once health falls
            // below 1, and CheckDead acts on it the next frame.
            if(v10Ticker == 1 || v10Ticker == 4 || v10Ticker == 7)
            {
                for(int iHuma = lHuman.Count - 1; iHuma > -1; iHuma--)
                {
                    for(int iZomb = lZombie.Count - 1; iZomb > -1; iZomb--)
                    {
                        if(lZombie[iZomb].vSize == 1)
                        {
                            if(lHuman[iHuma].Body.CollideAgainst(lZombie[iZomb].Body1) == true)
                            {
                                lHuman[iHuma].vHealth -= 1;
                                if(lHuman[iHuma].vHealth < 1)
                                {
                                    lHuman[iHuma].vDead = true;
                                }
                            }
                        }else if (lZombie[iZomb].vSize == 2)
                        {
                            if (lHuman[iHuma].Body.CollideAgainst(lZombie[iZomb].Body2) == true)
                            {
                                lHuman[iHuma].vHealth -= 1;
                                if (lHuman[iHuma].vHealth < 1)
                                {
                                    lHuman[iHuma].vDead = true;
                                }
                            }
                        }else if (lZombie[iZomb].vSize == 3)
                        {
                            if (lHuman[iHuma].Body.CollideAgainst(lZombie[iZomb].Body3) == true)
                            {
                                lHuman[iHuma].vHealth -= 1;
                                if (lHuman[iHuma].vHealth < 1)
                                {
                                    lHuman[iHuma].vDead = true;
                                }
                            }
                        }
                    }
                }
            }

            if (v10Ticker == 4 || v10Ticker == 7 || v10Ticker == 10)
            {
                for(int iHuma = lHuman.Count - 1; iHuma > -1; iHuma--)
                {
                    // Humans take all of the push-out against the walls and against every door
                    // still closed; open doors are skipped, so humans can pass through them.
                    lHuman[iHuma].Body.CollideAgainstMove(HumanCollisionShape, 0f,1f);
                    for(int iDoor = lDoor.Count - 1; iDoor > -1; iDoor--)
                    {
                        if (lDoor[iDoor].vOpened == false)
                        {
                            lHuman[iHuma].Body.CollideAgainstMove(lDoor[iDoor].Body, 0f,1f);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Advances the counters after every other step of the frame. v10Ticker runs 1, 2 … 10 and
        /// then back to 1. vMinuteTimer adds the frame's seconds until it exceeds 59, and the next
        /// call resets it to 0 instead of adding.
        /// </summary>
        void UpdateTickersAndTimers()
        {
            if(vMinuteTimer > 59)
            {
                vMinuteTimer = 0;
            }
            else
            {
                vMinuteTimer += TimeManager.SecondDifference;
            }

            if(v60Ticker == 60)
            {
                v60Ticker = 1;
            }else
            {
                v60Ticker += 1;
            }

            if (v10Ticker == 10)
            {
                v10Ticker = 1;
            }
            else
            {
                v10Ticker += 1;
            }
        }
        /// <summary>
        /// Tests the six room rectangles in order and returns the number of the first one
        /// containing the point's X and Y, or 0 if none does. A point inside two overlapping rooms
        /// gets the lower number, and Z is ignored.
        /// </summary>
        int UpdateCurrentRoom(Vector3 obj)
        {
                if(Room1.IsPointOnOrInside(obj.X, obj.Y) == true)
                {
                    return 1;
                }
                else if(Room2.IsPointOnOrInside(obj.X,obj.Y) == true)
                {
                    return 2;
                }
                else if(Room3.IsPointOnOrInside(obj.X,obj.Y) == true)
                {
                    return 3;
                }
                else if(Room4.IsPointOnOrInside(obj.X,obj.Y) == true)
                {
                    return 4;
                }
                else if(Room5.IsPointOnOrInside(obj.X, obj.Y) == true)
                {
                    return 5;
                }
                else if(Room6.IsPointOnOrInside(obj.X,obj.Y) == true)
                {
                    return 6;
                }
            return 0;
        }
        /// <summary>
        /// Updates all zombies with the position of the first human
        /// </summary>
        void UpdateZombies()
        {
            // Runs one frame in ten, on the frame where UpdateTickersAndTimers will wrap v10Ticker
            // back to 1. Each zombie receives lHuman[0]'s position as of this frame, so with
            // several humans, zombies still follow only the first.
            if (v10Ticker == 10)
            {
                for (int j = lZombie.Count - 1; j > -1; j--)
                {
                    lZombie[j].vClosestHumanPosition = lHuman[0].Position;
                    if (v60Ticker == 5)
                    {
                        UpdateCurrentRoom(lZombie[j].Position);
                    }
                }
            }
        }
        void CustomDestroy() {}
        static void CustomLoadStaticContent(string contentManagerName) {}
        void SpawnAZombie()
        {
            Zombie newZombie = ZombieFactory.CreateNew();
            // rand.Next(4) yields 0 to 3, so tEdge is 1, 2, 3 or 4 and chooses the edge the zombie
            // starts on.
            float tEdge = rand.Next(4) + 1;
            // rand.Next(200) gives 0 to 199, so the offset runs from -120 to 79; for example, 50
            // gives -70.
            float tAlongEdge = rand.Next(200) - 120;
            newZombie.nZombieNodeNetwork = nZombieNodeNetwork;
            // rand.Next(3) gives 0 to 2, so vSize is 1, 2 or 3 and picks which body
            // CollisionActivity tests.
            newZombie.vSize = rand.Next(3) + 1;
            newZombie.DoorList = lDoor;

            // Edge 1 fixes Y at 70, edge 2 fixes X at 80, edge 3 fixes Y at -110 and edge 4 fixes
            // X at -120; tAlongEdge fills the other axis.
            if (tEdge == 1)
            {
                newZombie.X = tAlongEdge;
                newZombie.Y = 70f;
            }
            if (tEdge == 2)
            {
                newZombie.X = 80f;
                newZombie.Y = tAlongEdge;
            }
            if (tEdge == 3)
            {
                newZombie.X = tAlongEdge;
                newZombie.Y = -110f;
            }
            if (tEdge == 4)
            {
                newZombie.X = -120f;
                newZombie.Y = tAlongEdge;
            }
        }
        /// <summary>
        /// Releases at most one zombie per frame from the pool, so the starting pool of 4 set in
        /// PostInitialize brings zombies in on the first four frames. When vMinuteTimer reads over
        /// 59 and fewer than 50 zombies exist, 3 more are queued. The timer resets later in the
        /// same frame, so this adds only once per wrap.
        /// </summary>
        void SpawnZombies()
        {
            if(vZombieSpawnPool > 0)
            {
                SpawnAZombie(); vZombieSpawnPool -= 1;
            }
            if(vMinuteTimer > 59)
            {
                if(lZombie.Count < 50)
                {
                    vZombieSpawnPool += 3;
                }
            }
        }
        /// <summary>
        /// Places six doors at fixed spots, rotated 0 or 90 degrees and priced from 250 to 1000,
        /// none of them timed.
        /// </summary>
        void SpawnDoors()
        {
            SpawnADoorAt(00f, -17.5f, 00f, 500, false, 00);
            SpawnADoorAt(-22f, 00f, 90f, 250, false, 00);
            SpawnADoorAt(-44f, -17.5f, 00f, 750, false, 00);
            SpawnADoorAt(-22f, -35f, 90f, 750, false, 00);
            SpawnADoorAt(-44f, -52.5f, 00f, 750, false, 00);
            SpawnADoorAt(-22f, -70f, 90f, 1000, false, 00);
        }
        /// <summary>
        /// rotation is given in degrees and converted to radians for RotationZ, so 90 becomes about
        /// 1.571. Handing lDoor to every existing human and zombie gives them the same list
        /// DoorFactory was bound to in AddToManagers.
        /// </summary>
        void SpawnADoorAt(float x, float y, float rotation, int price, bool timed, int time)
        {
            Door newDoor = DoorFactory.CreateNew();
            newDoor.X = x;
            newDoor.Y = y;
            newDoor.RotationZ = (float)(rotation * (Math.PI / 180));
            newDoor.vPrice = price;
            newDoor.vTimed = timed;
            newDoor.vTime = time;
            for (int i = lHuman.Count - 1; i > -1; i--)
            {
                lHuman[i].DoorList = lDoor;
            }
            for (int i = lZombie.Count - 1; i > -1; i--)
            {
                lZombie[i].DoorList = lDoor;
            }
        }
    }
}
