using System.Linq;
using UnityEngine;
using Xunit;

namespace WitchThief.Tests
{
    // The rules and branches the combat jobs rest on.
    public class CombatRules : CombatTest
    {
        // A bomb needs a bomb left and none running; with the auto-bomb option a hit spends a bomb instead of a life, and
        // with no bomb left the hit kills.
        [Fact]
        public void ABombNeedsABombLeftAndAutoBombSpendsOneOnAHit()
        {
            // Bombs start at 3 here; the auto-bomb hit takes one, leaving 2.
            Play();
            // The option holds for the whole test, so both hits below go through the auto-bomb
            // path.
            Option("toggleAutobomb", "1");
            Type("spawn EnemyBullet 0 1 -3", "seconds 1");
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
            Assert.Equal(2, P.bombCount);
            // The presses are spaced so that each spell has ended before the next press, since a
            // bomb needs none running; 3 → 2 → 0.
            Type("seconds 3", "press Bomb", "seconds 3.6", "press Bomb", "seconds 5.6");
            Assert.Equal(0, P.bombCount);
            Assert.Empty(All<Spell>());
            // With no bomb left, the press must start no spell.
            Type("press Bomb", "frames 5");
            Assert.Empty(All<Spell>());
            // Auto-bomb with 0 bombs falls through to losing a life: 4 → 3 and the Dead state.
            Type("spawn EnemyBullet 0 1 -3", "seconds 1");
            Assert.Equal(3, WitchThiefBehaviour.currentLives);
            Assert.Equal(WitchThiefBehaviour.gameState.Dead, WitchThiefBehaviour.currentState);
        }

        // Reviving clears the bullets around the player and drops her weapon's grades above the first as pickups (the base
        // weapon one grade fewer), which she picks up again: the base weapon at grade 3 comes back at 2, another class at 2
        // comes back at 1.
        [Fact]
        public void ReviveClearsBulletsAndDropsTheGradesAboveTheFirst()
        {
            Play();
            // Two pickups of one weapon: MagicShot, the base weapon, goes from grade 1 to 3 and
            // comes back at 2; Fireballs switches class at 1, reaches 2 and comes back at 1.
            foreach (var (weapon, grade) in new[] { ("MagicShot", 2), ("Fireballs", 1) })
            {
                // One pickup ahead and one behind; 1.5 s lets her collect both.
                Type("spawn PickupWeapon_" + weapon + " 0 1 3", "spawn PickupWeapon_" + weapon + " 0 1 -3", "seconds 1.5");
                // One bullet hits her, one passes beside her, well within the 15 the revive clears.
                Type("spawn EnemyBullet 0 1 -3", "spawn EnemyBullet 6 1 4", "seconds 1", "click continueButton", "frames 1");
                // Checked one frame after continue, before any dropped pickup is collected: no
                // bullets, base weapon, grade 1.
                Assert.Empty(Bullet.allBullets);
                Assert.Equal(P.weaponBase, P.weaponCurrentEquipped);
                Assert.Equal(1, P.weaponCurrentGrade);
                // Long enough for the dropped pickups to outlast their protection and be
                // collected.
                Type("seconds 4");
                Assert.Equal(weapon, P.weaponCurrentEquipped.weaponName);
                Assert.Equal(grade, P.weaponCurrentGrade);
            }
        }

        // A pickup is not collected in its first moments, even at the player's feet; the pips of a life and a bomb fly to
        // the HUD symbol of the life or bomb they add.
        [Fact]
        public void PickupsWaitOutTheirProtectionAndTheirPipsFlyToWhatTheyAdded()
        {
            Play();
            // Spawned at her feet; after 0.5 s the lives are still 4 because the pickup is still
            // protected.
            Type("spawn PickupLife 0 0 0", "seconds 0.5");
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
            Assert.Equal("lifeSym05", Pip(() => WitchThiefBehaviour.currentLives == 5).name);
            // Bombs start at the most, so one is spent first; otherwise the pickup would add none
            // and 3 would never be reached.
            Type("press Bomb", "seconds 1", "spawn PickupBomb 0 1 3");
            Assert.Equal("bombSym03", Pip(() => P.bombCount == 3).name);
        }

