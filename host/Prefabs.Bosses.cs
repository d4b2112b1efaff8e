// The boss fights and waves: a prefab for every boss class with its fight (the arena points it moves between, the trigger
// zone that begins it, its order manager, target, art, drops and death explosion), the emitters its attacks spawn, the
// enemies it summons, an object carrying the movement orders, an arena of enemy waves and a dungeon of rooms.
// Placeholder content, no art; numbers are the components' own defaults unless said beside them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using WitchThief;
using Object = UnityEngine.Object;

namespace GameHost
{
    public static partial class Prefabs
    {
        // Each boss's fight by its class name: the boss, its arena points and its trigger zone 8 in front of the arena's centre,
        // which begins the fight (TriggerZone → StartBossFightTrap → BeginBossFight). Its onDeathTrap is a plain trap unless
        // a scene gives it another (a stage's end boss leads to the EndStageTrap).
        public static readonly Dictionary<string, GameObject> Bosses = new Dictionary<string, GameObject>();
        public static GameObject EmitterCircle, EmitterDirect, EmitterDirectBurst, EmitterRotating, EmitterOverDistance;
        public static Enemy EnemyArcFire;
        static GameObject bossDeathExplosion;

        // Hit points of every boss phase (none in the code): 25 s of the base weapon at grade 1, 4 shots a second of 1 damage.
        public const int PhaseHP = 100;

        // Boss, name and subtitle terms (NAMES/…), phases (the `currentBossStage ==` loops of its battle), and how many points
        // each of its position arrays needs (the highest index its code reads, plus one).
        static readonly (Type type, string name, int phases, string points)[] BossTable =
        {
            (typeof(Boss_Stage1MidBoss), "ForestWolf", 3, "preFightPositions 2 stage1Positions 3 stage2Positions 3 stage3Positions 9"),
            (typeof(Boss_Stage1EndBoss), "GunAngel", 3, "preFightPositions 2 stage1Positions 5 stage2Positions 5 stage3Positions 1 " +
                "stage1AngelPositions 6 stage2AngelPositions 9 stage3AngelPositions 8"),
            (typeof(Boss_Stage2MidBoss), "SwordMaiden", 3, "preFightPositions 1 stage1Positions 5 stage2Positions 28 stage3Positions 9"),
            (typeof(Boss_Stage2MidBoss_Witch), "SwordMaiden", 3, "preFightPositions 1 stagePositions 9"),
            (typeof(Boss_Stage2EndBoss), "SwordMaiden", 4, "preFightPositions 1 stage1Positions 6 stage2Positions 7 stage3Positions 5 " +
                "stage4Positions 6 stageCirclePositions 24"),
            (typeof(Boss_Stage2EndBoss_Witch), "SwordMaiden", 4, "preFightPositions 1 stagePositions 12"),
            (typeof(Boss_Stage3MidBoss), "Bishop", 3, "preFightPositions 1 stage1Positions 9 stage2Positions 9 stage3Positions 7"),
            (typeof(Boss_Stage3EndBoss), "Bishop", 5, "preFightPositions 1 stagePositions 14 summonPositions 44"),
            (typeof(Boss_Stage4MidBoss), "DollMaker", 4, "preFightPositions 1 stagePositions 8"),
            (typeof(Boss_Stage4MidBoss_Wizard), "DollMaker", 4, "preFightPositions 1 stagePositions 12"),
            (typeof(Boss_Stage4EndBoss), "DollMaker", 5, "preFightPositions 1 stagePositions 21"),
            (typeof(Boss_Stage4EndBoss_Wizard), "DollMaker", 5, "preFightPositions 1 stagePositions 11"),
            (typeof(Boss_Stage5MidBoss), "GrimoireDoll", 5, "preFightPositions 2 stagePositions 20"),
            (typeof(Boss_Stage5EndBoss), "Grimoire", 5, "preFightPositions 1 stagePositions 23"),
            (typeof(Boss_Basic), "Boss_Basic", 1, ""),
            (typeof(Boss_Stage1), "Boss_Stage1", 4, ""),
            (typeof(Boss_Template), "Boss_Template", 1, "preFightPositions 2"),
        };

