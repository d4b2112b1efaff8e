using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace WitchThief.Tests
{
    public class Bosses : GameTest
    {
        static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>().Single(); }

        void Walk(float forward, float seconds)
        {
            Game.Execute("axis MoveVertical " + forward);
            Game.Execute("seconds " + seconds);
            Game.Execute("axis MoveVertical 0");
        }

        // Runs frames until the condition holds (at most the given seconds).
        static void Until(System.Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++) Game.Execute("frames 6");
        }

        // J23 in a stage as played: the wolf waits on the way and shots do nothing before its fight; the trigger zone begins
        // the fight once, also when walked into again; shots then hurt it; its first spell card runs out (lost), the next is
        // broken in time (bonus); at its last phase it dies with a sweep of the field, its score and crystal drops; the
        // angel's death then ends the stage.
        [Fact]
        public void TheStageBossesFightFromTheirTriggersToTheStageEnd()
        {
            Play();
            Game.Execute("key Backslash");
            Game.Execute("key T");
            Boss wolf = Find<Boss_Stage1MidBoss>(), angel = Find<Boss_Stage1EndBoss>();
            Game.Execute("hold Shoot");
            Game.Execute("seconds 2");
            Assert.Null(WitchThiefBehaviour.currentBoss);
            Assert.Equal(Prefabs.PhaseHP, wolf.HP);

            Walk(1f, 1.3f);
            Walk(-1f, 0.3f);
            Walk(1f, 0.3f);
            Game.Execute("seconds 6");
            Assert.Same(wolf, WitchThiefBehaviour.currentBoss);
            Assert.Equal(1, WitchThiefBehaviour.spellCardTotal);
            Assert.InRange(wolf.HP, 1, Prefabs.PhaseHP - 1);

            Game.Execute("release Shoot");
            Game.Execute("seconds 28");
            Text outcome = WitchThiefBehaviour.guiManager.gameUI.spellOutcomePanel.GetComponentInChildren<Text>();
            Assert.Equal("Spell Card Lost", outcome.text);
            Assert.Equal(0, WitchThiefBehaviour.spellCardScore);
            Game.Execute("key H");
            Until(() => !wolf.invincible && wolf.currentBossStage == 1, 6f);
            Game.Execute("key H");
            Game.Execute("frames 6");
            Assert.Equal("Spell Card Collected!", outcome.text);
            Assert.True(WitchThiefBehaviour.spellCardScore > 0);
            Until(() => !wolf.invincible, 6f);
            Game.Execute("key H");
            Game.Execute("frames 1");
            Assert.Null(WitchThiefBehaviour.currentBoss);
            Assert.NotEmpty(Object.FindObjectsOfType<BulletSphericalSweeper>());
            Game.Execute("seconds 7");
            Assert.Equal(10000, WitchThiefBehaviour.enemyScore);
            Assert.True(WitchThiefBehaviour.pickupScore >= 100, "crystals: " + WitchThiefBehaviour.pickupScore);

            Walk(1f, 1f);
            Assert.Same(angel, WitchThiefBehaviour.currentBoss);
            for (int phase = 0; phase < angel.bossStages; phase++)
            {
                Until(() => !angel.invincible && angel.currentBossStage == phase, 6f);
                Game.Execute("key H");
                Game.Execute("frames 6");
            }
            Game.Execute("seconds 7");
            Assert.Equal(WitchThiefBehaviour.gameState.StageComplete, WitchThiefBehaviour.currentState);
        }

        // J23 for every boss class, on Easy (half the bullets): each one's fight begins as its trigger zone takes the player
        // in; its phases fall by hit points through its patterns (the game's own cheat H takes 100, a phase's worth, once
        // the boss's invincibility between phases is over), each giving the next phase's hit points; at the last it dies:
        // the fight ends, the defeat's score is given and, after its death sequence, its art goes.
        [Fact]
        public void EveryBossFightsItsPhasesAndDies()
        {
            Play(difficulty: "buttonEasy");
            Game.Execute("key Backslash");
            Game.Execute("key T"); // the player stays alive through the patterns
            var fought = new System.Collections.Generic.List<Boss>();
            foreach (string name in Prefabs.Bosses.Keys)
            {
                Boss[] before = Object.FindObjectsOfType<Boss>();
                Game.Execute("spawn " + name + " 0 0 8"); // its trigger zone on the player
                Boss boss = Object.FindObjectsOfType<Boss>().Except(before).Single();
                Game.Execute("frames 2");
                Assert.Same(boss, WitchThiefBehaviour.currentBoss);
                fought.Add(boss);
                for (int phase = 0; phase < boss.bossStages; phase++)
                {
                    Assert.Equal(phase, boss.currentBossStage);
                    Until(() => !boss.invincible, 5f);
                    Game.Execute("key H");
                    Game.Execute("frames 6");
                    Assert.True(phase + 1 == boss.currentBossStage || boss.HP <= 0, name + " phase " + phase);
                    Assert.True(boss.HP == Prefabs.PhaseHP || boss.HP <= 0, name);
                }
            }
            Game.Execute("seconds 7");
            Assert.All(fought, b => Assert.False(b.bossAnim.gameObject.activeSelf, b.name));
            Assert.Equal(fought.Count * 10000, WitchThiefBehaviour.enemyScore);
        }
    }
}