        // Runs until the pickup is collected and gives the HUD symbol its pip flies to, which must show once the HUD updates.
        static Transform Pip(System.Func<bool> collected)
        {
            // Gives up after 120 frames; if the pickup is never collected, the assertion below
            // fails on the HUD symbol.
            for (int i = 0; i < 120 && !collected(); i++) Type("frames 1");
            // One more frame so the HUD has shown the symbol the pickup added.
            Type("frames 1");
            Transform target = One<GUI_CollectedIco>().targetLocation;
            Assert.True(target.gameObject.activeInHierarchy, target.name);
            return target;
        }

        // A weapon drop makes the weapon the player holds the rarer one.
        [Fact]
        public void TheHeldWeaponIsTheRarerDrop()
        {
            Play();
            Type("spawn WeaponDroppable 0 1 30", "frames 1");
            DroppableWeapon[] drops = One<WeaponDroppable>().weaponDrops;
            Assert.Equal(1f, drops.Single(d => d.weaponPickup.name == "PickupWeapon_MagicShot").rarity);
            Assert.All(drops.Where(d => d.weaponPickup.name != "PickupWeapon_MagicShot"), d => Assert.Equal(20f, d.rarity));
        }

        // Bullets hurt only what their tags allow: the player's own pass through her, enemy bullets through enemies and
        // props; the player's break props.
        [Fact]
        public void BulletsHurtOnlyWhatTheirTagsAllow()
        {
            Play();
            // Layout: her own bullet 3 behind her; on x 10, an enemy bullet below an enemy and a
            // prop; on x −10, a player bullet below a prop.
            Type("spawn PlayerBullet 0 1 -3", "spawn Enemy 10 1 20", "spawn PropDestructible 10 1 22", "spawn EnemyBullet 10 1 17",
                "spawn PropDestructible -10 1 22", "spawn PlayerBullet -10 1 17", "seconds 1");
            // Lives unchanged: her own bullet passed through her.
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
            Assert.Single(Enemy.allEnemies);
            // Only the prop the enemy bullet reached is left unbroken.
            Assert.Equal(10f, Assert.Single(All<PropDestructible>(), p => !p.broken).pos.x);
            Assert.Equal(1, Count("Pickup"));
        }

        // The Sword Maiden's dodge cuts through an enemy she runs into, unhurt, and ends there.
        [Fact]
        public void TheSwordMaidensDodgeCutsThroughAnEnemy()
        {
            PlayAs("SwordMaiden");
            // The enemy is 2.5 ahead; she moves forward and dodges into it for 10 frames.
            Type("spawn Enemy 0 1 2.5", "axis MoveVertical 1", "press Dodge", "frames 10", "axis MoveVertical 0");
            Assert.DoesNotContain(Enemy.allEnemies, e => e.HP > 0);
            Assert.False(P.dodging);
            Type("seconds 1");
            // A second later no life is lost and the score is 100 for the one enemy.
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
            Assert.Equal(100, WitchThiefBehaviour.enemyScore);
        }

        // With the toggle option, Focus stays on after the button is let go until it is pressed again.
        [Fact]
        public void ToggleFocusHoldsFocusUntilPressedAgain()
        {
            Play();
            Option("toggleFocus", "1");
            // A tap, then half a second with the button up: focus still holds.
            Type("press Focus", "seconds 0.5");
            Assert.True(P.focused);
            Type("press Focus", "frames 1");
            Assert.False(P.focused);
        }

        // After a long fight the walk picks up to the travel speed within a second of leaving it, as after a short one.
        [Fact]
        public void TheTravelSpeedComesBackSoonAfterALongFight()
        {
            Play();
            // 20 s engaged is the long fight.
            Type("spawn EngagedTrap 0 0 0", "seconds 20");
            Assert.True(WitchThiefBehaviour.playerEngaged);
            // Over 25 units back in 2 s is an average of more than 12.5 a second, which needs the
            // travel speed soon after leaving.
            Type("axis MoveVertical -1", "seconds 2", "axis MoveVertical 0");
            Assert.False(WitchThiefBehaviour.playerEngaged);
            Assert.True(P.pos.z < -25f, P.pos.ToString());
        }

