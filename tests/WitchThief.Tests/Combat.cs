using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using WitchThief.Options;
using Xunit;

namespace WitchThief.Tests
{
    // A stage played through typed commands, with the pieces the host's `spawn` places.
    public abstract class CombatTest : GameTest
    {
        /// <summary>
        /// Read on every use rather than cached, so after Play("buttonWizard") it gives whatever
        /// player the statics hold then.
        /// </summary>
        protected static Player P { get { return WitchThiefBehaviour.thePlayer; } }

        // The session's statics, as a fresh start leaves them (one test process plays many sessions).
        protected CombatTest()
        {
            WitchThiefBehaviour.playerEngaged = false;
            WitchThiefBehaviour.weaponDropBonus = 0f;
        }

        // Starts the stage; the Sword Maiden and the Doll Maker are unlocked first from the main menu.
        protected void PlayAs(string character)
        {
            // Only these two need the unlock pass; every other character starts straight from
            // Play.
            if (character == "SwordMaiden" || character == "DollMaker")
            {
                Boot();
                Type("click unlockAll", "frames 30");
            }
            Play("button" + character);
        }

        // Sets an option on the pause menu's options page, then plays on.
        protected static void Option(string name, string value)
        {
            // The waits give each menu page time to come up before the next click, and the last 30
            // frames let play resume before the caller's next command.
            Type("press Menu", "frames 10", "click optionsButton", "frames 10", "set " + name + " " + value, "click resumeButton", "frames 30");
        }

        /// <summary>
        /// Unity's finders return only active, loaded objects. One returns null when there is none
        /// and an arbitrary match when there are several.
        /// </summary>
        protected static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

        protected static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    }

    public class Combat : CombatTest
    {
        // J13: the move axes walk the player on the floor along the camera's view; walking off the floor into a VoidOutZone
        // brings her back where she last stood, and she stays there, whatever is held, until the curtain lifts.
        [Fact]
        public void MoveFollowsTheCameraAndAVoidOutBringsThePlayerBack()
        {
            Play();
            Type("axis MoveVertical 1", "seconds 0.5", "axis MoveVertical 0", "frames 10");
            Vector3 start = P.pos;
            // From a fresh start the camera looks along +z, so half a second of forward walking
            // moves her more than 3 along z and almost nothing along x or y.
            Assert.True(start.z > 3f && Mathf.Abs(start.x) < 0.01f && Mathf.Abs(start.y) < 0.1f, start.ToString());

            // Three seconds of look input turn the camera, so the same forward input now also
            // carries her towards +x.
            Type("axis LookHorizontal 1", "seconds 3", "axis LookHorizontal 0", "axis MoveVertical 1", "seconds 0.5", "axis MoveVertical 0", "frames 10");
            Vector3 moved = P.pos - start;
            Assert.True(moved.x > 1f, moved.ToString());
            Assert.True(Vector3.Angle(moved, SuperBehaviour.Flatten(WitchThiefBehaviour.camRig.transform.forward)) < 2f);

            // She turns back and walks backwards, towards -z, until she falls past y -2.5 into the
            // zone below the floor. The 600-frame cap keeps the loop from hanging.
            Type("spawn VoidOutZone 0 -3 0", "axis LookHorizontal -1", "seconds 3", "axis LookHorizontal 0", "axis MoveVertical -1");
            for (int i = 0; i < 600 && P.pos.y > -2.5f; i++) Type("frames 1");
            // She was still on the floor beyond z -50 when she fell.
            Assert.True(P.pos.z < -50f, P.pos.ToString());
            Type("seconds 1.2");
            Vector3 back = P.pos;
            Assert.True(back.y > -0.1f && back.z > -50.5f && back.z < -48f, back.ToString());
            // Backward input is still held, yet she has not moved: the curtain holds her in place.
            Type("seconds 0.6");
            Assert.Equal(back, P.pos);
            Type("axis MoveVertical 0", "seconds 0.5");
            Assert.False(WitchThiefBehaviour.guiManager.gameCurtain.gameObject.activeSelf);
            Assert.True(Mathf.Abs(P.pos.y) < 0.1f);
        }