        static partial void RegisterBosses()
        {
            RegisterEmitters();
            GameObject little = Asset<GameObject>("FX_BossLittleExplosion", () => Effect("FX_BossLittleExplosion", 1f));
            GameObject big = Asset<GameObject>("FX_BossBigExplosion", () => Effect("FX_BossBigExplosion", 2f));
            bossDeathExplosion = Asset<GameObject>("BossDeathExplosion", () =>
            {
                BossDeathExplosion explosion = new GameObject("BossDeathExplosion").AddComponent<BossDeathExplosion>();
                explosion.FXLittleExplosion = little;
                explosion.FXBigExplosion = big;
                explosion.littleExplosionFrequency = 0.2f; // the default 1 sets off one little explosion in its second: five
                explosion.effectRadius = 2f; // over the boss's body, 2 across
                return explosion.gameObject;
            });
            EnemyArcFire = Asset<Enemy>("Enemy_ArcFire", () => ArmedEnemy("Enemy_ArcFire", EmitterCircle));
            foreach (var boss in BossTable)
                Bosses[boss.type.Name] = Asset<GameObject>(boss.type.Name, () => BossFight(boss.type, boss.name, boss.phases, boss.points));
            Asset<GameObject>("MovementOrders", NewMovementOrders);
            GameObject arena = Asset<GameObject>("Arena", () => NewArena("Arena"));
            RegisterDungeon(arena);
        }

        // The five emitters the bosses' attacks spawn, firing the enemy bullet, and one shifting its bullets' colours.
        static void RegisterEmitters()
        {
            EmitterDirect = Asset<GameObject>("Emitter_Direct", () =>
            {
                Emitter_Direct e = NewEmitter<Emitter_Direct>("Emitter_Direct", EnemyBullet);
                e.emitRate = 0.25f; // no default: as often as the player's base weapon (WeaponType.rateOfFire)
                return e.gameObject;
            });
            EmitterDirectBurst = Asset<GameObject>("Emitter_DirectBurst", () =>
            {
                Emitter_DirectBurst e = NewEmitter<Emitter_DirectBurst>("Emitter_DirectBurst", EnemyBullet);
                e.emitRate = 0.1f; // no defaults: bursts of ten shots in a second (Emitter_Circle's emitTime), a second apart
                e.emitTime = 1f;
                e.pauseTime = 1f;
                return e.gameObject;
            });
            EmitterCircle = Asset<GameObject>("Emitter_Circle", () => NewEmitter<Emitter_Circle>("Emitter_Circle", EnemyBullet).gameObject); // one ring of five
            EmitterRotating = Asset<GameObject>("Emitter_Rotating", () => NewRotating("Emitter_Rotating", EnemyBullet).gameObject);
            EmitterOverDistance = Asset<GameObject>("Emitter_EmitOverDistance", () => NewEmitter<Emitter_EmitOverDistance>("Emitter_EmitOverDistance", EnemyBullet).gameObject);

            // A trail thrown ahead: the distance emitter carried along by a BM_MoveOverTime at an enemy bullet's speed.
            Asset<GameObject>("BulletTrail", () =>
            {
                GameObject go = NewEmitter<Emitter_EmitOverDistance>("BulletTrail", EnemyBullet).gameObject;
                BM_MoveOverTime move = go.AddComponent<BM_MoveOverTime>();
                move.speed = 8f;
                move.z = true;
                return go;
            });
            // Rainbow spirals: a rotating emitter tinting the particles of its bullets with each colour in turn.
            Bullet sparkle = Asset<Bullet>("EnemyBulletSparkle", () =>
            {
                GameObject go = NewBullet("EnemyBulletSparkle", Bullet.TargetTags.OnlyPlayer, PopEffectTypes.enemy, 8f, 10f);
                Child("Particles", go.transform, Vector3.zero, typeof(ParticleSystem));
                return go;
            });
            Asset<GameObject>("Emitter_Rainbow", () =>
            {
                Emitter_Rotating e = NewRotating("Emitter_Rainbow", sparkle);
                e.useColourShift = true;
                e.bulletColours = new[] { Color.red, new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), Color.green, Color.blue, new Color(1f, 0f, 1f) };
                return e.gameObject;
            });
        }

