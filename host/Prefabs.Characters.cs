// The four playable characters that MetaGameContainer hands to the stage, complete as Player reads them, with their parts:
// the bomb spells (each character's and Spell_RuptureMagic for `spawn`), the Doll Maker's minion and the player's effects.
// Placeholder content, no art. Numbers are the fields' own defaults; where a field has none, the value is said beside it.
using UnityEngine;
using WitchThief;

namespace GameHost
{
    public static partial class Prefabs
    {
        // Each character's bomb: the Witch steals bullets (the "StealSpell" card), the Wizard casts the Arcane Storm, the
        // Sword Maiden blink-strikes, the Doll Maker calls the doll army. Rupture Magic is no one's bomb: `spawn Spell_RuptureMagic`.
        public static GameObject SpellStealBullets, SpellArcaneStorm, SpellBlinkStrike, SpellDollArmy, SpellRuptureMagic;
        public static PlayerMinion DollMinion;
        static GameObject deathFX, reviveFX, powerUpFX, powerDownFX, dodgeStartFX, dodgeTravelFX, dodgeEndFX, dodgeSparkleFX, shieldBreakFX;

        // Called from RegisterCombat, after the bullets the spells fire.
        static void RegisterCharacterParts()
        {
            deathFX = Asset<GameObject>("FX_PlayerDeath", () => Effect("FX_PlayerDeath", 2f));
            reviveFX = Asset<GameObject>("FX_PlayerRevive", () => Effect("FX_PlayerRevive", 2f));
            powerUpFX = Asset<GameObject>("FX_PowerUp", () => Effect("FX_PowerUp", 2f));
            powerDownFX = Asset<GameObject>("FX_PowerDown", () => Effect("FX_PowerDown", 2f));
            dodgeStartFX = Asset<GameObject>("FX_DodgeStart", () => Effect("FX_DodgeStart", 2f));
            dodgeTravelFX = Asset<GameObject>("FX_DodgeTravel", () => Effect("FX_DodgeTravel", 2f));
            dodgeEndFX = Asset<GameObject>("FX_DodgeEnd", () => Effect("FX_DodgeEnd", 2f));
            dodgeSparkleFX = Asset<GameObject>("FX_DodgeSparkle", () => Effect("FX_DodgeSparkle", 2f));
            shieldBreakFX = Asset<GameObject>("FX_ShieldBreak", () => Effect("FX_ShieldBreak", 2f));

            SpellStealBullets = Asset<GameObject>("Spell_StealBullets", () =>
            {
                Spell_StealBullets spell = NewSpell<Spell_StealBullets>("Spell_StealBullets", "StealSpell");
                spell.extraBullet = EnemyBullet.gameObject;
                return spell.gameObject;
            });
            SpellArcaneStorm = Asset<GameObject>("Spell_ArcaneStorm", () =>
            {
                Spell_ArcaneStorm spell = NewSpell<Spell_ArcaneStorm>("Spell_ArcaneStorm", "ArcaneStorm");
                spell.stormBullet = PlayerBullet.gameObject;
                return spell.gameObject;
            });
            SpellBlinkStrike = Asset<GameObject>("Spell_BlinkStrike", () =>
            {
                Spell_BlinkStrike spell = NewSpell<Spell_BlinkStrike>("Spell_BlinkStrike", "BlinkStrike");
                spell.trail = Child("Trail", spell.transform, Vector3.up, typeof(TrailRenderer));
                spell.validEnemies = 1 << EnemyLayer;
                return spell.gameObject;
            });
            SpellDollArmy = Asset<GameObject>("Spell_DollArmy", () =>
            {
                Spell_DollArmy spell = NewSpell<Spell_DollArmy>("Spell_DollArmy", null);
                spell.projectiles = new[] { PlayerBullet.gameObject };
                // The dolls fire from either side of the player, at her weapon point's height.
                spell.leftProjectilePoint = Child("LeftProjectilePoint", spell.transform, new Vector3(-3f, 1f, 0f)).transform;
                spell.rightProjectilePoint = Child("RightProjectilePoint", spell.transform, new Vector3(3f, 1f, 0f)).transform;
                GameObject dolls = Child("Dolls", spell.transform, Vector3.zero, typeof(Animator));
                spell.dollAnim = dolls.GetComponent<Animator>();
                spell.dollRens = new Renderer[]
                {
                    Child("DollLeft", dolls.transform, new Vector3(-3f, 0f, 0f), typeof(MeshRenderer)).GetComponent<MeshRenderer>(),
                    Child("DollRight", dolls.transform, new Vector3(3f, 0f, 0f), typeof(MeshRenderer)).GetComponent<MeshRenderer>()
                };
                spell.attackRate = 0.1f; // no default: the fire rate of the Wizard's storm
                return spell.gameObject;
            });
            // Rupture Magic pops the bullets it holds into explosions that hurt enemies.
            GameObject explosion = Asset<GameObject>("RuptureExplosion", () =>
            {
                GameObject go = NewBullet("RuptureExplosion", Bullet.TargetTags.EnemyAndProps, PopEffectTypes.none, 0f, 0.5f);
                go.GetComponent<Bullet>().invincible = true;
                go.GetComponent<SphereCollider>().radius = 2f;
                return go;
            });
            SpellRuptureMagic = Asset<GameObject>("Spell_RuptureMagic", () =>
            {
                Spell_RuptureMagic spell = NewSpell<Spell_RuptureMagic>("Spell_RuptureMagic", null);
                spell.bulletExplosion = explosion;
                spell.extraBullet = EnemyBullet.gameObject;
                return spell.gameObject;
            });

            DollMinion = Asset<PlayerMinion>("DollMinion", () =>
            {
                GameObject go = new GameObject("DollMinion", typeof(MeshRenderer)) { layer = PlayerLayer };
                PlayerMinion minion = go.AddComponent<PlayerMinion>();
                minion.entityName = "DollMinion";
                minion.ownerRadius = 3f; // no default; must be over the 1 unit a waypoint keeps from the player
                minion.scanRange = 20f; // no default: the camera's maxTargetDistance
                minion.validEnemies = 1 << EnemyLayer;
                minion.weaponPoint = Child("WeaponPoint", go.transform, new Vector3(0f, 0f, 0.5f)).transform;
                minion.muzzleFlash = Child("MuzzleFlash", minion.weaponPoint, Vector3.zero, typeof(MeshRenderer));
                minion.muzzleFlash1 = Child("MuzzleFlash1", minion.weaponPoint, Vector3.zero, typeof(MeshRenderer));
                minion.muzzleFlash2 = Child("MuzzleFlash2", minion.weaponPoint, Vector3.zero, typeof(MeshRenderer));
                minion.muzzleScale = MuzzleScale();
                return go;
            });
        }