        // J14: Shoot fires the equipped weapon's tier for its grade at its rate: the first volley fells an enemy ahead (score,
        // popup, pop), a grade-2 volley is two bullets, the dummy reports twice the damage; holding faster than the rate fires
        // no more. The beam channels as one beam; the toggle option fires until Shoot is pressed again. The earlier Weapon
        // warms up, then fires at its rate.
        [Fact]
        public void ShootFiresTheTierOfTheGradeAndTheBulletsHitAndPop()
        {
            Play();
            Type("spawn Enemy 0 1 12", "hold Shoot", "seconds 0.5", "release Shoot", "frames 5");
            Assert.Equal(100, WitchThiefBehaviour.enemyScore);
            Assert.Equal("100", One<ScorePopup>().scoreText.text);
            Assert.NotNull(One<PopEffect>());
            // The enemy is gone from allEnemies only a while after it falls, hence the extra
            // second.
            Type("seconds 1");
            Assert.Empty(Enemy.allEnemies);

            // 2.1 s lets the dummy finish two whole seconds of hits. 4 DPS is the grade-1
            // MagicShot, matching the "MagicShot 1 DPS: 4" log line further down.
            Type("spawn DPSDummy 0 1 8", "hold Shoot", "seconds 2.1");
            DPSDummy dummy = One<DPSDummy>();
            Assert.Equal(4f, dummy.DPS);
            // The pickup lies behind her and is drawn in. A pickup of the class already held
            // raises the grade, 1 to 2, doubling the bullets and the DPS.
            Type("release Shoot", "spawn PickupWeapon_MagicShot 0 1 -3", "seconds 1.5", "hold Shoot", "seconds 3");
            Assert.Equal(2, P.weaponCurrentGrade);
            Assert.Equal(2, P.weaponProjectile.GetComponentsInChildren<Bullet>().Length);
            Assert.Equal(8f, dummy.DPS);

            Type("release Shoot", "spawn PickupWeapon_LaserBeam 0 1 -3", "seconds 1.5", "hold Shoot");
            // Sampled every quarter second for 2 s: exactly one beam exists throughout while Shoot
            // is held.
            for (int i = 0; i < 8; i++)
            {
                Type("seconds 0.25");
                Assert.Single(All<Bullet_Beam>());
            }
            Assert.Equal(4f, dummy.DPS);
            Type("release Shoot", "seconds 1");
            Assert.Empty(All<Bullet_Beam>());

            Option("toggleShoot", "1");
            Type("press Shoot", "seconds 1.5");
            Assert.True(P.attacking);
            Type("press Shoot", "seconds 1.5");
            Assert.False(P.attacking);

            Type("spawn Weapon -20 1 0", "frames 1");
            Weapon weapon = One<Weapon>();
            // Counts only bullets on the line x = -20, which keeps the player's own bullets near x
            // = 0 out of the count.
            int Fired() { return Bullet.allBullets.Count(b => Mathf.Abs(b.pos.x + 20f) < 0.01f); }
            // TryFire is called every frame. The first 27 calls fire nothing while it warms up,
            // and 96 calls in all fire three bullets.
            for (int i = 0; i < 27; i++) { weapon.TryFire(weapon.transform); Type("frames 1"); }
            Assert.Equal(0, Fired());
            for (int i = 0; i < 69; i++) { weapon.TryFire(weapon.transform); Type("frames 1"); }
            Assert.Equal(3, Fired());
        }