        // A direct emitter stops after twenty shots (no default: its maxEmission is endless), so emitters a pattern leaves
        // behind go quiet.
        static T NewEmitter<T>(string name, Bullet bullet) where T : Emitter
        {
            T e = new GameObject(name).AddComponent<T>();
            e.bullet = bullet;
            if (e is Emitter_Direct || e is Emitter_DirectBurst) e.maxEmission = 20;
            return e;
        }

        static Emitter_Rotating NewRotating(string name, Bullet bullet)
        {
            Emitter_Rotating e = NewEmitter<Emitter_Rotating>(name, bullet);
            e.rotationSpeed = 90f; // degrees a second; the default 1 fires once in five seconds: its full turn takes 4 s
            return e;
        }

        // The emitter an attack field's name fits: trails, walls, curtains and strafes are laid as the boss moves; spirals,
        // spins, wheels, sweeping slashes and crossing lasers turn; circles, rings, arcs, cages and explosions burst all
        // around; machine guns, staggers, barrages and swarms fire in bursts; the rest (shots, lasers, summons) fire ahead.
        static GameObject EmitterFor(string field)
        {
            string f = field.ToLowerInvariant();
            if (Has(f, "trail", "thread", "wall", "curtain", "strafe")) return EmitterOverDistance;
            if (Has(f, "spiral", "spin", "twist", "wheel", "rotating", "cross", "blizzard", "slash")) return EmitterRotating;
            if (Has(f, "circle", "circular", "ring", "arc", "cage", "grid", "shotgun", "trishot", "orbtri", "bomb", "boom", "explosive", "checker"))
                return EmitterCircle;
            if (Has(f, "burst", "machinegun", "stagger", "barrage", "swarm", "buzz", "storm", "column", "wavey")) return EmitterDirectBurst;
            return EmitterDirect;
        }

        static bool Has(string s, params string[] words) { return words.Any(s.Contains); }