        // A bomb pickup at the most bombs adds none, not even for a frame.
        [Fact]
        public void ABombPickupAtTheMostBombsAddsNone()
        {
            Play();
            Type("spawn PickupBomb 0 1 3");
            // Checked every frame, so even a single-frame overshoot of the most bombs fails.
            for (int i = 0; i < 90; i++)
            {
                Type("frames 1");
                Assert.True(P.bombCount <= P.maxBombCount, P.bombCount.ToString());
            }
            // The pickup is still consumed, though it added nothing.
            Assert.Equal(0, Count("PickupBomb"));
        }

        // A pickup that fades out lives out its life (10 s) before it pops.
        [Fact]
        public void AFadingPickupLivesOutItsLife()
        {
            Play();
            // Spawned 30 behind, away from the player so it isn't collected.
            Type("spawn Pickup 0 1 -30");
            One<Pickup>().pickupFadesOut = true;
            // Still there at 5 s, gone by 11 s: it lived its 10 s.
            Type("seconds 5");
            Assert.Equal(1, Count("Pickup"));
            Type("seconds 6");
            Assert.Equal(0, Count("Pickup"));
        }

        // The Witch's bomb leaves an enemy bullet it may not steal as it was when the spell ends, close as it is.
        [Fact]
        public void StealBulletsLeavesABulletItMayNotSteal()
        {
            Play();
            // 6 to the side and 12 behind her, within 20 of her.
            Type("spawn EnemyBullet 6 1 -12");
            Bullet kept = Assert.Single(Bullet.allBullets);
            // Marked before the bomb starts, so the spell sees it as unstealable.
            kept.stealable = false;
            Type("press Bomb");
            // Waits, up to 600 frames, for the BulletSphericalSweeper to appear.
            for (int i = 0; i < 600 && One<BulletSphericalSweeper>() == null; i++) Type("frames 1");
            Assert.True(Vector3.Distance(kept.pos, P.pos) < 20f, kept.pos.ToString());
            // Its target tags and damage are as before the spell.
            Assert.Equal(Bullet.TargetTags.OnlyPlayer, kept.selectedTags);
            Assert.Equal(1, kept.damageDealt);
        }

        // The Doll Maker's minions, firing a channelled beam at an enemy beyond its reach while she focuses, end each burst
        // and begin the next without a fault.
        [Fact]
        public void TheMinionsBeamBurstsEndCleanlyWhileFocused()
        {
            PlayAs("DollMaker");
            // The beam weapon is picked up first; the enemy sits 16 to the side, beyond the beam's
            // reach.
            Type("spawn PickupWeapon_LaserBeam 0 1 3", "seconds 1.5", "spawn EngageAutoTrigger 0 0 0", "spawn SummonedEnemy 16 1 0", "hold Focus", "hold Shoot");
            // 22 s of focused shooting runs through several bursts; everything logged meanwhile is
            // captured.
            string log = Logged(() => Type("seconds 22"));
            Type("release Shoot", "release Focus");
            Assert.True(P.focused);
            // The enemy out of reach survives.
            Assert.Single(Enemy.allEnemies);
            Assert.DoesNotContain("Exception", log);
        }

        // A bullet that hurts everything hurts the player: it is counted and tinted as an enemy's.
        [Fact]
        public void ABulletThatHurtsEverythingIsAnEnemys()
        {
            Play();
            // Counters read before the bullet is made, so each is compared by its difference.
            int enemy = SaveSystem.saveFile.stat_BulletsFiredEnemy, player = SaveSystem.saveFile.stat_BulletsFiredPlayer;
            GameObject go = GameHost.Prefabs.NewBullet("HazardBullet", Bullet.TargetTags.Everything, PopEffectTypes.enemy, 8f, 10f);
            go.transform.position = new Vector3(40f, 1f, 0f);
            Assert.Equal(enemy + 1, SaveSystem.saveFile.stat_BulletsFiredEnemy);
            Assert.Equal(player, SaveSystem.saveFile.stat_BulletsFiredPlayer);
            Bullet bullet = go.GetComponent<Bullet>();
            // The tint is read from the material's _TintColor.
            Assert.Equal(bullet.enemyBulletColour, (Color)UnityEngine.Host.MaterialValues(go.GetComponent<Renderer>())["_TintColor"]);
        }
    }
}