        // J15: focusing slows the walk and, with the option on, shows the hitbox; in combat a dodge carries the player
        // faster than her walk and through a HurtZone unhurt; a second dodge inside the cooldown does nothing.
        [Fact]
        public void FocusSlowsAndShowsTheHitboxAndADodgeIsFastAndInvincible()
        {
            Play();
            Option("toggleHitbox", "1");
            Type("hold Focus", "axis MoveVertical 1", "seconds 1");
            Assert.True(P.focused && P.hitboxVis.activeSelf);
            // One focused second moves her only 3.5 to 4.5; an unfocused second, checked below,
            // moves her more than 9.
            Assert.InRange(P.pos.z, 3.5f, 4.5f);
            Type("release Focus", "frames 1");
            Assert.False(P.hitboxVis.activeSelf);
            float z = P.pos.z;
            Type("seconds 1", "axis MoveVertical 0");
            Assert.True(P.pos.z - z > 9f);

            // The dodge is checked in combat, so the trigger at the origin engages her first.
            Type("spawn EngageAutoTrigger 0 0 0", "axis MoveHorizontal 1", "seconds 1");
            Vector3 a = P.pos;
            // The walk over 9 frames is the baseline. The dodge then covers the press frame plus 8
            // and must go more than 1.3 times as far.
            Type("frames 9");
            float walk = P.pos.x - a.x;
            Type("spawn HurtZone " + (P.pos.x + 2f) + " 1 " + P.pos.z, "press Dodge");
            Assert.True(P.dodging && P.invincible);
            Type("frames 8");
            Assert.False(P.dodging);
            Assert.True(P.pos.x - a.x - walk > walk * 1.3f, walk + " then " + (P.pos.x - a.x - walk));
            Type("axis MoveHorizontal 0", "seconds 1");
            // Four is the starting count, so the HurtZone she dodged through took nothing.
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
            Assert.False(P.invincible);

            // An unchanged begin time shows the second press was refused, not started and ended at
            // once.
            float began = P.dodgeBeginTime;
            Type("press Dodge");
            Assert.False(P.dodging);
            Assert.Equal(began, P.dodgeBeginTime);
        }

        // J16: the Witch's bomb uses one bomb (a second press while it runs uses none) and steals the enemy bullets around
        // her, firing them at the enemy ahead. The other spells, placed as a run gives them: Rupture Magic freezes enemy
        // bullets and bursts them on an enemy, the Arcane Storm sends missiles at every enemy, Blink Strike strikes each
        // enemy from beside it and brings the player back, the doll army fires ahead.
        [Fact]
        public void EachSpellWorksOnBulletsAndEnemiesAndABombUsesOneBomb()
        {
            Play();
            Type("spawn Enemy 0 1 14", "spawn EnemyBullet 0 1 -8", "spawn EnemyBullet 0.5 1 -9", "spawn EnemyBullet 6 1 4", "frames 10");
            Bullet[] enemyBullets = Bullet.allBullets.ToArray();
            // The second press comes 10 frames later, while the first spell still runs, and takes
            // no bomb: 3 becomes 2.
            Type("press Bomb", "frames 10", "press Bomb");
            Assert.Equal(2, P.bombCount);
            Assert.Single(All<Spell_StealBullets>());
            Assert.True(P.invincible);
            Type("seconds 2");
            // Stolen bullets may already be destroyed; Unity's null comparison is true for those.
            Assert.All(enemyBullets, b => Assert.True(b == null || b.selectedTags == Bullet.TargetTags.OnlyEnemy));
            Assert.Equal(100, WitchThiefBehaviour.enemyScore);
            Type("seconds 2");

            Type("spawn Enemy 0 1 35", "spawn EnemyBullet 1 1 34", "spawn EnemyBullet -1 1 34", "spawn EnemyBullet 0 1 36.5", "frames 1");
            // Bullets stolen earlier may still be flying with OnlyEnemy, so only the three new
            // enemy bullets are kept.
            enemyBullets = Bullet.allBullets.Where(b => b.selectedTags == Bullet.TargetTags.OnlyPlayer).ToArray();
            Assert.Equal(3, enemyBullets.Length);
            Type("spawn Spell_RuptureMagic 0 1 30", "frames 2");
            Assert.All(enemyBullets, b => Assert.True(b.invincible && !b.GetComponent<BM_MoveOverTime>().enabled));
            Type("seconds 2");
            Assert.True(Count("RuptureExplosion") > 0);
            Assert.Equal(200, WitchThiefBehaviour.enemyScore);
            Type("seconds 2.5");

            // The storm and Blink Strike pick their enemies at random, a fallen one too until it is gone (half a second): the
            // storm's last enemy may fall late in its 3 s (Blink Strike, striking it from behind, would land in the mid
            // boss's trigger), and Blink Strike ends when none is left.
            Type("spawn Enemy -4 1 14", "spawn Enemy 4 1 14", "spawn Spell_ArcaneStorm 0 0 0", "seconds 4");
            // Each felled enemy adds 100, so two more bring 200 to 400.
            Assert.Equal(400, WitchThiefBehaviour.enemyScore);

            Type("spawn Enemy 6 1 10", "spawn Enemy -6 1 10", "spawn Spell_BlinkStrike 0 0 0", "frames 2");
            // Two frames in, she has been carried away from the origin to strike.
            Assert.True(P.pos.magnitude > 10f, P.pos.ToString());
            // Capped at 240 frames while waiting for her to return to the origin.
            for (int i = 0; i < 240 && P.pos.magnitude >= 0.1f; i++) Type("frames 1");
            Assert.Equal(600, WitchThiefBehaviour.enemyScore);
            Assert.True(P.pos.magnitude < 0.1f, P.pos.ToString());

            Type("spawn Enemy 0 1 12", "spawn Spell_DollArmy 0 0 0", "seconds 2");
            Assert.Equal(700, WitchThiefBehaviour.enemyScore);
            // Spells spawned directly use no bombs, so the count stays at 2 from the bomb press.
            Assert.Equal(2, P.bombCount);
        }