        // The fight of one boss, laid out around its arena's centre (the spawn point): the boss waits at its first pre-fight
        // point 6 beyond the centre, its other points ring the centre 6 away facing in (the summon points 9 away), and
        // walking into the trigger zone 8 before the centre begins the fight.
        static GameObject BossFight(Type type, string entity, int phases, string points)
        {
            GameObject fight = new GameObject(type.Name);
            GameObject go = Child("Boss", fight.transform, new Vector3(0f, 0f, 6f), typeof(MeshRenderer));
            go.tag = "Enemy";
            go.layer = EnemyLayer;
            BoxCollider body = go.AddComponent<BoxCollider>();
            body.center = Vector3.up;
            body.size = new Vector3(2f, 2f, 2f);
            Boss boss = (Boss)go.AddComponent(type);
            boss.entityName = entity;
            boss.bossSubtitle = entity + "Subtitle";
            boss.bossStages = phases;
            boss.bossStageHP = Enumerable.Repeat(PhaseHP, phases).ToArray();
            boss.HP = PhaseHP;
            boss.destroyScore = 10000; // no default: a rank step (scoreRankE)
            boss.scorePopup = ScorePopup;
            boss.bulletSweeper = BulletSweeper;
            boss.onDeathFX = bossDeathExplosion;
            boss.spawnedObjects = new[] { Resources.Load<GameObject>(Path + "Pickup") }; // a crystal at each phase's end and at death
            boss.dropPotentialWeapon = WeaponDrop; // and the roll for a weapon after it, as an enemy's
            boss.bossAnim = Child("Art", go.transform, Vector3.zero, typeof(Animator), typeof(AnimatorIKController), typeof(SkinnedMeshRenderer)).GetComponent<Animator>();
            boss.myTarget = Child("Target", go.transform, Vector3.up, typeof(TargetableObject)).GetComponent<TargetableObject>();
            boss.bom = Child("BossOrderManager", go.transform, Vector3.zero, typeof(BossOrderManager)).GetComponent<BossOrderManager>();
            boss.bom.myBoss = boss;
            boss.deathPosition = Child("DeathPosition", fight.transform, Vector3.zero).transform;
            boss.onDeathTrap = Child("OnDeathTrap", fight.transform, Vector3.zero, typeof(Trap)).GetComponent<Trap>();

            // The positions of the two bosses that hold a FaceFlatObject turn with it to the camera.
            Transform ring = Child("ArenaPoints", fight.transform, Vector3.zero).transform;
            FieldInfo turner = type.GetField("positionRotationObject");
            if (turner != null) turner.SetValue(boss, ring.gameObject.AddComponent<FaceFlatObject>());
            string[] sizes = points.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < sizes.Length; i += 2)
                type.GetField(sizes[i]).SetValue(boss, Points(sizes[i], int.Parse(sizes[i + 1]), sizes[i] == "preFightPositions" ? fight.transform : ring));

            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (f.FieldType == typeof(Trap))
                    f.SetValue(boss, Child(f.Name, fight.transform, Vector3.zero, typeof(Trap)).GetComponent<Trap>()); // where a conversation would start
                else if (f.FieldType != typeof(GameObject)) continue;
                else if (f.Name.StartsWith("angel")) // the minions that move about and carry emitters, shown when the fight begins
                {
                    GameObject angel = Child(f.Name, fight.transform, new Vector3(f.Name == "angelOne" ? -3f : 3f, 0f, 6f), typeof(MeshRenderer));
                    angel.SetActive(false);
                    f.SetValue(boss, angel);
                }
                else if (f.Name.ToLowerInvariant().Contains("summonarc")) f.SetValue(boss, EnemyArcFire.gameObject); // Order_SummonEntity
                else f.SetValue(boss, EmitterFor(f.Name));
            }

            StartBossFightTrap start = Child("StartBossFightTrap", fight.transform, Vector3.zero).AddComponent<StartBossFightTrap>();
            start.targetBoss = boss;
            GameObject zone = Child("FightTrigger", fight.transform, new Vector3(0f, 1f, -8f));
            BoxCollider box = zone.AddComponent<BoxCollider>();
            box.size = new Vector3(20f, 4f, 2f);
            box.isTrigger = true;
            TriggerZone trigger = zone.AddComponent<TriggerZone>();
            trigger.traps = new Trap[] { start };
            trigger.oneTime = true;
            return fight;
        }

        // An array of points: the pre-fight ones on the arena's far side looking towards the player (the first 6 beyond the
        // centre, the next 3), the others evenly round the centre facing in.
        static Transform[] Points(string name, int count, Transform parent)
        {
            Transform[] points = new Transform[count];
            float radius = name == "summonPositions" ? 9f : 6f;
            for (int i = 0; i < count; i++)
            {
                float angle = 2f * Mathf.PI * i / count;
                Vector3 at = name == "preFightPositions" ? new Vector3(0f, 0f, i == 0 ? 6f : 3f) : new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)) * radius;
                points[i] = Child(name + i, parent, at).transform;
                points[i].localRotation = Quaternion.LookRotation(name == "preFightPositions" ? Vector3.back : -at);
            }
            return points;
        }

        // An enemy with its weapon, an emitter firing along its facing: tag "Enemy" on the enemy layer, a target, 1 hit point,
        // dropping a crystal and rolling for a weapon as the plain Enemy does. The arc enemy's circle fires a quarter arc every
        // three seconds.
        static GameObject ArmedEnemy(string name, GameObject weapon)
        {
            GameObject go = new GameObject(name, typeof(MeshRenderer), typeof(TargetableObject)) { tag = "Enemy", layer = EnemyLayer };
            BoxCollider body = go.AddComponent<BoxCollider>();
            body.center = Vector3.up;
            body.size = new Vector3(1f, 2f, 1f);
            Enemy enemy = go.AddComponent<Enemy>();
            enemy.entityName = name;
            enemy.destroyScore = 100; // no default: as much as a crystal
            enemy.scorePopup = ScorePopup;
            enemy.spawnedObjects = Enemy.spawnedObjects;
            enemy.dropPotentialWeapon = WeaponDrop;
            if (weapon == null) return go;
            Emitter gun = Object.Instantiate(weapon, go.transform).GetComponent<Emitter>();
            gun.transform.localPosition = Vector3.up;
            gun.name = weapon.name;
            gun.maxEmission = -1; // an enemy's weapon keeps firing while it lives
            if (gun is Emitter_Circle arc)
            {
                arc.maxLength = 0.25f;
                arc.repeatCount = int.MaxValue;
                arc.repeatFrequency = 1f;
                arc.pauseTime = 2f;
            }
            return go;
        }

        // An enemy walking by its movement orders, one after another and round again: it waits a second, walks to a random
        // point near it, turns a quarter, rings bullets round itself and teleports back to its post, facing as the post does.
        // Its orders log what they do (debugThis).
        static GameObject NewMovementOrders()
        {
            GameObject root = new GameObject("MovementOrders");
            Transform post = Child("Post", root.transform, Vector3.zero).transform;
            GameObject go = ArmedEnemy("OrderedEnemy", null);
            go.transform.SetParent(root.transform, false);
            Order_WaitForXTime wait = go.AddComponent<Order_WaitForXTime>();
            Serialized(wait, "waitTime", 1f);
            Order_MoveToRandomPosition move = go.AddComponent<Order_MoveToRandomPosition>();
            Serialized(move, "newPositionRadius", 5f); // no defaults: a few steps away, at a walk slower than the player's
            Serialized(move, "minimumDistance", 2f);
            Serialized(move, "moveSpeed", 4f);
            Order_RotateOverTime turn = go.AddComponent<Order_RotateOverTime>();
            Serialized(turn, "rotateAmount", 90f);
            Serialized(turn, "rotateSpeed", 8f); // 10 x 8 degrees a second: a frame's step is wider than the 0.6 degree mark either side
            Order_SpawnEmitter spawn = go.AddComponent<Order_SpawnEmitter>();
            Serialized(spawn, "spawnedObject", EmitterCircle);
            Serialized(spawn, "spawnOffset", Vector3.up);
            Order_TeleportPosition teleport = go.AddComponent<Order_TeleportPosition>();
            Serialized(teleport, "teleportPosition", post);
            Serialized(teleport, "rotateFacing", true);
            foreach (Order order in go.GetComponents<Order>())
            {
                order.targetEntity = go.GetComponent<Enemy>();
                order.debugThis = true;
            }
            return root;
        }

        static EnemyStatBlock statTargetFire, statArcFire;

        // An arena: walking through its entrance (the ArenaStartTrigger 10 before its centre) closes the entrance door and
        // starts the ArenaManager's waves, spawned from its stat blocks on its spawn lines: a base line down each side, a hard
        // line across the far end. The last enemy of a wave gets a circle emitter; the exit door opens after the last wave.
        static GameObject NewArena(string name)
        {
            if (statTargetFire == null)
            {
                statTargetFire = Stat(Enemy, EnemyStatBlock.EnemyType.TargetFire, 0.2f);
                statArcFire = Stat(EnemyArcFire, EnemyStatBlock.EnemyType.ArcFire, 1.5f); // no default: over hardEnemyThreshold (1.1)
            }
            GameObject root = new GameObject(name);
            ArenaManager manager = Child("ArenaManager", root.transform, Vector3.zero).AddComponent<ArenaManager>();
            manager.doorEntrance = Child("DoorEntrance", root.transform, new Vector3(0f, 0f, -12f), typeof(Animator)).GetComponent<Animator>();
            manager.doorExit = Child("DoorExit", root.transform, new Vector3(0f, 0f, 12f), typeof(Animator)).GetComponent<Animator>();
            // No defaults for the lines' sizes: three enemies down a side, two across the end.
            manager.spawnLinesBase = new[]
            {
                Line(root.transform, "SpawnLineLeft", new Vector3(-8f, 0f, -4f), new Vector3(-8f, 0f, 8f), ArenaSpawnLine.LineTier.Basic, 3),
                Line(root.transform, "SpawnLineRight", new Vector3(8f, 0f, -4f), new Vector3(8f, 0f, 8f), ArenaSpawnLine.LineTier.Basic, 3)
            };
            manager.spawnLinesHard = new[] { Line(root.transform, "SpawnLineHard", new Vector3(-4f, 0f, 10f), new Vector3(4f, 0f, 10f), ArenaSpawnLine.LineTier.Hard, 2) };
            manager.potentialEnemies = new List<EnemyStatBlock> { statTargetFire, statArcFire };
            manager.finalEnemyBulletEmitter = EmitterCircle;
            GameObject entrance = Child("ArenaStartTrigger", root.transform, new Vector3(0f, 1f, -10f));
            BoxCollider box = entrance.AddComponent<BoxCollider>();
            box.size = new Vector3(20f, 4f, 2f);
            box.isTrigger = true;
            entrance.AddComponent<ArenaStartTrigger>().targetArenaManager = manager;
            return root;
        }

        static EnemyStatBlock Stat(Enemy enemy, EnemyStatBlock.EnemyType type, float difficulty)
        {
            EnemyStatBlock stat = ScriptableObject.CreateInstance<EnemyStatBlock>();
            stat.name = enemy.name;
            stat.spawnedEnemy = enemy;
            stat.enemyType = type;
            stat.difficulty = difficulty;
            return stat;
        }

        // A spawn line from its start to its end, a unit above the floor where the shots fly; enemies spawned on it face the
        // arena's centre, as its start does.
        static ArenaSpawnLine Line(Transform arena, string name, Vector3 start, Vector3 end, ArenaSpawnLine.LineTier tier, int maxSpawns)
        {
            ArenaSpawnLine line = Child(name, arena, Vector3.up).AddComponent<ArenaSpawnLine>();
            line.lineTier = tier;
            line.maxSpawns = maxSpawns;
            line.lineStart = Child("LineStart", line.transform, start).transform;
            line.lineStart.localRotation = Quaternion.LookRotation(-start);
            line.lineEnd = Child("LineEnd", line.transform, end).transform;
            return line;
        }

        // A dungeon: its DungeonManager chains rooms from the spawn room at the world's origin, each at the last one's end
        // point: battle rooms (each holding an arena) take turns with corridors (straight, left or right) up to an end room.
        static void RegisterDungeon(GameObject arena)
        {
            DungeonRoom spawnRoom = Asset<DungeonRoom>("Room_Spawn", () => Room("Room_Spawn", DungeonRoom.RoomType.StartRoom, 20f, 0f, null));
            DungeonRoom battle = Asset<DungeonRoom>("Room_Battle", () => Room("Room_Battle", DungeonRoom.RoomType.BattleRoom, 30f, 0f, arena));
            DungeonRoom straight = Asset<DungeonRoom>("Room_CorridorStraight", () => Room("Room_CorridorStraight", DungeonRoom.RoomType.Corridor, 10f, 0f, null));
            DungeonRoom left = Asset<DungeonRoom>("Room_CorridorLeft", () => Room("Room_CorridorLeft", DungeonRoom.RoomType.Corridor, 10f, -90f, null));
            DungeonRoom right = Asset<DungeonRoom>("Room_CorridorRight", () => Room("Room_CorridorRight", DungeonRoom.RoomType.Corridor, 10f, 90f, null));
            DungeonRoom end = Asset<DungeonRoom>("Room_End", () => Room("Room_End", DungeonRoom.RoomType.BossRoom, 20f, 0f, null));
            Asset<DungeonManager>("DungeonManager", () =>
            {
                DungeonManager dungeon = new GameObject("DungeonManager").AddComponent<DungeonManager>();
                dungeon.roomsSpawn = spawnRoom;
                dungeon.roomsBattleStraight = new List<DungeonRoom> { battle };
                dungeon.roomsCorridorStr = new List<DungeonRoom> { straight };
                dungeon.roomsCorridorLft = new List<DungeonRoom> { left };
                dungeon.roomsCorridorRgt = new List<DungeonRoom> { right };
                dungeon.roomsEnd = new List<DungeonRoom> { end };
                return dungeon;
            });
        }

        // A room of the given length on a floor 20 wide, entered at its origin; a turning corridor leaves by its side.
        static DungeonRoom Room(string name, DungeonRoom.RoomType type, float length, float turn, GameObject arena)
        {
            DungeonRoom room = new GameObject(name).AddComponent<DungeonRoom>();
            room.roomType = type;
            GameObject floor = Child("Floor", room.transform, new Vector3(0f, -0.5f, length / 2f));
            floor.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, length);
            room.endPoint = Child("EndPoint", room.transform, turn == 0f ? new Vector3(0f, 0f, length) : new Vector3(Mathf.Sign(turn) * 10f, 0f, length / 2f)).transform;
            room.endPoint.localRotation = Quaternion.Euler(0f, turn, 0f);
            if (arena != null)
            {
                GameObject a = Object.Instantiate(arena, room.transform);
                a.name = arena.name;
                a.transform.localPosition = new Vector3(0f, 0f, length / 2f);
                room.myArena = a.GetComponentInChildren<ArenaManager>();
            }
            return room;
        }
    }
}