        // A spell with the sweeper it leaves behind and its card's terms (SPELLSandPATTERNS/SPELL_TITLE_x …); the two spells
        // without terms keep the defaults.
        static T NewSpell<T>(string name, string card) where T : Spell
        {
            T spell = new GameObject(name).AddComponent<T>();
            spell.bulletSweeper = BulletSweeper;
            if (card != null)
            {
                spell.spellTitle = "SPELL_TITLE_" + card;
                spell.spellSubTitle = "SPELL_SUBTITLE_" + card;
                spell.spellType = "SPELL_TYPE_" + card;
            }
            return spell;
        }

        // A muzzle flash grows quickly and fades out over its life (0 to 1).
        static AnimationCurve MuzzleScale()
        {
            return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f), new Keyframe(1f, 0f));
        }

        static Player Character(string name)
        {
            GameObject go = new GameObject(name) { tag = "Player", layer = PlayerLayer };
            go.AddComponent<CharacterController>().center = Vector3.up; // the player's position is at its feet
            Player p = go.AddComponent<Player>();
            p.entityName = name;

            p.artContainer = Child("Art", go.transform, Vector3.zero);
            p.artCenterPoint = Child("ArtCenter", p.artContainer.transform, Vector3.up).transform;
            GameObject art = Child("CharacterArt", p.artCenterPoint, Vector3.zero, typeof(Animator), typeof(AnimatorIKController), typeof(SkinnedMeshRenderer));
            p.characterArtAnim = art.GetComponent<Animator>();
            p.onDeathEffect = deathFX;
            p.onReviveEffect = reviveFX;
            p.powerUpEffect = powerUpFX;
            p.powerDownEffect = powerDownFX;

            // Bullets hit only this small sphere at the body's centre (no size in the code); focusing can show it.
            GameObject hitbox = Child("BulletHitbox", go.transform, Vector3.up, typeof(PlayerHitbox));
            SphereCollider sphere = hitbox.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 0.25f;
            p.bulletHitbox = sphere;
            p.hitboxVis = Child("HitboxVis", go.transform, Vector3.up, typeof(MeshRenderer));
            p.hitboxVis.SetActive(false);
            p.shuntOutMask = 1 << EnemyLayer;
            p.bulletMask = 1 << BulletLayer;
            p.CollisionMask = 1 << 0;

            // No defaults in the code: a walk a little slower than the minions' chase (15), travel faster, focus slower.
            p.moveSpeed = 10f;
            p.travelMoveSpeed = 16f;
            p.travelAcceleration = 1f;
            p.movementDrag = 5f;
            p.gravityStrength = 300f;
            p.avatarRotationSpeed = 10f;
            p.focusMoveSpeed = 4f;
            p.dodgeMoveSpeed = 50f;
            Serialized(p, "dodgeIntensity", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)));
            Serialized(p, "dodgeStartFX", dodgeStartFX);
            Serialized(p, "dodgeTravelFX", dodgeTravelFX);
            Serialized(p, "dodgeEndFX", dodgeEndFX);
            Serialized(p, "dodgeSparkleFX", dodgeSparkleFX);

            p.weaponPoint = Child("WeaponPoint", go.transform, new Vector3(0f, 1f, 0.5f)).transform;
            p.muzzleFlash = Child("MuzzleFlash", p.weaponPoint, Vector3.zero, typeof(MeshRenderer));
            p.muzzleFlash1 = Child("MuzzleFlash1", p.weaponPoint, Vector3.zero, typeof(MeshRenderer));
            p.muzzleFlash2 = Child("MuzzleFlash2", p.weaponPoint, Vector3.zero, typeof(MeshRenderer));
            p.muzzleScale = MuzzleScale();
            p.weaponMagicCircle = Child("MagicCircle", p.weaponPoint, Vector3.zero, typeof(Animator), typeof(MeshRenderer)).GetComponent<Animator>();
            p.weaponBase = name == "SwordMaiden" ? WeaponSwordSlash : WeaponMagicShot;

            // Every character carries the reflection zone (Player switches it off for all but the Witch, who reflects enemy
            // bullets with it while dodging), the size of the player's bullet-time radius.
            GameObject reflection = Child("ReflectionZone", go.transform, Vector3.up, typeof(ReflectionZone));
            Serialized(reflection.GetComponent<ReflectionZone>(), "influenceEnemyBullets", true);
            SphereCollider zone = reflection.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            zone.radius = 2.5f;
            reflection.SetActive(false);
            Serialized(p, "reflectionZone", reflection);

            switch (name)
            {
                case "Witch":
                    p.bombObject = SpellStealBullets;
                    break;
                case "Wizard":
                    p.bombObject = SpellArcaneStorm;
                    // No defaults: the shield comes back as often as a dodge (6 s), breaking clears what a Sword Maiden's
                    // dash clears (10) and guards as long as a boss's parting invincibility (2 s).
                    Serialized(p, "shieldRechargeRate", 1f);
                    Serialized(p, "shieldChargeLimit", 6f);
                    Serialized(p, "shieldExplosionRadius", 10f);
                    Serialized(p, "shieldBreakImmunityTime", 2f);
                    p.shieldObject = Child("Shield", go.transform, Vector3.up, typeof(MeshRenderer));
                    p.shieldObject.SetActive(false);
                    p.shieldBreakFX = shieldBreakFX;
                    break;
                case "SwordMaiden":
                    p.bombObject = SpellBlinkStrike;
                    Serialized(p, "touchImmunity", true);
                    break;
                case "DollMaker":
                    p.bombObject = SpellDollArmy;
                    p.DollMinion = DollMinion;
                    break;
            }
            return p;
        }
    }
}