        // J17: an enemy bullet passing close counts one graze and 55 score however long it stays close; one passing wide
        // and the player's own bullets count none.
        [Fact]
        public void AnEnemyBulletPassingCloseGrazesOnce()
        {
            Play();
            // The enemy bullet at x 1.2 passes close, the one at x 4 passes wide, and the player's
            // bullet at x -1.2 is close but must not count.
            Type("spawn EnemyBullet 1.2 1 -5", "spawn EnemyBullet 4 1 -5", "spawn PlayerBullet -1.2 1 -5", "seconds 2");
            Assert.Equal(1, WitchThiefBehaviour.grazeCount);
            Assert.Equal(55, WitchThiefBehaviour.grazeScore);
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
            Assert.Contains("[grazeValue] 1", Game.Show());
            // The graze is the only source of score here, so the total equals the 55 graze score.
            Assert.Equal(55, WitchThiefBehaviour.currentScore);
        }

        // J18: an enemy bullet, a HurtZone and touching an enemy each cost the Witch a life and bring up the died screen;
        // Continue revives her invincible, so a bullet then does nothing (she shoots the enemy she touched). Dodging, her reflection sends an enemy bullet back
        // into its enemy. The Wizard's shield takes the first hit and leaves him invincible a while; the next costs a life.
        [Fact]
        public void HitsCostALifeAndReviveProtectsAndTheShieldAndReflectionTakeHits()
        {
            Play();
            // The bullet starts 3 behind her and reaches her while she stands still. The HurtZone
            // and the enemy start 2 ahead, and she walks into them.
            foreach (var (piece, ahead) in new[] { ("EnemyBullet", -3f), ("HurtZone", 2f), ("Enemy", 2f) })
            {
                int lives = WitchThiefBehaviour.currentLives;
                Type("spawn " + piece + " 0 1 " + (P.pos.z + ahead), "axis MoveVertical " + (ahead > 0f ? 1 : 0), "seconds 1", "axis MoveVertical 0");
                Assert.Equal(WitchThiefBehaviour.gameState.Dead, WitchThiefBehaviour.currentState);
                Assert.Equal(lives - 1, WitchThiefBehaviour.currentLives);
                Assert.Contains("[Text] continueButton", Game.Show());
                Type("click continueButton", "seconds 0.5");
                Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
                Assert.True(P.invincible);
                Type("spawn EnemyBullet 0 1 " + (P.pos.z - 3f), "hold Shoot", "seconds 1", "release Shoot");
                Assert.Equal(lives - 1, WitchThiefBehaviour.currentLives);
                // Invincibility must have ended by now, about 3.5 s after the revive.
                Type("seconds 2.5");
                Assert.False(P.invincible, piece);
            }

            float z = P.pos.z;
            Type("spawn Enemy 0 1 " + (z - 15f), "spawn EnemyBullet 0 1 " + (z - 4f), "frames 3", "press Dodge", "seconds 1.5");
            // The three hits took 4 lives down to 1.
            Assert.Equal(1, WitchThiefBehaviour.currentLives);
            // 100 comes from the enemy she shot after touching it, and 100 from the reflected
            // bullet felling this one.
            Assert.Equal(200, WitchThiefBehaviour.enemyScore);

            // A new session as the Wizard, with lives back at 4.
            Play("buttonWizard");
            Assert.True(P.shieldActive);
            Type("spawn EnemyBullet 0 1 -3", "seconds 1");
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
            Assert.False(P.shieldActive);
            Assert.True(P.invincible);
            Type("seconds 2", "spawn EnemyBullet 0 1 -3", "seconds 1");
            Assert.Equal(3, WitchThiefBehaviour.currentLives);
        }

