/*
 * Drives Stage01 through text commands passed to Type, placing stage pieces in a lane beside the
 * origin, steering the player to set points with WalkTo, and checking lamps, parts, HUD fields and
 * logged lines. The helpers share nothing but the scene: Spawn finds the clone it just placed by
 * name and exact position, Part and Lit read a piece's children by path, and WalkTo steers until
 * arrival, a sudden jump or a stall. Each test calls Play and then WalkTo(0) before placing
 * anything, so the pieces stand at z offsets that the later walks cross in a fixed order. Moving a
 * walk therefore changes which triggers fire and in what order. Logged wraps a block of commands
 * and returns its log text, which the tests search for lines and counts.
 */
using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace WitchThief.Tests
{
    // The stage pieces placed with `spawn` in Stage01 and walked through as the Witch (the player starts at the origin
    // facing +z; the stage ends at z 60, so every piece stands before it), in a lane at x 20, beside the boss fights.
    public class StagePieces : GameTest
    {
        /// <summary>
        /// Spawn adds this to every x and WalkTo steers to it, so a piece at x 0 lies on the
        /// walking line and one at x -10 lies ten units to the side, out of every walk.
        /// </summary>
        const float Lane = 20f;

        /// <summary>
        /// Looked up again on each read; if no Player exists, FindObjectOfType returns null and
        /// reading transform fails here.
        /// </summary>
        static Transform Player { get { return UnityEngine.Object.FindObjectOfType<Player>().transform; } }

        // Places a piece x across from the lane.
        static GameObject Spawn(string piece, float x, float z, float y = 0f)
        {
            // Invariant formatting keeps a dot as the decimal point in any culture; the command
            // takes y before z, so Spawn("Tripwire", 0, 11) sends "spawn Tripwire 20 0 11".
            Type(FormattableString.Invariant($"spawn {piece} {Lane + x} {y} {z}"));
            Vector3 at = new Vector3(Lane + x, y, z);
            // Instantiated copies carry the "(Clone)" suffix, and Vector3 == compares
            // approximately, so two copies at different spots are told apart; First throws if
            // nothing of that name stands there.
            return UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == piece + "(Clone)" && t.position == at).gameObject;
        }

        /// <summary>
        /// Transform.Find takes a slash path below the piece; a missing child gives null and
        /// .gameObject then throws, so tests check removal with Find and Assert.Null instead.
        /// </summary>
        static GameObject Part(GameObject piece, string path) { return piece.transform.Find(path).gameObject; }

        /// <summary>
        /// A lamp counts as lit when its "Light" child is active itself (activeSelf), whatever the
        /// state of its parents.
        /// </summary>
        static bool Lit(GameObject piece, string lamp) { return Part(piece, lamp + "/Light").activeSelf; }

        // Walks (camera-relative, as the player does) until the player stands at z in the lane, is sent elsewhere at a stroke
        // or is stopped (by a cutscene).
        static void WalkTo(float z)
        {
            const float x = Lane;
            Transform player = Player;
            // Kept from the previous frame to detect both a stall (no change) and a jump (more
            // than 2 units).
            Vector3 last = player.position;
            // Bounded at 1200 single frames, and ended early after 30 frames in a row without
            // movement, such as when a cutscene stops the game.
            for (int i = 0, still = 0; i < 1200 && still < 30; i++)
            {
                Vector3 p = player.position;
                float dx = x - p.x, dz = z - p.z;
                // Within 0.3 on both axes counts as arrival. A jump of more than 2 units in one
                // frame also ends the walk, so a teleport does not lead to steering the player
                // back.
                if (Math.Abs(dx) < 0.3f && Math.Abs(dz) < 0.3f || Vector3.Distance(p, last) > 2f) break;
                // Any movement resets the stall count; the first pass is not counted because last
                // was just read from the same position.
                still = i > 0 && p == last ? still + 1 : 0;
                last = p;
                // Each axis is pushed at full -1, 0 or 1 by sign, and set to 0 inside the 0.3 band
                // so the player does not swing across the target. Example: from z 3 to 6, vertical
                // is 1; at x 20.1, horizontal is 0.
                Type("axis MoveHorizontal " + (Math.Abs(dx) < 0.3f ? 0 : Math.Sign(dx)));
                Type("axis MoveVertical " + (Math.Abs(dz) < 0.3f ? 0 : Math.Sign(dz)));
                Type("frames 1");
            }
            // Releasing both axes stops the player, so the next step starts from a standstill.
            Type("axis MoveHorizontal 0");
            Type("axis MoveVertical 0");
            Type("frames 2"); // the physics step after the last move (it does not come every frame)
        }

        // Lets the camera rig catch up with the player.
        static void CameraCatchesUp()
        {
            // Tries for at most 60 rounds of 10 frames, ending once the rig is within 0.05 of the
            // player; it does not fail if the rig never gets that close.
            for (int i = 0; i < 60 && Vector3.Distance(WitchThiefBehaviour.camRig.transform.position, Player.position) > 0.05f; i++)
                Type("frames 10");
        }

        /// <summary>
        /// Trims each line before comparing, so "\r" endings and indentation do not matter; a line
        /// with extra text around the wanted one is not counted.
        /// </summary>
        static int Count(string log, string line) { return log.Split('\n').Count(l => l.Trim() == line); }

        // J28: each trigger fires its traps on its own condition; a tripwire crossed again does nothing, a tile stepped on
        // twice breaks the maze for 5 s; the landed crate fires again when the player knocks into it.
        [Fact]
        public void J28_EachTriggerFiresItsTrapsOnItsOwnCondition()
        {
            Play();
            // Moves the player from the origin into the lane at z 0, so the pieces placed next
            // stand ahead (positive z) or to the side.
            WalkTo(0f);
            // The auto and crate pieces stand at x -10, off the walking line, so they fire without
            // being walked through.
            GameObject auto = Spawn("AutoTrigger", -10f, -10f);
            GameObject crate = Spawn("CollisionTrigger", -10f, 0f);
            GameObject zone = Spawn("TriggerZone", 0f, 6f);
            GameObject wire = Spawn("Tripwire", 0f, 11f);
            GameObject plate = Spawn("PressureSwitch", 0f, 15f);
            GameObject guard = Spawn("OnDisableTrigger", 0f, 20f);
            GameObject lever = Spawn("GenericUseTrigger", 0f, 26f);
            GameObject maze = Spawn("TileMaze", 0f, 31.5f);
            GameObject statue = Spawn("LookAwayTrigger", 0f, 42f);
            // The cart and arena triggers share z 47, so one stand there engages both.
            GameObject cart = Spawn("TravelTrigger", 0f, 47f);
            GameObject arena = Spawn("ConquestTrigger", 0f, 47f);
            // Gives the start-time and landing triggers time to fire before their lamps are read.
            Type("seconds 1.5");
            Assert.True(Lit(auto, "LampAtStart"));
            Assert.True(Lit(crate, "LampLanded"));
            Assert.True(Lit(statue, "LampSeen"));
            // The crate stands ten units to the player's left, so a second of moving left runs
            // into it and the landed lamp must be logged as turned on again; the next WalkTo
            // steers x back to the lane as well.
            Assert.Contains("LampLanded On1 True", Logged(() => Type("axis MoveHorizontal -1", "seconds 1", "axis MoveHorizontal 0")));

            // The zone at 6 lights its inside lamp while the player stands there, and its outside
            // lamp only after the walk to 12 has carried the player out of it and across the wire
            // at 11.
            WalkTo(6f);
            Assert.True(Lit(zone, "LampInside"));
            Assert.False(Lit(zone, "LampOutside"));
            WalkTo(12f);
            Type("seconds 2");
            Assert.False(Lit(zone, "LampInside"));
            Assert.True(Lit(zone, "LampOutside"));
            // The wire child is gone once crossed, so the return walk to 9 crosses nothing to cut;
            // the trap door is then checked at y -2 to one decimal place.
            Assert.Null(wire.transform.Find("Tripwire"));
            WalkTo(9f);
            Type("seconds 1");
            Assert.Equal(-2f, Part(wire, "TrapDoor").transform.position.y, 1);

            // The bridge is active only while the player stands on the plate; 2.5 units further it
            // is off again.
            WalkTo(15f);
            Assert.True(Part(plate, "Bridge").activeSelf);
            WalkTo(17.5f);
            Assert.False(Part(plate, "Bridge").activeSelf);

            // Reaching the guard's place disables the guard, and the on-disable lamp records that.
            WalkTo(20f);
            Assert.False(Part(guard, "Guard").activeSelf);
            Assert.True(Lit(guard, "LampGuardGone"));

            WalkTo(26f);
            Assert.True(Lit(lever, "LampUsed"));

            // Gathered once before walking, so the same tiles are checked after breaking and after
            // recovering.
            TileMazeTile[] tiles = maze.GetComponentsInChildren<TileMazeTile>();
            // The maze is centred at 31.5; walking to 34 and back to 32 steps on tiles a second
            // time, which breaks them all.
            WalkTo(34f);
            WalkTo(32f);
            Assert.All(tiles, t => Assert.True(t.broken));
            // 5.5 s covers the 5 s break with half a second to spare.
            Type("seconds 5.5");
            Assert.All(tiles, t => Assert.False(t.broken));
            // Out to 29 and then across to 38.5, past the maze's far side, solves it.
            WalkTo(29f);
            WalkTo(38.5f);
            Assert.True(Lit(maze, "LampSolved"));

            WalkTo(47f);
            // Standing at 47, three seconds of held Shoot clears both arena enemies and turns the
            // statue's lamp off.
            Type("hold Shoot");
            Type("seconds 3");
            Type("release Shoot");
            Assert.False(Lit(statue, "LampSeen"));
            Assert.Null(arena.transform.Find("EnemyA"));
            Assert.Null(arena.transform.Find("EnemyB"));
            // Six more seconds let the cart reach its milestone and arrive, and the arena gate
            // rise above y 3.
            Type("seconds 6");
            Assert.True(Lit(cart, "LampMilestone"));
            Assert.True(Lit(cart, "LampArrived"));
            Assert.True(Part(arena, "ArenaGate").transform.position.y > 3f);
        }

        // J29: each chain piece passes activation on as its name says; a delayer left empty fills itself (and warns), a key
        // plate stepped on twice counts once, a stepper past its last step does nothing, a ray cast from another transform
        // starts where that transform stands.
        [Fact]
        public void J29_EachChainPiecePassesActivationOn()
        {
            Play();
            WalkTo(0f);
            // The whole run sits inside Logged, so the counts after it see every line the pieces
            // write.
            string log = Logged(() =>
            {
                GameObject split = Spawn("TrapSplitter", 0f, 6f);
                GameObject delay = Spawn("TrapDelayer", 0f, 13f);
                GameObject step = Spawn("TrapEventStepper", 0f, 20f);
                GameObject keys = Spawn("MultiKeySwitch", 0f, 28f);
                GameObject repeat = Spawn("RepeatingTrap", 0f, 40f);
                GameObject ray = Spawn("RayCheckTrap", 0f, 48f);
                // These four stand behind the start (negative z) and are walked to after the
                // forward pieces.
                GameObject chance = Spawn("RandomChanceTrap", 0f, -8f);
                GameObject random = Spawn("RandomTriggerTrap", 0f, -15f);
                GameObject character = Spawn("CharacterSwitch", 0f, -22f);
                GameObject send = Spawn("SendMessageTrap", 0f, -29f);

                // Both split lamps are on while inside and both off after stepping out to 10.
                WalkTo(6f);
                Assert.True(Lit(split, "LampA") && Lit(split, "LampB"));
                WalkTo(10f);
                Assert.False(Lit(split, "LampA") || Lit(split, "LampB"));

                WalkTo(13f);
                // The delayed lamp is still off on arrival and on one second later; the unfilled
                // delayer's child lamp lights too, and its warning is checked after the block.
                Assert.False(Lit(delay, "LampDelayed"));
                Type("seconds 1");
                Assert.True(Lit(delay, "LampDelayed"));
                Assert.True(Lit(delay, "TrapDelayerUnfilled/LampChild"));

                // Enters the stepper three times, leaving 3.5 units back, then 3.5 units forward;
                // afterwards only the third step's lamp is lit.
                foreach (float z in new[] { 20f, 16.5f, 20f, 23.5f, 20f })
                    WalkTo(z);
                Assert.False(Lit(step, "LampStep1") || Lit(step, "LampStep2"));
                Assert.True(Lit(step, "LampStep3"));

                MultiKeySwitch multi = keys.GetComponentInChildren<MultiKeySwitch>();
                // Stepping onto the plate at 28 twice leaves currentState at 1; the second plate
                // at 32 brings it to 2 and raises the door above y 1.
                WalkTo(28f);
                WalkTo(25.5f);
                WalkTo(28f);
                Assert.Equal(1, multi.currentState);
                WalkTo(32f);
                Type("seconds 1");
                Assert.Equal(2, multi.currentState);
                Assert.True(Part(keys, "KeyDoor").transform.position.y > 1f);

                // Stands at the repeating trap for 10.5 s and then 5 s out of it; the log must
                // hold exactly three "LampRepeated On1 True" lines.
                WalkTo(40f);
                Type("seconds 10.5");
                WalkTo(44.5f);
                Type("seconds 5");

                // Arriving at 48 lights both the hit lamp and the miss lamp.
                WalkTo(48f);
                Assert.True(Lit(ray, "LampHit"));
                Assert.True(Lit(ray, "LampMiss"));
                // After RayToOpen's output is set to RayToWall, its ray starts where RayToWall
                // stands; leaving and coming back fires the rays again, three "Ray trap has hit
                // something." lines in all.
                Part(ray, "RayToOpen").GetComponent<RayCheckTrap>().OutputTransform = Part(ray, "RayToWall").transform;
                WalkTo(44.5f);
                WalkTo(48f);

                RandomChanceTrap luck = chance.GetComponentInChildren<RandomChanceTrap>();
                // With chance 0 the lamp stays off; after stepping out to -11.5 and setting 100,
                // re-entering lights it.
                luck.chance = 0f;
                WalkTo(-8f);
                Assert.False(Lit(chance, "LampLucky"));
                WalkTo(-11.5f);
                luck.chance = 100f;
                WalkTo(-8f);
                Assert.True(Lit(chance, "LampLucky"));

                // Enters the random trigger three times, which must give three LampRandom lines
                // ending in On1 True.
                foreach (float z in new[] { -15f, -11.5f, -15f, -18.5f, -15f })
                    WalkTo(z);

                // Only the Witch lamp lights, matching the character being played.
                WalkTo(-22f);
                Assert.True(Lit(character, "LampWitch"));
                Assert.False(Lit(character, "LampWizard") || Lit(character, "LampSwordMaiden") || Lit(character, "LampDollMaker"));

                // The send-message trap deactivates Barrier; the log line after the block names
                // it.
                WalkTo(-29f);
                Assert.False(Part(send, "Barrier").activeSelf);
            });
            Assert.Contains("TrapDelayerUnfilled TrapDelayer is auto filling, please fill manually", log);
            Assert.Equal(3, Count(log, "LampRepeated On1 True"));
            Assert.Equal(3, log.Split('\n').Count(l => l.StartsWith("LampRandom") && l.Contains("On1 True")));
            Assert.Contains("SendMessageTrap has sent a message to Barrier", log);
            Assert.Equal(3, Count(log, "Ray trap has hit something."));
        }

        /// <summary>
        /// Passes the part's Animator to UnityEngine.Host.AnimatorState and returns its text,
        /// compared with text such as "no state triggers Open".
        /// </summary>
        static string Anim(GameObject piece, string part) { return UnityEngine.Host.AnimatorState(Part(piece, part).GetComponent<Animator>()); }

        static float Y(GameObject piece, string part) { return Part(piece, part).transform.position.y; }

        // J30: each world piece, placed ahead, does its work while the player stands in its zone (after the first wait) and
        // comes back as far as its code lets it once the player has left (after the second wait); a shrink trap with nothing to
        // grab shrinks its own object, a crate teleported without the rotate option keeps its turn. The summoned enemy is handed
        // to a conquest trigger; a summoning circle set so low that the ground is within its check fails and is removed.
        [Fact]
        public void J30_EachWorldPieceDoesItsWorkAndComesBack()
        {
            // Each row holds a piece, seconds to wait inside, a check there, seconds to wait after
            // leaving and a check then. Example: TrapDoor after 2 s inside stands at y -2, and 2 s
            // after leaving at y 0. Rows with 0 and an empty check have no return state; the
            // teleport rows rely on WalkTo stopping at the jump.
            var pieces = new (string name, float inside, Action<GameObject> there, float after, Action<GameObject> back)[]
            {
                ("TrapDoor", 2f, p => Assert.Equal(-2f, Y(p, "TrapDoor"), 1), 2f, p => Assert.Equal(0f, Y(p, "TrapDoor"), 1)),
                ("VerticalDoor", 4f, p => Assert.True(Y(p, "VerticalDoor") > 3.5f), 4f, p => Assert.True(Y(p, "VerticalDoor") < 0.5f)),
                ("MovingPlatform", 3f, p => Assert.InRange(Y(p, "Lift"), 0.5f, 2.5f), 1f, p => Assert.InRange(Y(p, "Lift"), 0.5f, 2.5f)),
                ("RotatingPlatform", 0.1f, p => Assert.Equal(90f, Part(p, "Turntable").transform.eulerAngles.y, 1), 0.1f,
                    p => Assert.True(Part(p, "Turntable").transform.rotation == Quaternion.identity)),
                ("MoveDistanceTrap", 3f, p => Assert.Equal(12f, Part(p, "Slider").transform.position.z, 0), 1f,
                    p => Assert.Equal(6f, Part(p, "Slider").transform.position.z, 1)),
                ("ShrinkTrap", 1.5f, p => Assert.True(Part(p, "Pillar").transform.localScale == Vector3.zero
                    && Part(p, "Lantern").transform.localScale == Vector3.zero), 1.5f,
                    p => Assert.True(Part(p, "Pillar").transform.localScale == Vector3.one && Part(p, "Lantern").transform.localScale == Vector3.one)),
                ("RigidBodyManipulationTrap", 1.5f, p => Assert.Equal(0f, Y(p, "Boulder"), 1), 0.5f, p => Assert.Equal(0f, Y(p, "Boulder"), 1)),
                ("MecanimTrap", 0.1f, p => Assert.Equal("no state triggers Open", Anim(p, "Gate")), 0.1f,
                    p => Assert.Equal("no state triggers Open,Close", Anim(p, "Gate"))),
                ("MecanimListTrap", 0.1f, p => Assert.Equal("Open", Anim(p, "GateA") + Anim(p, "GateB").Substring(4)), 0f, p => { }),
                ("MecanimSetAnimatorSpeedTrap", 0.1f, p => Assert.Equal("no state speed 0.5", Anim(p, "Wheel")), 0f, p => { }),
                ("SetObjectsActiveTrap", 0.1f, p => Assert.True(Part(p, "Bridge").activeSelf && !Part(p, "Wall").activeSelf), 0.1f,
                    p => Assert.True(!Part(p, "Bridge").activeSelf && Part(p, "Wall").activeSelf)),
                ("TrapWireHandler", 1.5f, p => Assert.True((float)UnityEngine.Host.MaterialValues(Part(p, "TrapWireHandler/Wire1").GetComponent<Renderer>())["_DRange"] >= 1f), 1.5f,
                    p => Assert.True((float)UnityEngine.Host.MaterialValues(Part(p, "TrapWireHandler/Wire2").GetComponent<Renderer>())["_DRange"] <= 0f)),
                ("PSCustomMeshTrap", 0.1f, p => Assert.Same(Part(p, "Statue").GetComponent<MeshRenderer>(),
                    Part(p, "PSCustomMeshTrap/Sparks").GetComponent<ParticleSystem>().shape.meshRenderer), 0f, p => { }),
                ("BarrierUpTrap", 0.1f, p => Assert.True(Part(p, "MagicBarrier").activeSelf), 0.1f, p => Assert.False(Part(p, "MagicBarrier").activeSelf)),
                ("SlowTimeTrap", 0.5f, p => Assert.True(Time.timeScale < 0.9f), 4f, p => Assert.True(Time.timeScale > 0.95f)),
                ("EnemyDoorZone", 0.6f, p => Assert.Equal("no state triggers Open", Anim(p, "EnemyDoorZone/EnemyDoor")), 2f,
                    p => Assert.Equal("no state triggers Open,Close", Anim(p, "EnemyDoorZone/EnemyDoor"))),
                ("TeleportObjectTrap", 0.1f, p => Assert.True(Part(p, "Crate").transform.position == new Vector3(Lane + 4f, 0f, 14f)
                    && Part(p, "Crate").transform.rotation == Quaternion.identity), 0f, p => { }),
                ("TeleportPlayerXUnits", 0.1f, p => Assert.InRange(Player.position.z, 13f, 15f), 0f, p => { }),
            };
            Play();
            WalkTo(0f);
            // Each piece is placed at the same spot (0, 6) and destroyed after its row, so a row
            // sees only its own piece.
            foreach (var piece in pieces)
            {
                GameObject p = Spawn(piece.name, 0f, 6f);
                // For TeleportPlayerXUnits this walk ends at the jump, and the check accepts z
                // between 13 and 15.
                WalkTo(6f);
                // Invariant formatting writes 0.1 as "0.1" in any culture.
                Type(FormattableString.Invariant($"seconds {piece.inside}"));
                piece.there(p);
                // Walking back to 0 leaves the zone before the after wait and the return check.
                WalkTo(0f);
                Type(FormattableString.Invariant($"seconds {piece.after}"));
                piece.back(p);
                UnityEngine.Object.Destroy(p);
            }

            // After three seconds inside, an Enemy hangs under the circle; two seconds of held
            // Shoot kill it, and the summon-killed lamp lights.
            GameObject summon = Spawn("SummonObjectTrap", 0f, 6f);
            WalkTo(6f);
            Type("seconds 3");
            Assert.NotNull(summon.GetComponentInChildren<Enemy>());
            Type("hold Shoot");
            Type("seconds 2");
            Type("release Shoot");
            Assert.True(Lit(summon, "LampSummonKilled"));
            WalkTo(0f);
            // Placed 1.5 below the ground, the circle's check finds the ground; entering the zone
            // logs the error and the circle's child is removed.
            GameObject grounded = Spawn("SummonObjectTrap", 0f, 6f, -1.5f);
            string log = Logged(() =>
            {
                WalkTo(6f);
            });
            Assert.Contains("Error: Summon object at failed spawn check! It really probably should not be here!", log);
            Assert.Null(grounded.transform.Find("SummonObjectTrap"));
        }

        // J31: the stage flow traps: engaged while in the zone, the title and the info on the HUD for their time (the title's
        // zone fires once: walking in again shows nothing), the boss theme while in the music zone and the stage theme after;
        // a boss fight's zone begins the fight (its boss named on the HUD).
        [Fact]
        public void J31_StageFlowTrapsEngageAnnounceAndChangeTheMusic()
        {
            Play();
            WalkTo(0f);
            // Both are read from WitchThiefBehaviour's static fields once and reused for every
            // check below.
            GUI_GameUI hud = WitchThiefBehaviour.guiManager.gameUI;
            AudioController audio = WitchThiefBehaviour.audioController;
            Spawn("EngagedTrap", 0f, 6f);
            Spawn("TitleAnnoucementTrap", 0f, 14f);
            Spawn("InfoAnnoucementTrap", 0f, 22f);
            Spawn("TransitionMusicTrap", 0f, 30f);

            // Engaged is set only inside the zone at 6; by 14 it is off again.
            WalkTo(6f);
            Assert.True(WitchThiefBehaviour.playerEngaged);
            WalkTo(14f);
            Assert.False(WitchThiefBehaviour.playerEngaged);
            // One second in, the title panel shows all three texts at alpha above 0.3; six seconds
            // later it has faded to 0.
            Type("seconds 1");
            Assert.Equal("The Old Forest", hud.titleMain.text);
            Assert.Equal("Where the trees remember", hud.titleSub.text);
            Assert.Equal("Stage 1", hud.titleOver.text);
            Assert.True(hud.titlePanel.alpha > 0.3f);
            Type("seconds 6");
            Assert.Equal(0f, hud.titlePanel.alpha);
            // Leaving to 10.5 and coming back leaves the panel at 0, since the title fires once.
            WalkTo(10.5f);
            WalkTo(14f);
            Type("seconds 1");
            Assert.Equal(0f, hud.titlePanel.alpha);

            // The info panel is above 0.5 after one second and back at 0 four seconds later.
            WalkTo(22f);
            Type("seconds 1");
            Assert.Equal("Hold Focus to slip through bullets", hud.infoPrimary.text);
            Assert.Equal("Tip", hud.infoSecondary.text);
            Assert.True(hud.InfoPanel.alpha > 0.5f);
            Type("seconds 4");
            Assert.Equal(0f, hud.InfoPanel.alpha);

            // Inside the music zone the boss source plays BossTheme; at 34.5, outside it, the
            // stage source plays StageTheme.
            WalkTo(30f);
            Type("seconds 1");
            Assert.Equal("BossTheme", audio.bossMusic.clip.name);
            WalkTo(34.5f);
            Type("seconds 1");
            Assert.Equal("StageTheme", audio.stageMusic.clip.name);

            // The fight starts with no boss set; standing at 37, seven units short of the piece,
            // already begins it.
            GameObject fight = Spawn("StartBossFightTrap", 0f, 44f);
            Assert.Null(WitchThiefBehaviour.currentBoss);
            WalkTo(37f);
            Type("seconds 1");
            // The HUD shows the boss's name both on its boss name text and as the main title.
            Assert.Same(fight.GetComponentInChildren<Boss>(), WitchThiefBehaviour.currentBoss);
            Assert.Equal("Forest Wolf", hud.bossNameText.text);
            Assert.Equal("Forest Wolf", hud.titleMain.text);
        }

        // J32: a conversation and a cutscene type their lines on the HUD's dialogue panel while the game is stopped; Shoot,
        // Dodge, Focus, Spell and Bomb finish a line being typed, then go on to the next; the end fires the completed trap and
        // play resumes. Walking in again starts neither again (the cutscene says it has fired already); a cutscene allowed to
        // fire more than once starts again.
        [Fact]
        public void J32_ConversationAndCutsceneTypeTheirLinesAndResume()
        {
            Play();
            WalkTo(0f);
            GUI_GameUI hud = WitchThiefBehaviour.guiManager.gameUI;
            GameObject talk = Spawn("StartConversationTrap", 0f, 6f);
            GameObject scene = Spawn("StartCutsceneTrap", 0f, 16f);

            // Three frames after arrival the conversation has put the game in the Cutscene state.
            WalkTo(6f);
            Type("frames 3");
            Assert.Equal(WitchThiefBehaviour.gameState.Cutscene, WitchThiefBehaviour.currentState);
            Assert.Equal("Witch", hud.leftTitle.text);
            Assert.Equal("Forest Wolf", hud.rightTitle.text);
            string[] lines = { "Something is moving between the trees.", "These woods are mine, little thief. Turn back.",
                               "Then I will pass through them quickly." };
            // Buttons go in pairs per line: the even one finishes the typing, the odd one moves
            // on. Example: for the second line, Focus finishes it and Spell goes to the third.
            string[] buttons = { "Shoot", "Dodge", "Focus", "Spell", "Bomb", "Shoot" };
            for (int i = 0; i < 3; i++)
            {
                Assert.NotEqual(lines[i], hud.dialogueText.text);
                // Mid-typing, the shown text is a strict prefix of the line: not equal, yet the
                // line starts with it.
                Assert.StartsWith(hud.dialogueText.text, lines[i]);
                Type("press " + buttons[2 * i]);
                Type("frames 2");
                Assert.Equal(lines[i], hud.dialogueText.text);
                // The completed lamp stays off until the last line has been passed.
                Assert.False(Lit(talk, "LampTalked"));
                Type("press " + buttons[2 * i + 1]);
                Type("frames 2");
            }
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
            Assert.True(Lit(talk, "LampTalked"));

            WalkTo(16f);
            // The cutscene stops the game entirely (gameTimeScalar 0) and shows its own left
            // title.
            Type("seconds 1");
            Assert.Equal(WitchThiefBehaviour.gameState.Cutscene, WitchThiefBehaviour.currentState);
            Assert.Equal(0f, WitchThiefBehaviour.gameTimeScalar);
            Assert.Equal("The Witch", hud.leftTitle.text);
            // Each button is pressed twice, once to finish a line and once to move on, over three
            // lines.
            foreach (string button in new[] { "Bomb", "Bomb", "Shoot", "Shoot", "Dodge", "Dodge" })
            {
                Type("press " + button);
                Type("seconds 1"); // a line being typed stops at the next letter, up to a second after a stop
            }
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
            Assert.Equal(1f, WitchThiefBehaviour.gameTimeScalar);
            Assert.True(Lit(scene, "LampCutsceneDone"));

            // Walking out and back into both the conversation and the cutscene starts neither; the
            // cutscene logs that it has already fired.
            string log = Logged(() =>
            {
                WalkTo(11.5f);
                WalkTo(6f);
                WalkTo(16f);
            });
            Assert.Contains("The cutscene has already fired.", log);
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);

            // With canFireMultipleTimes set on the component, one more exit and entry brings back
            // the Cutscene state.
            scene.GetComponentInChildren<Cutscene>().canFireMultipleTimes = true;
            WalkTo(11.5f);
            WalkTo(16f);
            Type("seconds 1");
            Assert.Equal(WitchThiefBehaviour.gameState.Cutscene, WitchThiefBehaviour.currentState);
        }

        // J33: the camera rig follows the player, LookHorizontal turns it and ZoomCamera raises and lowers it (within its
        // limits); a CamShakeZone shakes it, but not with the cam-shake option off; a CamHeightZone lifts it while the player
        // is inside; meshes the camera comes close to hide; a DisableZones zone hides its roof while the player is inside.
        [Fact]
        public void J33_CameraFollowsTurnsZoomsShakesAndHidesWhatItClips()
        {
            Play();
            WalkTo(0f);
            CameraCatchesUp();
            CameraControl rig = WitchThiefBehaviour.camRig;
            Transform cam = rig.theCamera.transform;
            // The camera's angle from its rest rotation, which is how far a shake has turned it.
            float Turned() { return Quaternion.Angle(cam.localRotation, Quaternion.identity); }
            GameObject tree = Spawn("DisableMeshIfClipping", 0f, -5f);
            Spawn("CamShakeZone", 0f, 8f);
            Spawn("CamHeightZone", 0f, 20f);
            GameObject hut = Spawn("DisableZones", 0f, 32f);
            // The tree stands behind the player near the camera: its trunk only casts shadows and
            // its leaves are hidden.
            Type("seconds 1.5");
            Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly, Part(tree, "DisableMeshIfClipping/Trunk").GetComponent<MeshRenderer>().shadowCastingMode);
            Assert.False(Part(tree, "DisableMeshIfClipping/Leaves").GetComponent<MeshRenderer>().enabled);

            // One second of turning right gives a yaw between 1 and 90; the same time left brings
            // it back within 1 of 0, DeltaAngle mapping 359 to -1.
            Type("axis LookHorizontal 1");
            Type("seconds 1");
            Type("axis LookHorizontal 0");
            Assert.InRange(rig.transform.eulerAngles.y, 1f, 90f);
            Type("axis LookHorizontal -1");
            Type("seconds 1");
            Type("axis LookHorizontal 0");
            Assert.InRange(Mathf.DeltaAngle(0f, rig.transform.eulerAngles.y), -1f, 1f);
            // Zooming in sets the target to the minimum offset and brings the offset under 1; two
            // seconds out set the maximum and bring it above 9.
            Type("axis ZoomCamera 1");
            Type("seconds 1");
            Assert.Equal(rig.groundOffsetMin, rig.groundOffsetTarget);
            Assert.True(rig.groundOffset < 1f);
            Type("axis ZoomCamera -1");
            Type("seconds 2");
            Type("axis ZoomCamera 0");
            Assert.Equal(rig.groundOffsetMax, rig.groundOffsetTarget);
            Assert.True(rig.groundOffset > 9f);

            // At 4 the rig, trailing between z 2.5 and 4, has moved away from the tree, so the
            // leaves show again.
            WalkTo(4f);
            Type("seconds 1.5");
            Assert.True(Part(tree, "DisableMeshIfClipping/Leaves").GetComponent<MeshRenderer>().enabled);
            Assert.InRange(rig.transform.position.z, 2.5f, 4f);
            WalkTo(8f);
            // The shake turns towards random points (passing near the rest now and then) and ends anywhere; then the camera
            // eases back to rest.
            float shaken = 0f;
            // Keeps the largest turn seen over 30 frames, since any one frame may catch the shake
            // near rest.
            for (int i = 0; i < 30; i++, shaken = Mathf.Max(shaken, Turned())) Type("frames 1");
            Assert.True(shaken > 0.5f);
            // Allows up to 600 frames for the camera to ease back under 0.1.
            for (int i = 0; i < 60 && Turned() >= 0.1f; i++) Type("frames 10");
            Assert.True(Turned() < 0.1f);

            // Opens the menu, goes to options, turns the cam-shake toggle off and closes the menu.
            Type("press Menu");
            Type("frames 30");
            Type("click optionsButton");
            Type("frames 30");
            Type("set toggleCamShake 0");
            Type("press Menu");
            Type("frames 30");
            // Leaving the shake zone and re-entering with the option off leaves the camera at
            // rest.
            WalkTo(12.5f);
            WalkTo(8f);
            Type("seconds 0.5");
            Assert.True(Turned() < 0.1f);

            // Inside the height zone the offset climbs above 12; three seconds after leaving it is
            // back at 5, rounded to a whole number.
            WalkTo(20f);
            Type("seconds 3");
            Assert.True(rig.groundOffset > 12f);
            WalkTo(25f);
            Type("seconds 3");
            Assert.Equal(5f, rig.groundOffset, 0);

            WalkTo(32f);
            Assert.False(Part(hut, "DisableZones/Roof").activeSelf);
            WalkTo(36f);
            Assert.True(Part(hut, "DisableZones/Roof").activeSelf);
        }

        /// <summary>
        /// Sends the same key command the given number of times; the J34 checks expect the values
        /// that 60 repeats produce, such as field of view going from 60 to 59.
        /// </summary>
        static void Keys(string key, int frames)
        {
            for (int i = 0; i < frames; i++) Type("key " + key);
        }

        // J34: L enters screenshot mode (the game almost stops, the player camera gives way to a free one); its axes move and
        // turn the free camera, R/F change its field of view, T/G and Y/H the fog, U/J, I/K and N/M the depth of field, all
        // shown on the screenshot UI; C hides the UI and C again shows it; Return writes a capture; L leaves.
        [Fact]
        public void J34_ScreenshotModeMovesTheFreeCameraAdjustsAndCaptures()
        {
            Play();
            WalkTo(0f);
            GUI_ScreenshotUI ui = WitchThiefBehaviour.guiManager.screenshotUI;
            CameraCatchesUp();
            // The hut stands behind the player; its roof is hidden when screenshot mode begins and
            // shown again once the free camera has moved.
            GameObject hut = Spawn("DisableZones", 0f, -8f);
            Type("key L");
            Type("frames 2");
            ScreenShotCameraControl free = WitchThiefBehaviour.screenshotCamera;
            // Screenshot mode swaps the player camera for the free one and slows time to 0.01; the
            // field of view starts at "60".
            Assert.Equal(WitchThiefBehaviour.gameState.Screenshot, WitchThiefBehaviour.currentState);
            Assert.True(free.gameObject.activeSelf);
            Assert.False(WitchThiefBehaviour.camRig.theCamera.activeSelf);
            Assert.Equal(0.01f, Time.timeScale, 3);
            Assert.Equal("60", ui.fovValue.text);
            Assert.False(Part(hut, "DisableZones/Roof").activeSelf);

            // One second of forward and turn input moves the free camera more than 0.5 along z and
            // turns it between 0.5 and 5 degrees.
            Vector3 start = free.transform.position;
            Type("axis MoveVertical 1");
            Type("axis LookHorizontal 1");
            Type("seconds 1");
            Type("axis MoveVertical 0");
            Type("axis LookHorizontal 0");
            Assert.True(free.transform.position.z > start.z + 0.5f);
            Assert.InRange(free.transform.eulerAngles.y, 0.5f, 5f);
            Keys("R", 60);
            Keys("T", 60);
            Keys("Y", 60);
            Keys("U", 60);
            Keys("I", 60);
            Keys("N", 60);
            // The UI text and the camera's own field of view must agree after the presses.
            Assert.Equal(59f, float.Parse(ui.fovValue.text), 1);
            Assert.Equal(2f, float.Parse(ui.fogHeightValue.text), 1);
            Assert.Equal(3f, float.Parse(ui.fogDensityValue.text), 1);
            Assert.Equal(11f, float.Parse(ui.dofFocusDist.text), 1);
            Assert.Equal(51f, float.Parse(ui.dofFocalLength.text), 1);
            Assert.Equal(6.6f, float.Parse(ui.dofAperture.text), 1);
            Assert.Equal(59f, free.GetComponent<Camera>().fieldOfView, 1);
            Assert.True(Part(hut, "DisableZones/Roof").activeSelf);

            Type("key C");
            Type("frames 2");
            Assert.False(ui.gameObject.activeSelf);
            Type("key C");
            Type("frames 2");
            Assert.True(ui.gameObject.activeSelf);

            // Single fails if the folder already holds any earlier capture; the first four bytes
            // are the PNG signature.
            Type("key Return");
            Type("frames 5");
            string capture = Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "Screenshots"), "WTScreen-*.png"));
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(capture).Take(4).ToArray());

            // Leaving restores Playing, the player camera and time scale 1, while the player
            // camera's focus distance stays 10, not the 11 set in the screenshot UI.
            Type("key L");
            Type("frames 2");
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
            Assert.False(free.gameObject.activeSelf);
            Assert.True(WitchThiefBehaviour.camRig.theCamera.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(10f, WitchThiefBehaviour.camRig.theCamera.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile.depthOfField.settings.focusDistance);
        }

        // J35: a tutorial zone shows its prompt for the controller used last and hides it on leaving; a ForceOff zone puts it
        // out at once. The effects and utilities do their work (a second sparkler manager is refused agent by agent); the
        // debug panel shows the session (the bullets fired and enemies felled); the cheat keys work only after Backslash.
        [Fact]
        public void J35_TutorialZonesUtilitiesDebugPanelAndCheats()
        {
            Play();
            WalkTo(0f);
            GUI_GameUI hud = WitchThiefBehaviour.guiManager.gameUI;
            string log = Logged(() =>
            {
                // Both managers hang 100 below the stage; the second is refused agent by agent,
                // five error lines in all.
                Spawn("SparklerManager", 0f, 0f, -100f);
                Spawn("SparklerManager", 0f, 0f, -100f);
                Spawn("TutorialZone", 0f, 6f);
                Spawn("TutorialZoneForceOff", 0f, 14f);
                Spawn("TutorialZone", 0f, 22f);
                GameObject plate = Spawn("PressureSwitch", 0f, 30f);
                GameObject effect = Spawn("DestroyAfterDelay", -10f, 0f);
                GameObject wall = Spawn("DisableMeshAtRuntime", -10f, 4f);
                GameObject drop = Spawn("DropToGroundAtStart", -10f, 8f, 5f);
                GameObject uv = Spawn("UVOffSetter", -10f, 12f);
                GameObject windmill = Spawn("PlayTargetAnim", -10f, 16f);
                GameObject speck = Spawn("CollectibleSpeckScript", -10f, 20f);
                GameObject sound = Spawn("RandomSoundClipOnStart", -10f, 24f);
                Spawn("VFXTestInstantiator", -10f, 28f);
                Spawn("ObjectSpawnerOnInput", -10f, 28f);
                GameObject rays = Spawn("DrawRayAtEveryTransform", -10f, 32f);
                GameObject targets = Spawn("TargetableObjectListTest", -10f, 36f);
                GameObject session = Spawn("SessionDebugInfo", -10f, 40f);
                // Two frames are enough for the start-time utilities: the wall's meshes are off,
                // the drop piece is on the ground, and a random "Rustle" clip is chosen.
                Type("frames 2");
                Assert.True(wall.GetComponentsInChildren<MeshRenderer>().All(r => !r.enabled));
                Assert.Equal(0f, drop.transform.position.y, 1);
                Assert.All(uv.GetComponentsInChildren<Renderer>(), r => Assert.True(UnityEngine.Host.MaterialValues(r).ContainsKey("_MainTex offset")));
                Assert.Equal("Spin", UnityEngine.Host.AnimatorState(Part(windmill, "Windmill").GetComponent<Animator>()));
                Assert.StartsWith("Rustle", sound.GetComponent<AudioSource>().clip.name);
                // Two debug lines for each transform under the piece, its root included.
                Assert.Equal(2 * rays.GetComponentsInChildren<Transform>().Length, UnityEngine.Host.DebugLinesDrawn);
                Assert.Equal(2, targets.GetComponent<TargetableObjectListTest>().targets.Length);

                // On keyboard the prompt shows the PC image at full alpha; leaving to 10.5 fades
                // it to 0.
                WalkTo(6f);
                Type("seconds 1");
                Assert.Equal("Hold the key shown to see the controls", hud.tutText.text);
                Assert.Equal("TutorialPC", hud.tutImage.sprite.name);
                Assert.Equal(1f, hud.tutPanel.alpha);
                WalkTo(10.5f);
                Type("seconds 1");
                Assert.Equal(0f, hud.tutPanel.alpha);
                // A joystick button pressed while walking back makes the pad the last controller,
                // so the prompt switches to the Xbox text and image.
                Type("axis MoveVertical -1");
                Type("key JoystickButton0");
                Type("seconds 0.25");
                Type("axis MoveVertical 0");
                Type("seconds 1");
                Assert.Equal("Hold the button shown to see the controls", hud.tutText.text);
                Assert.Equal("TutorialXbox", hud.tutImage.sprite.name);
                // Walking back from 22 to 14 puts the prompt out with no wait, at the ForceOff
                // zone.
                WalkTo(22f);
                Type("seconds 1");
                Assert.Equal(1f, hud.tutPanel.alpha);
                WalkTo(14f);
                Assert.Equal(0f, hud.tutPanel.alpha);

                // Stepping on the plate collects the speck and deactivates its collector; by then
                // the delayed effect is destroyed, so its reference compares equal to null.
                WalkTo(30f);
                Type("seconds 2");
                Assert.Null(speck.transform.Find("Speck"));
                Assert.False(Part(speck, "Collector").activeSelf);
                Assert.True(effect == null);

                // A left click makes the spawner on input place an FX_Spark clone.
                Type("key Mouse0");
                Type("frames 2");
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "FX_Spark(Clone)");

                GUI_GameDebugPanel panel = session.GetComponentInChildren<GUI_GameDebugPanel>();
                Assert.False(panel.debugInfoPanel.activeSelf);
                // An enemy is placed in the line of fire; O opens the debug panel and 20 frames of
                // Shoot put live bullets on it.
                Spawn("SummonedEnemy", 0f, 34f, 1f);
                Type("key O");
                Type("hold Shoot");
                Type("frames 20");
                Type("release Shoot");
                Assert.True(panel.debugInfoPanel.activeSelf);
                Assert.Equal("Stage01-Forest", panel.gameStageValue.text);
                Assert.Equal("Playing", panel.gameStateValue.text);
                Assert.Equal("No Boss", panel.bossName.text);
                Assert.True(int.Parse(panel.currentBullets.text) > 0);
                // A second later the felled enemy counts as one slain.
                Type("seconds 1");
                Assert.Equal("1", panel.enemiesSlain.text);
                Assert.NotEqual("0", panel.totalBullets.text);

                Spawn("ConquestTrigger", 0f, 30f);
                Type("key U");
                Type("key I");
                Assert.Equal(1, WitchThiefBehaviour.thePlayer.weaponCurrentGrade);
                Assert.Equal(4, WitchThiefBehaviour.currentLives);
                // After Backslash the cheat keys upgrade the weapon twice, add a life, make the
                // player invincible, unlock stages and clear enemies.
                Type("key Backslash");
                Type("key U");
                Type("frames 1");
                Type("key U");
                Type("key I");
                Type("key T");
                Type("key P");
                Type("key Y");
                Type("frames 60");
                Assert.Equal(3, WitchThiefBehaviour.thePlayer.weaponCurrentGrade);
                Assert.Equal(5, WitchThiefBehaviour.currentLives);
                Assert.Equal(99999, WitchThiefBehaviour.thePlayer.HP);
                Assert.Equal(1, SaveSystem.saveFile.StageLock_05);
                Assert.Empty(Enemy.allEnemies);
                // Alpha8 hides the UI; K then skips the level, so the active scene becomes
                // Stage02-CastleGrounds.
                Type("key Alpha8");
                Assert.True(WitchThiefBehaviour.guiManager.hideUI);
                Type("key K");
                Type("frames 30");
            });
            Assert.Equal(5, log.Split('\n').Count(l => l.StartsWith("Error: There are multiple Sparkler agents called")));
            Assert.Equal(4 + 2, log.Split('\n').Count(l => l.StartsWith("Sparkler Agent DustPuff emitting at pos"))); // the plate, the arena gate
            Assert.Contains("Shoot action fire!", log);
            foreach (string cheat in new[] { "Upgrade Weapon", "Increase Lives", "Invincible Player", "Unlock All", "Clear Enemies", "Skip Level" })
                Assert.Contains("CHEAT: " + cheat, log);
            Assert.Equal("Stage02-CastleGrounds", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        // J35: the sparkler agents play and stop every way the manager asks: a glyph emitted with a direction or a count
        // shows there, the instantiator stops, and a looper stopped many times mid-emission still starts at once when played.
        // A speck left without a target homes in on the player.
        [Fact]
        public void J35_SparklerAgentsPlayAndStopEveryWayAndASpeckHomesOnThePlayer()
        {
            Play();
            WalkTo(0f);
            GameObject sparklers = Spawn("SparklerManager", 0f, 0f, -100f);
            GameObject speck = Spawn("CollectibleSpeckScript", 4f, 0f);
            // With no target position the speck has to home in on the player.
            Part(speck, "Speck").GetComponent<CollectibleSpeckScript>().trackToPos = null;
            Type("frames 2");

            Vector3 at = new Vector3(Lane, 1f, 10f);
            // Emits one glyph with a direction and one with a count; Stop returns the stopped
            // agent's object.
            SolriVia.SparklerManager.Emit("SurpriseGlyph", at, Vector3.forward);
            SolriVia.SparklerManager.Emit("ConfusedGlyph", at + Vector3.right, 3);
            Assert.Equal(Part(sparklers, "Sparks"), SolriVia.SparklerManager.Stop("Sparks"));
            // Ten thousand emit and stop pairs on the looper before the real emission.
            for (int i = 0; i < 10000; i++)
            {
                SolriVia.SparklerManager.Emit("Embers", Vector3.zero, 3);
                SolriVia.SparklerManager.Stop("Embers");
            }
            // Even so, Embers stands at the new position within six frames.
            SolriVia.SparklerManager.Emit("Embers", at, 3);
            Type("frames 6");
            Assert.Equal(at, Part(sparklers, "Embers").transform.position);
            // After 60 more frames both glyphs stand where they were emitted and have grown to
            // nearly full scale.
            Type("frames 60");
            Assert.Equal(at, Part(sparklers, "SurpriseGlyph").transform.position);
            Assert.Equal(at + Vector3.right, Part(sparklers, "ConfusedGlyph").transform.position);
            Assert.True(Part(sparklers, "SurpriseGlyph").transform.localScale.x > 0.9f);
            Assert.True(Part(sparklers, "ConfusedGlyph").transform.localScale.x > 0.9f);

            GameObject collector = Part(speck, "Collector");
            Assert.True(collector.activeSelf);
            // Waits at most 600 frames for the collector to switch off, which happens once the
            // speck reaches the player.
            for (int i = 0; i < 600 && collector.activeSelf; i++) Type("frames 1");
            Type("frames 1");
            Assert.False(collector.activeSelf);
            Assert.True(Vector3.Distance(Player.position, Part(speck, "Speck").transform.position) < 0.01f);
            // Two seconds later the Speck child is gone.
            Type("seconds 2");
            Assert.Null(speck.transform.Find("Speck"));
        }
    }
}
