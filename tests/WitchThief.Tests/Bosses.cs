using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace WitchThief.Tests
{
    public class Bosses : GameTest
    {
        /// <summary>
        /// Single throws unless exactly one is in the scene, so callers count on one copy.
        /// </summary>
        static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>().Single(); }

        void Walk(float forward, float seconds)
        {
            Game.Execute("axis MoveVertical " + forward);
            Game.Execute("seconds " + seconds);
            // The axis goes back to 0 so the player stops instead of drifting on.
            Game.Execute("axis MoveVertical 0");
        }

        // Runs frames until the condition holds (at most the given seconds).
        static void Until(System.Func<bool> done, float seconds)
        {
            // There are seconds * 10 checks, 6 frames apart. For example, 5 seconds gives at most
            // 50 checks over 300 frames, and the loop ends early once done holds.
            for (int i = 0; i < seconds * 10 && !done(); i++) Game.Execute("frames 6");
        }

        /// <summary>
        /// These are the bullets alive now that weren't in the snapshot. Bullets that were
        /// destroyed meanwhile are already gone from allBullets.
        /// </summary>
        static Bullet[] Fired(Bullet[] before) { return Bullet.allBullets.Except(before).ToArray(); }

        static Bullet[] Spawned(string spawn, float seconds)
        {
            Bullet[] before = Bullet.allBullets.ToArray();
            Game.Execute("spawn " + spawn);
            Game.Execute("seconds " + seconds);
            return Fired(before);
        }

        /// <summary>
        /// Heading around y in degrees, 0 along +z and 90 along +x. For example, (1, 0, 1) gives
        /// 45.
        /// </summary>
        static float Flat(Vector3 v) { return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg; }

        // Shoots the enemies down one by one, stepping in front of each (the shots fly ahead), until none is left.
        static void ShootDown()
        {
            // At most 30 passes, so enemies that can't be hit end the loop instead of hanging the
            // test.
            for (int i = 0; i < 30 && Enemy.allEnemies.Count > 0; i++)
            {
                Transform enemy = Enemy.allEnemies[0].transform, player = WitchThiefBehaviour.thePlayer.transform;
                Step("MoveHorizontal", () => enemy.position.x - player.position.x);
                // The player stops 5 units short in z, because the shots fly ahead along +z.
                Step("MoveVertical", () => enemy.position.z - 5f - player.position.z);
                Game.Execute("hold Shoot");
                Game.Execute("seconds 1");
                Game.Execute("release Shoot");
            }
        }

        // Holds a move axis towards the given distance left to go, until within half a unit.
        static void Step(string axis, System.Func<float> left)
        {
            // The sign is read again each frame, so an overshoot turns the player back. Each axis
            // gets at most 120 frames.
            for (int f = 0; f < 120 && Mathf.Abs(left()) > 0.5f; f++)
            {
                Game.Execute("axis " + axis + " " + Mathf.Sign(left()));
                Game.Execute("frames 1");
            }
            Game.Execute("axis " + axis + " 0");
        }

        // J24 on Easy and on Insane, each emitter off to the side: the rotating one turns out a bullet every few degrees, more
        // of them the higher the difficulty's emit scale; the circle rings five bullets flying outwards; direct fires a stream
        // ahead at the enemy bullet's speed times the difficulty's; the burst pauses between bursts; the trail drops more
        // bullets per unit it travels the higher the emit scale; the rainbow tints each bullet the next colour. Direct, burst
        // and the arc enemy's repeating circle fire every shot, not just the first, as often as the emit scale asks.
        [Fact]
        public void EmittersFireAsTheirNamesSayScaledByTheDifficulty()
        {
            var turn = new System.Collections.Generic.List<int>();
            var trail = new System.Collections.Generic.List<float>();
            var direct = new System.Collections.Generic.List<int>();
            var bursts = new System.Collections.Generic.List<int>();
            var rings = new System.Collections.Generic.List<int>();
            foreach (string difficulty in new[] { "buttonEasy", "buttonInsane" })
            {
                Play(difficulty: difficulty);
                Game.Execute("key Backslash");
                Game.Execute("key T");

                Bullet[] shots = Spawned("Emitter_Rotating -20 1 0", 4.3f);
                float[] angles = shots.Select(b => Flat(b.transform.forward)).ToArray();
                // Each pair of consecutive bullets turns by 0.1 to 12 degrees: never twice along
                // the same heading, never a wide gap.
                Assert.All(angles.Zip(angles.Skip(1), (a, b) => Mathf.DeltaAngle(a, b)), step => Assert.InRange(step, 0.1f, 12f));
                turn.Add(shots.Length);

                shots = Spawned("Emitter_Circle -30 1 0", 0.3f);
                Assert.Equal(5, shots.Length);
                Vector3 centre = new Vector3(-30f, 1f, 0f);
                // Each bullet faces within 1 degree of its offset from the spawn point, so it
                // flies straight outwards.
                Assert.All(shots, b => Assert.InRange(Vector3.Angle(b.transform.forward, b.transform.position - centre), 0f, 1f));
                // Rounded headings must give five different values, so no two bullets share a
                // line.
                Assert.Equal(5, shots.Select(b => Mathf.Round(Flat(b.transform.forward))).Distinct().Count());

                // The next three fire along their own columns of x.
                shots = Spawned("Emitter_Direct -50 1 0", 1f);
                Assert.NotEmpty(shots);
                Assert.All(shots, b => Assert.InRange(Vector3.Angle(b.transform.forward, Vector3.forward), 0f, 0.5f));
                Vector3 from = shots[0].transform.position;
                Game.Execute("seconds 1");
                // The assertion below expects 8 units a second, times the difficulty's bullet
                // speed.
                float speed = 8f * WitchThiefBehaviour.currentDiffBulletSpeed;
                Assert.InRange(shots[0].transform.position.z - from.z, speed - 0.2f, speed + 0.2f);
                // Bullets are counted by exact x. This holds only while every emitter keeps its
                // own x and its bullets never move sideways.
                direct.Add(Bullet.allBullets.Count(b => b.transform.position.x == -50f));

                Bullet[] before = Bullet.allBullets.ToArray();
                Game.Execute("spawn Emitter_DirectBurst -40 1 0");
                // The lambda counts again at each call, so one snapshot serves all three readings
                // below.
                System.Func<int> burst = () => Fired(before).Count(b => b.transform.position.x == -40f);
                Game.Execute("seconds 1.2");
                int first = burst();
                bursts.Add(first);
                Game.Execute("seconds 0.7");
                // This point falls in the pause between bursts, so the count must not change.
                Assert.Equal(first, burst());
                Game.Execute("seconds 1.2");
                // For example, a first burst of 8 expects 16 or 17. A first burst of 15 expects 20
                // or 21.
                int twice = Mathf.Min(2 * first, 20); // as many again, up to the emitter's twenty (and the shot then on its way)
                Assert.InRange(burst(), twice, twice + 1);

                shots = Spawned("BulletTrail -10 1 0", 2f).Where(b => b.transform.position.x == -10f).ToArray();
                // The trail starts at z 0 and moves along +z, so its z is the distance travelled,
                // and shots / travelled is bullets per unit.
                float travelled = Object.FindObjectsOfType<Emitter_EmitOverDistance>().Single().transform.position.z;
                // A shot lies between the trail's start and its present z, plus up to 2 s of
                // flight at bullet speed.
                Assert.All(shots, b => Assert.InRange(b.transform.position.z, 0f, travelled + 2f * speed));
                trail.Add(shots.Length / travelled);

                // Only bullets with a particle system are kept, since that system's start colour
                // is the tint compared below.
                shots = Spawned("Emitter_Rainbow 10 1 0", 1f).Where(b => b.GetComponentInChildren<ParticleSystem>() != null).ToArray();
                Color[] colours = Object.FindObjectsOfType<Emitter_Rotating>().Single(e => e.useColourShift).bulletColours;
                // There must be more shots than colours, so the cycle wraps and i % colours.Length
                // is checked past the end.
                Assert.True(shots.Length > colours.Length);
                for (int i = 0; i < shots.Length; i++)
                    Assert.Equal(colours[i % colours.Length], shots[i].GetComponentInChildren<ParticleSystem>().main.startColor.color);

                // The arc enemy's circle rings at once, then every second over the emit scale of its 1 s bursts, 2 s apart.
                Game.Execute("spawn Enemy_ArcFire -60 1 20");
                Game.Execute("seconds 3.3");
                // Only the repeating circle has repeatCount above 1000. Its drop below
                // int.MaxValue is taken as the rings it has fired.
                rings.Add(int.MaxValue - Object.FindObjectsOfType<Emitter_Circle>().Single(e => e.repeatCount > 1000).repeatCount);
            }
            // Each list holds Easy at index 0 and Insane at index 1.
            Assert.True(turn[1] > 3 * turn[0], string.Join(" ", turn));
            Assert.True(trail[1] > 2 * trail[0], string.Join(" ", trail));
            // Each shot after the first keeps the difficulty's emit scale.
            Assert.True(direct[1] > 3 * direct[0], string.Join(" ", direct));
            Assert.True(bursts[1] > 2 * bursts[0], string.Join(" ", bursts));
            // In 3.3 s, Easy rings once and Insane three times.
            Assert.Equal(new[] { 1, 3 }, rings);
        }


        // J25: the ordered enemy waits at its post, walks to a random point on the ground 2 to 7 away, turns a quarter, rings
        // bullets round itself and teleports back to its post facing as the post does, each order marking itself complete so
        // the next begins, and round again; one placed turned walks to its point as well. The boss death explosion sets off its
        // little explosions, then its big one, and goes.
        [Fact]
        public void MovementOrdersRunInTurnAndTheDeathExplosionGoesOff()
        {
            Play();
            Game.Execute("spawn MovementOrders -30 0 0");
            Transform enemy = Find<Order_TeleportPosition>().transform;
            Vector3 post = new Vector3(-30f, 0f, 0f);
            // Two rounds show that the orders start over after the teleport.
            for (int round = 0; round < 2; round++)
            {
                Game.Execute("seconds 0.9");
                Assert.Equal(post, enemy.position);
                // A heading past 1 degree means the walk is over and the quarter turn has begun.
                Until(() => enemy.eulerAngles.y > 1f, 5f);
                Vector3 stop = enemy.position;
                Assert.InRange(Vector3.Distance(stop, post), 1.8f, 7.2f); // it halts within 0.1 and a frame's step of its point
                Assert.Equal(post.y, stop.y);
                float turned = 0f;
                // The round's ring shows up as one more Emitter_Circle. turned keeps the heading
                // from the frame before, when the turn had ended.
                for (int frame = 0; frame < 180 && Count("Emitter_Circle") == round; frame++)
                {
                    turned = enemy.eulerAngles.y;
                    Game.Execute("frames 1");
                }
                // The precision argument compares after rounding to one decimal place.
                Assert.Equal(90f, turned, 1);
                Assert.Equal(stop + Vector3.up, Object.FindObjectsOfType<Emitter_Circle>().Last().transform.position);
                Game.Execute("frames 3");
                // Three frames after the ring, it is back at its post.
                Assert.Equal(post, enemy.position);
                Assert.Equal(0f, enemy.eulerAngles.y);
            }

            // Placed turned a quarter, another walks to its random point all the same.
            Game.Execute("spawn MovementOrders -50 0 0");
            // The new enemy stands at x -50 and the first at -30, so x < -40 picks the new one.
            Transform placed = Object.FindObjectsOfType<Order_TeleportPosition>().Single(o => o.transform.position.x < -40f).transform;
            placed.rotation = Quaternion.Euler(0f, 90f, 0f);
            // The check is past 91 degrees because it starts at 90.
            Until(() => placed.eulerAngles.y > 91f, 5f);
            Assert.InRange(Vector3.Distance(placed.position, new Vector3(-50f, 0f, 0f)), 1.8f, 7.2f);

            Game.Execute("spawn BossDeathExplosion 30 1 0");
            Game.Execute("seconds 1.1");
            // Four to six allows for frame timing around 1.1 s.
            Assert.InRange(Count("FX_BossLittleExplosion"), 4, 6);
            Assert.Equal(0, Count("FX_BossBigExplosion"));
            Game.Execute("seconds 1");
            Assert.Equal(1, Count("FX_BossBigExplosion"));
            Game.Execute("seconds 1");
            Assert.Empty(Object.FindObjectsOfType<BossDeathExplosion>());
        }

        // J23's boss orders: a turn faster than the order's 1 degree mark either side in a frame still ends as far round as asked.
        [Fact]
        public void BossOrdersTurnTheBossAsFarAsAsked()
        {
            Play();
            Type("spawn Boss_Stage1 40 0 0");
            Boss boss = Find<Boss_Stage1>();
            boss.bom.StartCoroutine(boss.bom.Order_RotateOverTime(15f, 20f));
            Game.Execute("seconds 1");
            // After rounding to one decimal, the boss is at 15 degrees even though one frame's
            // turn overshoots the order's 1-degree mark.
            Assert.Equal(15f, boss.transform.eulerAngles.y, 1);
        }

        // J26: the player walks into the arena shooting, so shots cross its entrance first; the player's entering starts it:
        // the entrance door closes and a wave stands on the spawn lines facing in; each wave shot down brings the next after a
        // moment, three in all, and then the exit door opens.
        [Fact]
        public void ArenaWavesComeOneAfterAnotherAndTheExitOpens()
        {
            Play();
            Game.Execute("key Backslash");
            Game.Execute("key T");
            Game.Execute("spawn Arena -40 0 15");
            ArenaManager arena = Find<ArenaManager>();
            // Moving left lines the player up with the arena at x -40.
            Game.Execute("axis MoveHorizontal -1");
            Game.Execute("seconds 2.5");
            Game.Execute("axis MoveHorizontal 0");
            Game.Execute("hold Shoot");
            Game.Execute("seconds 1");
            // Shots crossing the entrance must not start the arena: the entrance is still open.
            Assert.DoesNotContain(arena.doorEntrance.parameters, p => p.name == "Close");
            Walk(1f, 0.4f);
            // 0.4 s forward takes the player over the entrance, which closes it.
            Assert.Contains(arena.doorEntrance.parameters, p => p.name == "Close");
            Game.Execute("release Shoot");
            for (int wave = 0; wave < arena.numberOfWaves; wave++)
            {
                Until(() => Enemy.allEnemies.Count > 0, 3f);
                Assert.NotEmpty(arena.waveEntities);
                // For a point on the segment, the sum of its distances to the two ends equals the
                // length. For example, the middle of a 10-unit line gives 5 + 5 - 10 = 0. A point
                // 1 to the side of the middle gives 2 * sqrt(26) - 10, about 0.2, which fails.
                Assert.All(arena.waveEntities, e => Assert.Contains(arena.spawnLinesBase.Concat(arena.spawnLinesHard), line =>
                    Vector3.Distance(line.lineStart.position, e.transform.position) + Vector3.Distance(e.transform.position, line.lineEnd.position)
                    - Vector3.Distance(line.lineStart.position, line.lineEnd.position) < 0.01f && e.transform.rotation == line.lineStart.rotation));
                // The exit stays shut while any wave is left.
                Assert.DoesNotContain(arena.doorExit.parameters, p => p.name == "Open");
                ShootDown();
                Assert.Empty(Enemy.allEnemies);
            }
            Game.Execute("seconds 2");
            Assert.Contains(arena.doorExit.parameters, p => p.name == "Open");
        }

        // J26: the wave's final emitter waits while two enemies stand (the last two spawned; the others felled), and comes to
        // the one left standing when the other falls.
        [Fact]
        public void TheLastEnemyStandingInAnArenaWaveGetsTheFinalEmitter()
        {
            Play();
            Game.Execute("key Backslash");
            Game.Execute("key T");
            Game.Execute("spawn Arena -40 0 15");
            ArenaManager arena = Find<ArenaManager>();
            Game.Execute("axis MoveHorizontal -1");
            Game.Execute("seconds 2.5");
            Game.Execute("axis MoveHorizontal 0");
            Walk(1f, 0.4f);
            Until(() => Enemy.allEnemies.Count > 0, 3f);
            Entity[] wave = arena.waveEntities.ToArray();
            // The last two entities in waveEntities are the two left standing.
            Entity other = wave[wave.Length - 2], last = wave[wave.Length - 1];
            System.Func<Entity, bool> armed = e => e.transform.Find(arena.finalEnemyBulletEmitter.name + "(Clone)") != null;
            // Damage equal to its own HP fells each of the others.
            foreach (Entity e in wave.Take(wave.Length - 2)) e.DealDamage(e.HP);
            Until(() => Enemy.allEnemies.Count == 2, 3f);
            // Six frames give the emitter time to appear if it were handed out too early.
            Game.Execute("frames 6");
            Assert.False(armed(other) || armed(last));
            other.DealDamage(other.HP);
            // Unity's == makes a destroyed object equal null, so this waits until the other is
            // gone.
            Until(() => other == null, 3f);
            Game.Execute("frames 6");
            Assert.True(armed(last));
        }

        // J27: the dungeon chains roomCount (4 to 6) rooms and one more from the spawn room at the origin to an end room, each
        // starting where the last one ends: battle rooms on odd numbers, their arenas harder by the room's number, corridors
        // between. Walking into the first battle room runs its arena's waves (shot down) to its open exit.
        [Fact]
        public void TheDungeonChainsItsRoomsAndTheirArenasRun()
        {
            Play();
            Game.Execute("key Backslash");
            Game.Execute("key T");
            Game.Execute("spawn DungeonManager 0 0 0");
            // One frame lets the dungeon build its room list.
            Game.Execute("frames 1");
            DungeonManager dungeon = Find<DungeonManager>();
            var rooms = dungeon.roomList;
            Assert.InRange(dungeon.roomCount, 4, 6);
            // One more than roomCount, for the end room.
            Assert.Equal(dungeon.roomCount + 1, rooms.Count);
            Assert.Equal(DungeonRoom.RoomType.StartRoom, rooms[0].roomType);
            Assert.Equal(Vector3.zero, rooms[0].transform.position);
            Assert.Equal(DungeonRoom.RoomType.BossRoom, rooms[rooms.Count - 1].roomType);
            for (int r = 1; r < rooms.Count; r++)
            {
                Assert.True(Vector3.Distance(rooms[r - 1].endPoint.position, rooms[r].transform.position) < 0.001f);
                Assert.True(Quaternion.Angle(rooms[r - 1].endPoint.rotation, rooms[r].transform.rotation) < 0.01f);
                // The end room has no room number or type check past its placement.
                if (r == rooms.Count - 1) break;
                Assert.Equal(r, rooms[r].roomNumber);
                Assert.Equal(r % 2 == 1 ? DungeonRoom.RoomType.BattleRoom : DungeonRoom.RoomType.Corridor, rooms[r].roomType);
                // For example, room 1 gives 4, room 3 gives 6, room 5 gives 8.
                if (r % 2 == 1) Assert.Equal(3f + r, rooms[r].myArena.waveDifficulty);
            }

            ArenaManager arena = rooms[1].myArena;
            // 1.8 s forward takes the player into room 1, whose entrance then closes.
            Walk(1f, 1.8f);
            Assert.Contains(arena.doorEntrance.parameters, p => p.name == "Close");
            for (int wave = 0; wave < arena.numberOfWaves; wave++)
            {
                Until(() => arena.waveEntities.Count > 0 && Enemy.allEnemies.Count > 0, 3f);
                // Every wave must stand within room 1's stretch of z.
                Assert.All(arena.waveEntities, e => Assert.InRange(e.transform.position.z, 20f, 50f));
                ShootDown();
            }
            Game.Execute("seconds 2");
            Assert.Contains(arena.doorExit.parameters, p => p.name == "Open");
        }

        // J23 in a stage as played: the wolf waits on the way and shots do nothing before its fight; the trigger zone begins
        // the fight once, also when walked into again; shots then hurt it; its first spell card runs out (lost), the next is
        // broken in time (bonus); at its last phase, a spell card too, it dies with a sweep of the field, the card collected and
        // its timer faded, its score and crystal drops; the angel's death then ends the stage. The HUD's boss bar follows the
        // boss's hit points. On Insane the tally's rank is A+, and the stage just completed is the one aced.
        [Fact]
        public void TheStageBossesFightFromTheirTriggersToTheStageEnd()
        {
            Play(difficulty: "buttonInsane");
            Game.Execute("key Backslash");
            Game.Execute("key T");
            Boss wolf = Find<Boss_Stage1MidBoss>(), angel = Find<Boss_Stage1EndBoss>();
            Game.Execute("hold Shoot");
            Game.Execute("seconds 2");
            Assert.Null(WitchThiefBehaviour.currentBoss);
            // Shots fired before the fight leave the wolf at full PhaseHP with no current boss.
            Assert.Equal(Prefabs.PhaseHP, wolf.HP);

            // In, out and in again: spellCardTotal of 1 below shows the trigger began the fight
            // only once.
            Walk(1f, 1.3f);
            Walk(-1f, 0.3f);
            Walk(1f, 0.3f);
            Game.Execute("seconds 6");
            Assert.Same(wolf, WitchThiefBehaviour.currentBoss);
            Assert.Equal(1, WitchThiefBehaviour.spellCardTotal);
            Assert.InRange(wolf.HP, 1, Prefabs.PhaseHP - 1);
            // The bar may lag the boss's HP fraction by up to 0.2, or lead it by 0.05.
            Assert.InRange(WitchThiefBehaviour.guiManager.gameUI.bossHPSlider.value - (float)wolf.HP / wolf.maxHP, -0.05f, 0.2f);

            Game.Execute("release Shoot");
            // With no shots, 28 s lets the first spell card run out.
            Game.Execute("seconds 28");
            Text outcome = WitchThiefBehaviour.guiManager.gameUI.spellOutcomePanel.GetComponentInChildren<Text>();
            Assert.Equal("Spell Card Lost", outcome.text);
            Assert.Equal(0, WitchThiefBehaviour.spellCardScore);
            Game.Execute("key H");
            // H only counts once invincibility is over and the next phase has begun.
            Until(() => !wolf.invincible && wolf.currentBossStage == 1, 6f);
            Game.Execute("key H");
            Game.Execute("frames 6");
            Assert.Equal("Spell Card Collected!", outcome.text);
            Assert.True(WitchThiefBehaviour.spellCardScore > 0);
            Until(() => !wolf.invincible, 6f);
            Game.Execute("seconds 0.5"); // its timer shown
            // The score is kept so the last card can be shown to add to it.
            int bonus = WitchThiefBehaviour.spellCardScore;
            Game.Execute("key H");
            Game.Execute("frames 1");
            Assert.Null(WitchThiefBehaviour.currentBoss);
            Assert.NotEmpty(Object.FindObjectsOfType<BulletSphericalSweeper>());
            Game.Execute("seconds 7");
            Assert.Equal(2, WitchThiefBehaviour.spellCardsCollected);
            Assert.True(WitchThiefBehaviour.spellCardScore > bonus);
            Assert.Equal(0f, WitchThiefBehaviour.guiManager.gameUI.stageTimerText.GetComponent<CanvasGroup>().alpha);
            // 10000 is the score a boss gives, as the every-boss test counts too.
            Assert.Equal(10000, WitchThiefBehaviour.enemyScore);
            Assert.True(WitchThiefBehaviour.pickupScore >= 100, "crystals: " + WitchThiefBehaviour.pickupScore);

            Walk(1f, 1f);
            Assert.Same(angel, WitchThiefBehaviour.currentBoss);
            // Each of the angel's phases is taken with H once its invincibility ends.
            for (int phase = 0; phase < angel.bossStages; phase++)
            {
                Until(() => !angel.invincible && angel.currentBossStage == phase, 6f);
                Game.Execute("key H");
                Game.Execute("frames 6");
            }
            Game.Execute("seconds 7");
            Assert.Equal(WitchThiefBehaviour.gameState.StageComplete, WitchThiefBehaviour.currentState);
            // 25 s for the stage-complete tally to show its rank.
            Game.Execute("seconds 25");
            Assert.Equal("rankAPlus", WitchThiefBehaviour.guiManager.stageCompleteUI.scoreRankImage.sprite.name);
            Steamworks.SteamUserStats.GetAchievement("a_ForestAced", out bool aced);
            Assert.True(aced);
        }

        // J23: Boss_Stage1's spell card (its second phase) lasts as long as its pattern; survived to the end, it moves the boss on
        // to its third phase with that phase's hit points, where it attacks again.
        [Fact]
        public void ASpellCardSurvivedToItsEndMovesTheBossOnToItsNextPhase()
        {
            Play(difficulty: "buttonEasy");
            Game.Execute("key Backslash");
            Game.Execute("key T");
            Game.Execute("spawn Boss_Stage1 0 0 8"); // its trigger zone on the player
            Boss_Stage1 boss = Find<Boss_Stage1>();
            boss.ArenaRadius = 8f; // the host's arena: its random points keep clear of the player, who would stop a move across her
            Game.Execute("frames 2");
            Assert.Same(boss, WitchThiefBehaviour.currentBoss);
            Until(() => !boss.invincible, 5f);
            Game.Execute("key H");
            Game.Execute("frames 6");
            Assert.Equal(1, boss.currentBossStage);
            Until(() => boss.currentBossStage == 2, 50f); // its pattern's waits and moves take about 12 s
            Assert.Equal(2, boss.currentBossStage);
            Assert.Equal(Prefabs.PhaseHP, boss.HP);
            Until(() => boss.emitterList.Count > 0, 8f);
            Assert.NotEmpty(boss.emitterList);
        }

        // J23 for every boss class, on Easy (half the bullets): each one's fight begins as its trigger zone takes the player
        // in, who then stands at the arena's centre; its phases fall by hit points through its patterns (the game's own cheat
        // H takes 100, a phase's worth, once the boss's invincibility between phases is over), each giving the next phase's
        // hit points; at the last it dies: the fight ends, and after its death sequence its art goes, its score is given and
        // its crystal dropped at the centre is drawn to the player. A boss with a pre-fight trap (where a conversation would
        // start) has fired it once its pre-fight is over.
        [Fact]
        public void EveryBossFightsItsPhasesAndDies()
        {
            Play(difficulty: "buttonEasy");
            Game.Execute("key Backslash");
            Game.Execute("key T"); // the player stays alive through the patterns
            var fought = new System.Collections.Generic.List<Boss>();
            var silent = new System.Collections.Generic.List<string>();
            // activated is a private field of Trap, read by reflection, so renaming it breaks this
            // test.
            FieldInfo activated = typeof(Trap).GetField("activated", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (string name in Prefabs.Bosses.Keys)
            {
                Boss[] before = Object.FindObjectsOfType<Boss>();
                Game.Execute("spawn " + name + " 0 0 8"); // its trigger zone on the player
                // Except picks out the boss spawned just now among those left from earlier loops.
                Boss boss = Object.FindObjectsOfType<Boss>().Except(before).Single();
                Game.Execute("frames 2");
                Assert.Same(boss, WitchThiefBehaviour.currentBoss);
                fought.Add(boss);
                Walk(1f, 0.5f);
                for (int phase = 0; phase < boss.bossStages; phase++)
                {
                    Assert.Equal(phase, boss.currentBossStage);
                    Until(() => !boss.invincible, 5f);
                    Game.Execute("key H");
                    Game.Execute("frames 6");
                    // On the last phase, HP at or below 0 replaces the move to a next phase.
                    Assert.True(phase + 1 == boss.currentBossStage || boss.HP <= 0, name + " phase " + phase);
                    Assert.True(boss.HP == Prefabs.PhaseHP || boss.HP <= 0, name);
                }
                // Stepping back leaves room for the next boss's trigger zone at z 8.
                Walk(-1f, 0.5f);
                // PreFightTrap is a public field on some boss classes only. A null result means
                // there is no trap to check.
                FieldInfo preFight = boss.GetType().GetField("PreFightTrap");
                if (preFight != null && !(bool)activated.GetValue(preFight.GetValue(boss))) silent.Add(name);
            }
            Assert.Empty(silent);
            // 7 s lets every death sequence finish.
            Game.Execute("seconds 7");
            Assert.All(fought, b => Assert.False(b.bossAnim.gameObject.activeSelf, b.name));
            Assert.Equal(fought.Count * 10000, WitchThiefBehaviour.enemyScore);
            Assert.True(WitchThiefBehaviour.pickupScore >= fought.Count * 100, "crystals " + WitchThiefBehaviour.pickupScore);
        }
    }
}