        // J19: the Doll Maker's two minions keep up with her; while she shoots they look for enemies only once she is
        // engaged, then fell the one off to her side.
        [Fact]
        public void TheDollMakersMinionsFollowAndShootEngagedEnemies()
        {
            PlayAs("DollMaker");
            PlayerMinion[] minions = All<PlayerMinion>();
            Assert.Equal(2, minions.Length);
            Type("axis MoveVertical 1", "seconds 1", "axis MoveVertical 0", "seconds 1.5");
            Assert.True(P.pos.z > 8f);
            Assert.All(minions, m => Assert.InRange(Vector3.Distance(m.pos, P.pos), 0f, 5f));

            // The enemy stands 12 off to her side, out of her own fire. Until she is engaged the
            // minions pick no target, so it survives.
            Type("spawn Enemy 12 1 " + (P.pos.z + 2f), "hold Shoot", "seconds 2");
            Assert.All(minions, m => Assert.Null(m.targetEnemy));
            Assert.Single(Enemy.allEnemies);
            Type("spawn EngageAutoTrigger 0 0 0", "seconds 2", "release Shoot");
            Assert.Empty(Enemy.allEnemies);
            Assert.Equal(100, WitchThiefBehaviour.enemyScore);
        }

        // J20: pickups drawn to the player give a life, a bomb (none past the maximum), a weapon of a new class or a grade
        // up of the same (none past 3); the power boost only scores. A collection sphere pulls in a crystal too far to draw
        // in; a fallen enemy drops a weapon pickup when its chance comes up.
        [Fact]
        public void PickupsGiveLivesBombsWeaponsAndAreCollected()
        {
            Play();
            Type("spawn PickupLife 0 1 3", "spawn PickupBomb 0 1 -3", "seconds 1.5");
            Assert.Equal(5, WitchThiefBehaviour.currentLives);
            Assert.Equal(3, P.bombCount);
            Type("press Bomb", "spawn PickupBomb 0 1 3", "seconds 1.5");
            Assert.Equal(3, P.bombCount);

            Type("spawn PickupWeapon_Fireballs 0 1 3", "seconds 1.5");
            Assert.Equal(WeaponV3.WeaponClass.Fireballs, P.weaponCurrentEquipped.weaponClass);
            Assert.Equal(1, P.weaponCurrentGrade);
            // Three more of the same class take grade 1 to 3 and no further.
            Type("spawn PickupWeapon_Fireballs 0 1 3", "spawn PickupWeapon_Fireballs 0 1 -3", "spawn PickupWeapon_Fireballs 3 1 0", "seconds 1.5");
            Assert.Equal(3, P.weaponCurrentGrade);
            Type("spawn PickupWeaponPowerBoost 0 1 3", "seconds 1.5");
            Assert.Equal(0, Count("PickupWeaponPowerBoost"));
            Assert.Equal(3, P.weaponCurrentGrade);

            // At 16 the crystal is too far to be drawn in, so it is still there a second later.
            Type("spawn Pickup 0 1 16", "seconds 1");
            Assert.Equal(1, Count("Pickup"));
            Type("spawn PickupCollectionSphere 0 1 14", "seconds 1.5");
            Assert.Equal(0, Count("Pickup"));
            Assert.Equal(100, WitchThiefBehaviour.pickupScore);

            int collected = SaveSystem.saveFile.stat_WeaponPickupsCollected;
            WitchThiefBehaviour.weaponDropBonus = 100f;
            Type("spawn Enemy 0 1 6", "hold Shoot", "seconds 0.3", "release Shoot", "seconds 2.5");
            // The forced drop leaves the bonus at -25, not 0.
            Assert.Equal(-25f, WitchThiefBehaviour.weaponDropBonus);
            // The save file's stat is cumulative, so only the rise of one is checked.
            Assert.Equal(collected + 1, SaveSystem.saveFile.stat_WeaponPickupsCollected);
        }

        // J21: a shot prop breaks, breaks the prop on top of it and drops crystals; the DPS dummy logs the damage it took each
        // second; aim assist turns the shooting player towards a targetable object off to the side in the Strong mode, not
        // when Off or in the narrower Soft; chain lightning jumps from its source along three enemies, then goes.
        [Fact]
        public void PropsBreakTheDummyReportsAimAssistAimsAndLightningChains()
        {
            Play();
            Type("spawn PropDestructible 0 1 6", "spawn PropDestructible 0 2 6", "hold Shoot", "seconds 0.3", "release Shoot", "frames 1");
            Assert.All(All<PropDestructible>(), p => Assert.True(p.broken && !p.artWhole.activeSelf && p.artBroken.activeSelf));
            Type("seconds 2");
            Assert.Empty(All<PropDestructible>());
            Assert.Equal(200, WitchThiefBehaviour.pickupScore);

            Assert.Contains("MagicShot 1 DPS: 4", Logged(() => Type("spawn DPSDummy 0 1 8", "hold Shoot", "seconds 2.1", "release Shoot", "seconds 1")));

            Type("spawn TargetableObject 4 1 14");
            Assert.Single(WitchThiefBehaviour.targetList);
            // Strong comes last, so no earlier pass has already turned her when Off and Soft are
            // checked.
            foreach (var (mode, turns) in new[] { (OptionsInterface.AutoAimMode.Off, false), (OptionsInterface.AutoAimMode.Soft, false), (OptionsInterface.AutoAimMode.Strong, true) })
            {
                SaveSystem.saveFile.option_AutoAim = (int)mode;
                WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
                Type("hold Shoot", "seconds 1.5", "release Shoot");
                Assert.Equal(turns, P.fwd.x > 0.01f);
            }

            Type("spawn ChainLightning 0 1 30");
            // The lightning brings three enemies parented to its source, sorted here by x.
            Transform[] enemies = All<Enemy>().Select(e => e.transform).OrderBy(t => t.position.x).ToArray();
            HashSet<(Transform, Transform)> bolts = new HashSet<(Transform, Transform)>();
            for (int i = 0; i < 60; i++)
            {
                Type("frames 1");
                foreach (ChainLightningBolt b in All<ChainLightningBolt>()) bolts.Add((b.homeTarget, b.newTarget));
            }
            Transform source = enemies[0].parent;
            // Pairs are collected over 60 frames: source to the leftmost enemy, then each enemy to
            // the next along x.
            Assert.Equal(new[] { (source, enemies[0]), (enemies[1], enemies[0]), (enemies[2], enemies[1]) }, bolts.OrderBy(b => b.Item2.position.x));
            Type("seconds 1");
            Assert.Null(One<ChainLightningHandler>());
            Assert.Equal(3, Enemy.allEnemies.Count);
        }

        // J22: each modifier changes its enemy bullet as named: two speeds with a pause, straight then at the player, turns
        // left and right, pulsing size, a random start, something left behind on death and along the way, turning towards
        // the player, swaying from side to side. A BulletShield blocks enemy and player bullets alike, the sweeper only enemy
        // bullets, and a ReflectionZone sends an enemy bullet back into its enemy.
        [Fact]
        public void ModifiersShieldsSweepersAndReflectionsChangeEnemyBullets()
        {
            Play();
            Type("spawn EnemyBullet_TwoStage -20 1 0", "spawn EnemyBullet_StraightThenTargeted 30 1 0", "spawn EnemyBullet_RotationShift -20 1 20",
                "spawn EnemyBullet_PulseScale 20 1 20", "spawn EnemyBullet_TrackPlayer 30 1 -30", "spawn EnemyBullet_Wavey -20 1 -20",
                "spawn EnemyBullet_SpawnOverDistance -40 1 0", "spawn EnemyBullet_SpawnOnDestroyed 40 1 0", "spawn BulletShield 40 1 6",
                "spawn PlayerBullet 40 1 -20", "spawn BulletSphericalSweeper 60 1 6", "spawn EnemyBullet 60 1 0", "spawn PlayerBullet 60 1 -10",
                "spawn ReflectionZone -60 1 6", "spawn EnemyBullet -60 1 0", "spawn Enemy -60 1 -6");
            for (int i = 0; i < 5; i++) Type("spawn EnemyBullet_RandomStartRotation -30 1 -30");
            // x > -59 excludes the ReflectionZone group at x -60, so B("EnemyBullet") gives the
            // sweeper's bullet at x 60.
            Bullet B(string name) { return All<Bullet>().FirstOrDefault(b => b.name == name + "(Clone)" && b.pos.x > -59f); }
            Bullet twoStage = B("EnemyBullet_TwoStage"), targeted = B("EnemyBullet_StraightThenTargeted"), turning = B("EnemyBullet_RotationShift"),
                pulsing = B("EnemyBullet_PulseScale"), tracking = B("EnemyBullet_TrackPlayer"), wavey = B("EnemyBullet_Wavey"), swept = B("EnemyBullet");
            // The bullets on x = 40 head for the BulletShield: the SpawnOnDestroyed bullet and a
            // player bullet.
            Bullet[] shielded = All<Bullet>().Where(b => Mathf.Abs(b.pos.x - 40f) < 0.01f).ToArray();
            Bullet[] random = All<Bullet>().Where(b => b.name.StartsWith("EnemyBullet_RandomStartRotation")).ToArray();
            Assert.Equal(5, random.Select(b => b.rot.eulerAngles.y).Distinct().Count());
            Assert.All(random, b => Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, b.rot.eulerAngles.y)) <= 30f));

            HashSet<GameObject> left = new HashSet<GameObject>();
            // The start values lie outside the ranges expected, so the first real sample replaces
            // them.
            float smallest = 9f, largest = 0f, leftmost = 0f, rightmost = -99f;
            var yaws = new List<float>();
            for (int frame = 1; frame <= 240; frame++)
            {
                Type("frames 1");
                foreach (Transform t in All<Transform>()) if (t.name == "FX_BulletSpawn(Clone)") left.Add(t.gameObject);
                smallest = Mathf.Min(smallest, pulsing.scale.x);
                largest = Mathf.Max(largest, pulsing.scale.x);
                leftmost = Mathf.Min(leftmost, wavey.pos.x);
                rightmost = Mathf.Max(rightmost, wavey.pos.x);
                // Sampled at frames 30, 90, 150 and 210. The yaw alternates between 315 and 0,
                // turning one way and then back.
                if (frame % 60 == 30) yaws.Add(Mathf.Round(turning.rot.eulerAngles.y));
                if (frame == 60)
                {
                    Assert.InRange(twoStage.pos.z, 0.9f, 1.1f);
                    Assert.InRange(targeted.pos.z, 7.5f, 8.1f);
                    Assert.Equal(0f, targeted.fwd.x, 2);
                    Assert.True(swept == null);
                    Assert.Single(All<Bullet>(), b => b.name == "PlayerBullet(Clone)" && b.pos.x == 60f && b.pos.z > 6f);
                    Assert.All(shielded, b => Assert.True(b == null));
                    // Exactly one object is left behind at x > 30, by the SpawnOnDestroyed bullet
                    // that the shield destroyed.
                    Assert.Equal(1, left.Count(g => g.transform.position.x > 30f));
                }
                // z is about 1 at frame 60 and about 2 at frame 150, then 6 to 7 at frame 240.
                if (frame == 150) Assert.InRange(twoStage.pos.z, 1.9f, 2.1f);
            }
            Assert.InRange(twoStage.pos.z, 6f, 7.1f);
            // The player is at the origin, so turning towards her from x 30 makes fwd.x negative.
            Assert.True(targeted.fwd.x < -0.5f && tracking.fwd.x < -0.1f);
            Assert.True(smallest < 1.1f && largest > 1.9f);
            Assert.True(leftmost < -20.9f && rightmost > -19.1f, leftmost + " " + rightmost);
            // The wavey bullet sways either side of x -20 and never moves along z.
            Assert.Equal(-20f, wavey.pos.z);
            Assert.Equal(new[] { 315f, 0f, 315f, 0f }, yaws);
            Assert.True(left.Count(g => g.transform.position.x < -30f) >= 10);
            // The 100 comes from the reflected bullet felling the enemy at x -60.
            Assert.Equal(100, WitchThiefBehaviour.enemyScore);
            Assert.Equal(4, WitchThiefBehaviour.currentLives);
        }
    }
}
