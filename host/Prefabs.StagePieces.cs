// The stage pieces, each registered for `spawn` as the small setup a scene holds: a trigger wired to the traps it fires, a
// trap to the objects it moves. Triggers, trap chains, world pieces, stage flow traps, a conversation and a cutscene, camera
// zones, tutorial zones, effects and utilities and the debug scene tools. A setup's root stands where it is spawned; the
// player's way ahead (+z) is kept clear and what the traps move stands to the side (+x). Placeholder content, no art;
// numbers from the components' own defaults and tooltips unless said.
// A "lamp" is a SetObjectsActiveTrap with its debug log on that switches on a light: the log shows when it is fired.
using System;
using System.Collections.Generic;
using System.Reflection;
using SolriVia;
using UnityEngine;
using UnityEngine.UI;
using WitchThief;
using Object = UnityEngine.Object;

namespace GameHost
{
    public static partial class Prefabs
    {
        public static GameObject SummonedEnemy;

        static partial void RegisterStagePieces()
        {
            GameObject summonFX = Asset<GameObject>("FX_Summon", () => Effect("FX_Summon", 1f));
            GameObject summonCompleteFX = Asset<GameObject>("FX_SummonComplete", () => Effect("FX_SummonComplete", 1f));
            // Resources.Load gives null when nothing is at that path. The pieces handed spark then
            // hold null.
            GameObject spark = Resources.Load<GameObject>(Path + "FX_Spark"); // the combat effect
            // Set before any stage part is registered. The SummonObjectTrap setup reads this field
            // when it is built.
            SummonedEnemy = Asset<GameObject>("SummonedEnemy", () =>
            {
                GameObject enemy = StageParts.NewEnemy("SummonedEnemy", null, Vector3.zero).gameObject;
                enemy.AddComponent<Rigidbody>(); // summoned in the air, it falls to the ground (the combat Enemy would hang there)
                return enemy;
            });

            StageParts.Triggers();
            StageParts.Chains();
            StageParts.WorldPieces(summonFX, summonCompleteFX);
            StageParts.StageFlow();
            StageParts.Talks();
            StageParts.CameraZones();
            StageParts.Utilities(spark);
        }

        static class StageParts
        {
            // ---- triggers (J28) ----

            internal static void Triggers()
            {
                // The inside lamp fires on entering and the outside one on leaving. They stand at
                // z -1 and 1.
                Piece("TriggerZone", root => Zone(root, Vector3.zero, Lamp("LampInside", root, new Vector3(4f, 0f, -1f)))
                    .trapsOnExit = new Trap[] { Lamp("LampOutside", root, new Vector3(4f, 0f, 1f)) });

                // A wire across the way: it drops a trap door and is gone.
                Piece("Tripwire", root =>
                {
                    Tripwire wire = Part<Tripwire>("Tripwire", root, Vector3.zero);
                    // The box is 4 wide across x and only 0.2 deep along z, a thin wire across the
                    // way.
                    Box(wire.gameObject, new Vector3(4f, 2f, 0.2f), true);
                    wire.traps = new Trap[] { Hatch("TrapDoor", root, new Vector3(4f, 0f, 0f)) };
                });

                // A plate that shows a bridge while something stands on it.
                Piece("PressureSwitch", root =>
                {
                    GameObject bridge = Block("Bridge", root, new Vector3(4f, 0f, 0f), new Vector3(2f, 0.2f, 4f));
                    // The bridge starts hidden; ShowBridge brings it out while the plate is held.
                    bridge.SetActive(false);
                    SetObjectsActiveTrap show = Part<SetObjectsActiveTrap>("ShowBridge", root, new Vector3(4f, 0f, 0f));
                    show.objectsOn = new[] { bridge };
                    show.debugThis = true;
                    Plate("PressureSwitch", root, Vector3.zero, false).traps = new Trap[] { show };
                });

                // A crate that lights a lamp when it lands, and again at each later knock.
                Piece("CollisionTrigger", root =>
                {
                    GameObject crate = Block("Crate", root, new Vector3(4f, 3f, 0f), Vector3.one);
                    crate.AddComponent<Rigidbody>();
                    crate.AddComponent<CollisionTrigger>().traps = new Trap[] { Lamp("LampLanded", root, new Vector3(6f, 0f, 0f)) };
                });

                Piece("AutoTrigger", root => Part<AutoTrigger>("AutoTrigger", root, Vector3.zero).traps =
                    new Trap[] { Lamp("LampAtStart", root, new Vector3(4f, 0f, 0f)) });

                // Walking in dismisses a guard; its going lights a lamp.
                Piece("OnDisableTrigger", root =>
                {
                    // The guard is a solid block beside the way at x 4. Only the zone's dismiss
                    // trap takes it away.
                    OnDisableTrigger guard = Block("Guard", root, new Vector3(4f, 0f, 0f), new Vector3(1f, 2f, 1f)).AddComponent<OnDisableTrigger>();
                    guard.traps = new Trap[] { Lamp("LampGuardGone", root, new Vector3(6f, 0f, 0f)) };
                    SetObjectsActiveTrap dismiss = Part<SetObjectsActiveTrap>("DismissGuard", root, new Vector3(4f, 0f, 0f));
                    dismiss.objectsOff = new[] { guard.gameObject };
                    Zone(root, Vector3.zero, dismiss);
                });

                // Walking in starts a cart; every 2 units it travels a lamp is lit, after 6 the final one (no defaults).
                Piece("TravelTrigger", root =>
                {
                    MovingPlatform cart = Platform("Cart", root, new Vector3(4f, 0f, 0f), Part<Transform>("CartEnd", root, new Vector3(4f, 0f, 8f)), false);
                    // The cart's run to CartEnd is 8 units (z 0 to 8), past maxDistance 6, so the
                    // final lamp is reached before the cart stops.
                    TravelTrigger travel = cart.gameObject.AddComponent<TravelTrigger>();
                    travel.distanceTrigger = 2f;
                    travel.maxDistance = 6f;
                    travel.traps = new Trap[] { Lamp("LampMilestone", root, new Vector3(6f, 0f, 0f)) };
                    travel.finalTrap = Lamp("LampArrived", root, new Vector3(6f, 0f, 2f));
                    Zone(root, Vector3.zero, cart);
                });

                // A statue that lights a lamp while the camera sees it and puts it out when the camera looks away.
                Piece("LookAwayTrigger", root => Block("Statue", root, new Vector3(3f, 0f, 0f), new Vector3(1f, 2f, 1f)).AddComponent<LookAwayTrigger>()
                    .traps = new Trap[] { Lamp("LampSeen", root, new Vector3(5f, 0f, 0f)) });

                // Three tiles in a row: step on each once to solve it; stepping on one twice breaks them all for 5 s.
                Piece("TileMaze", root =>
                {
                    TileMaze maze = Part<TileMaze>("TileMaze", root, Vector3.zero);
                    for (int i = 0; i < 3; i++)
                    {
                        // Tiles 2 wide at z 0, 2 and 4 meet edge to edge, a row 6 long from z -1
                        // to 5.
                        TileMazeTile tile = Part<TileMazeTile>("Tile" + (i + 1), maze.transform, new Vector3(0f, 0f, i * 2f));
                        tile.gameObject.AddComponent<MeshRenderer>();
                        Box(tile.gameObject, new Vector3(2f, 0.5f, 2f), true);
                        // No defaults: dark when off, lit when stepped on, red when broken.
                        tile.tileOff = Color.black;
                        tile.tileOn = new Color(0f, 1f, 1f, 1f);
                        tile.tileBroken = Color.red;
                        tile.onEmissiveStr = 1f;
                        maze.tileList.Add(tile);
                    }
                    maze.traps = new Trap[] { Lamp("LampSolved", root, new Vector3(4f, 0f, 2f)) };
                });

                // Two enemies ahead; when both are killed the arena gate opens.
                Piece("ConquestTrigger", root =>
                {
                    ConquestTrigger conquest = Part<ConquestTrigger>("ConquestTrigger", root, Vector3.zero);
                    // Both enemies stand on the way ahead of the root, at z 6 and 9.
                    conquest.conquestableEntities = new Entity[] { NewEnemy("EnemyA", root, new Vector3(0f, 0f, 6f)), NewEnemy("EnemyB", root, new Vector3(0f, 0f, 9f)) };
                    conquest.traps = new Trap[] { Door("ArenaGate", root, new Vector3(4f, 0f, 8f)) };
                });

                // A lever nothing in the game uses but a message: walking in sends it "Trigger".
                Piece("GenericUseTrigger", root =>
                {
                    GenericUseTrigger lever = Part<GenericUseTrigger>("Lever", root, new Vector3(4f, 0f, 0f));
                    lever.traps = new Trap[] { Lamp("LampUsed", root, new Vector3(6f, 0f, 0f)) };
                    SendMessageTrap use = Part<SendMessageTrap>("UseLever", root, new Vector3(4f, 0f, 0f));
                    use.sendTarget = lever.gameObject;
                    // A method name as a string, not a reference: renaming the lever's method
                    // leaves this behind unchecked.
                    use.functionName = "Trigger";
                    use.debugThis = true;
                    Zone(root, Vector3.zero, use);
                });
            }

            // ---- trap chains (J29), each fed by a zone ----

            internal static void Chains()
            {
                Piece("TrapSplitter", root =>
                {
                    TrapSplitter split = Part<TrapSplitter>("TrapSplitter", root, new Vector3(4f, 0f, 0f));
                    // The two lamps stand at z -1 and 1, either side of the splitter.
                    split.traps = new List<Trap> { Lamp("LampA", root, new Vector3(4f, 0f, -1f)), Lamp("LampB", root, new Vector3(4f, 0f, 1f)) };
                    Zone(root, Vector3.zero, split);
                });

                // Two delayers: one filled by hand, one left empty, which fills itself with its children (and warns).
                Piece("TrapDelayer", root =>
                {
                    TrapDelayer delayer = Part<TrapDelayer>("TrapDelayer", root, new Vector3(4f, 0f, 0f));
                    delayer.traps = new List<Trap> { Lamp("LampDelayed", root, new Vector3(4f, 0f, -1f)) };
                    TrapDelayer unfilled = Part<TrapDelayer>("TrapDelayerUnfilled", root, new Vector3(6f, 0f, 0f));
                    // This lamp is a child of the unfilled delayer and in no list, so the delayer
                    // finds it among its children. It stands 1 unit along +z from the delayer, at
                    // (6, 0, 1).
                    Lamp("LampChild", unfilled.transform, Vector3.forward);
                    Zone(root, Vector3.zero, delayer, unfilled);
                });

                // Each activation takes the next step (the zone's splitter turns leaving into an activation too).
                Piece("TrapEventStepper", root =>
                {
                    SetObjectsActiveTrap[] lamps = new SetObjectsActiveTrap[3];
                    // The lamps stand at z -2, 0 and 2, one per step.
                    for (int i = 0; i < 3; i++) lamps[i] = Lamp("LampStep" + (i + 1), root, new Vector3(4f, 0f, i * 2f - 2f));
                    TrapEventStepper stepper = Part<TrapEventStepper>("TrapEventStepper", root, new Vector3(4f, 0f, 0f));
                    stepper.steps = new TrapEventStepper.Step[3];
                    for (int i = 0; i < 3; i++)
                        stepper.steps[i] = new TrapEventStepper.Step
                        {
                            name = "Step " + (i + 1),
                            trapsActivate = new Trap[] { lamps[i] },
                            trapsDeactivate = i > 0 ? new Trap[] { lamps[i - 1] } : new Trap[0],
                            objectsOn = new GameObject[0],
                            objectsOff = new GameObject[0]
                        };
                    TrapSplitter everyStep = Part<TrapSplitter>("EveryStep", root, new Vector3(4f, 0f, 0f));
                    // Leaving the zone reaches the stepper as an activation too, so walking in and
                    // out again takes two steps.
                    everyStep.alwaysActivate = true;
                    everyStep.traps = new List<Trap> { stepper };
                    Zone(root, Vector3.zero, everyStep);
                });

                // Two plates that stay down (keys): the door opens when both are in.
                Piece("MultiKeySwitch", root =>
                {
                    MultiKeySwitch keys = Part<MultiKeySwitch>("MultiKeySwitch", root, new Vector3(4f, 0f, 4f));
                    // This matches the two plates wired to it below. Adding or removing a key
                    // plate means changing this number with it.
                    keys.activateState = 2;
                    keys.debugThis = true;
                    keys.traps = new Trap[] { Door("KeyDoor", root, new Vector3(4f, 0f, 6f)) };
                    Plate("KeyA", root, Vector3.zero, true).traps = new Trap[] { keys };
                    Plate("KeyB", root, new Vector3(0f, 0f, 4f), true).traps = new Trap[] { keys };
                });

                Piece("RepeatingTrap", root =>
                {
                    RepeatingTrap repeat = Part<RepeatingTrap>("RepeatingTrap", root, new Vector3(4f, 0f, 0f));
                    repeat.traps = new Trap[] { Lamp("LampRepeated", root, new Vector3(4f, 0f, 1f)) };
                    Zone(root, Vector3.zero, repeat);
                });

                // No default chance: an even one.
                Piece("RandomChanceTrap", root =>
                {
                    RandomChanceTrap chance = Part<RandomChanceTrap>("RandomChanceTrap", root, new Vector3(4f, 0f, 0f));
                    // This is on a scale of 100, as the even chance above makes it.
                    chance.chance = 50f;
                    chance.onChanceTraps = new Trap[] { Lamp("LampLucky", root, new Vector3(4f, 0f, 1f)) };
                    Zone(root, Vector3.zero, chance);
                });

                Piece("RandomTriggerTrap", root =>
                {
                    RandomTriggerTrap random = Part<RandomTriggerTrap>("RandomTriggerTrap", root, new Vector3(4f, 0f, 0f));
                    random.traps = new Trap[] { Lamp("LampRandom1", root, new Vector3(4f, 0f, -2f)), Lamp("LampRandom2", root, new Vector3(4f, 0f, 0f)),
                                                Lamp("LampRandom3", root, new Vector3(4f, 0f, 2f)) };
                    Zone(root, Vector3.zero, random);
                });

                // Two rays along +z, 10 units (no default): one at a wall (lights on a hit), one into the open (lights on a miss).
                Piece("RayCheckTrap", root =>
                {
                    Block("Wall", root, new Vector3(4f, 0f, 6f), new Vector3(2f, 2f, 0.5f));
                    // The ray starts at height 1, inside the wall's 0 to 2, and meets the wall's
                    // near face at z 5.75 (6 less half of 0.5). That is well within its 10 units.
                    RayCheckTrap toWall = Part<RayCheckTrap>("RayToWall", root, new Vector3(4f, 1f, 0f));
                    toWall.rayDistance = 10f;
                    toWall.debugThis = true;
                    toWall.traps = new Trap[] { Lamp("LampHit", root, new Vector3(6f, 0f, 0f)) };
                    // At x -4 nothing stands along +z: the wall covers x 3 to 5 and the zone x -2
                    // to 2. This ray misses, and with activateOnRayFail that lights its lamp.
                    RayCheckTrap toOpen = Part<RayCheckTrap>("RayToOpen", root, new Vector3(-4f, 1f, 0f));
                    toOpen.rayDistance = 10f;
                    toOpen.activateOnRayFail = true;
                    toOpen.debugThis = true;
                    toOpen.traps = new Trap[] { Lamp("LampMiss", root, new Vector3(-6f, 0f, 0f)) };
                    Zone(root, Vector3.zero, toWall, toOpen);
                });

                Piece("CharacterSwitch", root =>
                {
                    CharacterSwitch byCharacter = Part<CharacterSwitch>("CharacterSwitch", root, new Vector3(4f, 0f, 0f));
                    byCharacter.playigWitchTraps = new Trap[] { Lamp("LampWitch", root, new Vector3(4f, 0f, -3f)) };
                    byCharacter.playingWizardTraps = new Trap[] { Lamp("LampWizard", root, new Vector3(4f, 0f, -1f)) };
                    byCharacter.playingSMTraps = new Trap[] { Lamp("LampSwordMaiden", root, new Vector3(4f, 0f, 1f)) };
                    byCharacter.playingDMTraps = new Trap[] { Lamp("LampDollMaker", root, new Vector3(4f, 0f, 3f)) };
                    Zone(root, Vector3.zero, byCharacter);
                });

                // Walking in sends the barrier beside the way "BarrierDown".
                Piece("SendMessageTrap", root =>
                {
                    SendMessageTrap send = Part<SendMessageTrap>("SendMessageTrap", root, new Vector3(4f, 0f, 0f));
                    // The barrier stands at the trap's own spot, (4, 0, 0), 4 long along z, beside
                    // the way.
                    send.sendTarget = Block("Barrier", root, new Vector3(4f, 0f, 0f), new Vector3(0.5f, 3f, 4f));
                    send.sendTarget.AddComponent<MagicBarrier>();
                    // A string like the lever's: it has to follow the method's name on
                    // MagicBarrier.
                    send.functionName = "BarrierDown";
                    send.debugThis = true;
                    Zone(root, Vector3.zero, send);
                });
            }

            // ---- world pieces (J30), each fired by a zone (its leaving deactivates them) ----

            internal static void WorldPieces(GameObject summonFX, GameObject summonCompleteFX)
            {
                Piece("TrapDoor", root => Zone(root, Vector3.zero, Hatch("TrapDoor", root, new Vector3(4f, 0f, 0f))));

                Piece("VerticalDoor", root => Zone(root, Vector3.zero, Door("VerticalDoor", root, new Vector3(4f, 0f, 0f))));

                // A lift shuttling between its place and 3 units up while the player is in the zone.
                Piece("MovingPlatform", root => Zone(root, Vector3.zero,
                    Platform("Lift", root, new Vector3(4f, 0f, 0f), Part<Transform>("LiftTop", root, new Vector3(4f, 3f, 0f)), true)));

                // A turntable: a quarter turn on entering, back on leaving (no default amount).
                Piece("RotatingPlatform", root =>
                {
                    RotatingPlatform turntable = Block("Turntable", root, new Vector3(4f, 0f, 0f), new Vector3(3f, 0.2f, 3f)).AddComponent<RotatingPlatform>();
                    turntable.rotationAmount = 90f;
                    Zone(root, Vector3.zero, turntable);
                });

                // A block slid 6 units on entering, a unit a second (no default speed), and put back home on leaving.
                Piece("MoveDistanceTrap", root =>
                {
                    GameObject block = Block("Slider", root, new Vector3(4f, 0f, 0f), Vector3.one);
                    MoveDistanceTrap slide = Part<MoveDistanceTrap>("MoveDistanceTrap", root, new Vector3(4f, 0f, 0f));
                    slide.targetObject = block.transform;
                    slide.targetPosition = Part<Transform>("SliderEnd", root, new Vector3(4f, 0f, 6f));
                    slide.moveSpeed = 1f;
                    TeleportObjectTrap home = Part<TeleportObjectTrap>("PutBack", root, new Vector3(4f, 0f, 0f));
                    home.objectToTeleport = block;
                    home.toThisPosition = Part<Transform>("SliderHome", root, new Vector3(4f, 0f, 0f));
                    // Leaving puts the block back at SliderHome wherever the slide had got to. At
                    // 1 unit a second the full 6 units take 6 s.
                    Zone(root, Vector3.zero, slide).trapsOnExit = new Trap[] { home };
                });

                // A pillar that shrinks to nothing over a second and grows back; beside it a hanging lantern (no collider) whose
                // trap grabs the first collider where it hangs: there is none, so it shrinks the lantern.
                Piece("ShrinkTrap", root =>
                {
                    ShrinkTrap shrink = Part<ShrinkTrap>("ShrinkTrap", root, new Vector3(4f, 0f, 0f));
                    shrink.targetObject = Block("Pillar", root, new Vector3(4f, 0f, 0f), new Vector3(1f, 3f, 1f)).transform;
                    // The curve runs from 1 at 0 s to 0 at 1 s.
                    shrink.curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
                    // The lantern gets no collider, and none reaches (4, 2, -2): the pillar's box
                    // spans z -0.5 to 0.5 and the zone's x -2 to 2. A collider moved onto that
                    // spot would be grabbed in the lantern's place.
                    ShrinkTrap lantern = Child("Lantern", root, new Vector3(4f, 2f, -2f), typeof(MeshRenderer), typeof(ShrinkTrap)).GetComponent<ShrinkTrap>();
                    lantern.overlapGrab = true;
                    // This is the pillar's own AnimationCurve object, not a copy, so editing its
                    // keys changes both traps.
                    lantern.curve = shrink.curve;
                    Zone(root, Vector3.zero, shrink, lantern);
                });

                // A boulder held in the air (its body has no gravity) that falls when the zone gives it gravity.
                Piece("RigidBodyManipulationTrap", root =>
                {
                    GameObject boulder = Block("Boulder", root, new Vector3(4f, 3f, 0f), Vector3.one);
                    // The boulder hangs at height 3 until the trap turns its gravity on.
                    boulder.AddComponent<Rigidbody>().useGravity = false;
                    RigidBodyManipulationTrap drop = Part<RigidBodyManipulationTrap>("RigidBodyManipulationTrap", root, new Vector3(4f, 0f, 0f));
                    drop.targetObject = boulder.transform;
                    drop.useGravity = true;
                    Zone(root, Vector3.zero, drop);
                });

                // A gate told "Open" and "Close" (the trap on the gate takes its animator), with its sounds.
                Piece("MecanimTrap", root =>
                {
                    MecanimTrap gate = Block("Gate", root, new Vector3(4f, 0f, 0f), new Vector3(2f, 3f, 0.5f)).AddComponent<MecanimTrap>();
                    gate.gameObject.AddComponent<Animator>();
                    gate.activateName = "Open";
                    gate.deactivateName = "Close";
                    gate.clearTriggers = true;
                    gate.openSound = new AudioClip { name = "GateOpen" };
                    gate.closeSound = new AudioClip { name = "GateClose" };
                    Zone(root, Vector3.zero, gate);
                });

                // Two gates made to play "Open" at once.
                Piece("MecanimListTrap", root =>
                {
                    MecanimListTrap gates = Part<MecanimListTrap>("MecanimListTrap", root, new Vector3(4f, 0f, 0f));
                    gates.targetAnims = new[] { Child("GateA", root, new Vector3(4f, 0f, -1.5f), typeof(Animator)).GetComponent<Animator>(),
                                                Child("GateB", root, new Vector3(4f, 0f, 1.5f), typeof(Animator)).GetComponent<Animator>() };
                    gates.activateName = "Open";
                    gates.forceAnim = true;
                    gates.activateSound = new AudioClip { name = "GateOpen" };
                    Zone(root, Vector3.zero, gates);
                });

                // A turning wheel slowed to half speed.
                Piece("MecanimSetAnimatorSpeedTrap", root =>
                {
                    MecanimSetAnimatorSpeedTrap slow = Part<MecanimSetAnimatorSpeedTrap>("MecanimSetAnimatorSpeedTrap", root, new Vector3(4f, 0f, 0f));
                    slow.target = Child("Wheel", root, new Vector3(4f, 1f, 0f), typeof(Animator)).GetComponent<Animator>();
                    slow.animatorSpeed = 0.5f;
                    Zone(root, Vector3.zero, slow);
                });

                // A bridge shown and a wall hidden while the player is in the zone.
                Piece("SetObjectsActiveTrap", root =>
                {
                    SetObjectsActiveTrap swap = Part<SetObjectsActiveTrap>("SetObjectsActiveTrap", root, new Vector3(4f, 0f, 0f));
                    GameObject bridge = Block("Bridge", root, new Vector3(4f, 0f, -2f), new Vector3(2f, 0.2f, 2f));
                    bridge.SetActive(false);
                    swap.objectsOn = new[] { bridge };
                    swap.objectsOff = new[] { Block("Wall", root, new Vector3(4f, 0f, 2f), new Vector3(2f, 2f, 0.5f)) };
                    swap.debugThis = true;
                    Zone(root, Vector3.zero, swap);
                });

                // The wires leading to a door glow up as it opens and fade as it closes.
                Piece("TrapWireHandler", root =>
                {
                    TrapWireHandler wires = Part<TrapWireHandler>("TrapWireHandler", root, new Vector3(2f, 0f, 0f));
                    // The wires are children of the handler, at x 2, 2.5 and 3, between the zone
                    // and the door at x 4.
                    for (int i = 0; i < 3; i++) Child("Wire" + (i + 1), wires.transform, new Vector3(i * 0.5f, 0f, 0f), typeof(MeshRenderer));
                    Zone(root, Vector3.zero, Door("VerticalDoor", root, new Vector3(4f, 0f, 0f)), wires);
                });

                // Sparks that take the shape of the statue the trap stands in.
                Piece("PSCustomMeshTrap", root =>
                {
                    Block("Statue", root, new Vector3(4f, 0f, 0f), new Vector3(1f, 2f, 1f));
                    PSCustomMeshTrap shape = Part<PSCustomMeshTrap>("PSCustomMeshTrap", root, new Vector3(4f, 1f, 0f));
                    // The statue's box spans height 0 to 2, so the trap at height 1 and its sparks
                    // stand in its middle.
                    shape.targetSystem = Child("Sparks", shape.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                    Zone(root, Vector3.zero, shape);
                });

                // A magic barrier raised on entering and lowered on leaving.
                Piece("BarrierUpTrap", root =>
                {
                    GameObject barrier = Block("MagicBarrier", root, new Vector3(4f, 0f, 0f), new Vector3(0.5f, 3f, 4f));
                    MagicBarrier magic = barrier.AddComponent<MagicBarrier>();
                    // Hidden after MagicBarrier is added, so the barrier starts lowered and
                    // BarrierUp has it to raise on entering.
                    barrier.SetActive(false);
                    BarrierUpTrap up = Part<BarrierUpTrap>("BarrierUp", root, new Vector3(6f, 0f, 0f));
                    up.barrierUp = true;
                    up.targetBarrier = magic;
                    BarrierUpTrap down = Part<BarrierUpTrap>("BarrierDown", root, new Vector3(6f, 0f, 0f));
                    // barrierUp is left at its default, so this trap lowers the barrier on
                    // leaving.
                    down.targetBarrier = magic;
                    Zone(root, Vector3.zero, up).trapsOnExit = new Trap[] { down };
                });

                Piece("SlowTimeTrap", root => Zone(root, Vector3.zero, Part<SlowTimeTrap>("SlowTimeTrap", root, new Vector3(4f, 0f, 0f))));

                // A door the enemies use: walking in sends an enemy across, through the door's zone.
                Piece("EnemyDoorZone", root =>
                {
                    // The door zone sits across the enemy's walk at z 8, spanning x -1 to 1. The
                    // walk from x -5 to 5 passes through it, and at 1 unit a second the whole walk
                    // takes 10 s.
                    GameObject doorZone = Child("EnemyDoorZone", root, new Vector3(0f, 0f, 8f), typeof(EnemyDoorZone));
                    Box(doorZone, new Vector3(2f, 2f, 2f), true);
                    Kinematic(doorZone.AddComponent<Rigidbody>()); // as its Reset sets it
                    EnemyDoorZone door = doorZone.GetComponent<EnemyDoorZone>();
                    door.doorAnim = Child("EnemyDoor", doorZone.transform, Vector3.zero, typeof(Animator)).GetComponent<Animator>();
                    door.debugThis = true;
                    MoveDistanceTrap walk = Part<MoveDistanceTrap>("WalkThrough", root, new Vector3(-5f, 0f, 8f));
                    walk.targetObject = NewEnemy("Enemy", root, new Vector3(-5f, 0f, 8f)).transform;
                    walk.targetPosition = Part<Transform>("WalkEnd", root, new Vector3(5f, 0f, 8f));
                    walk.moveSpeed = 1f;
                    Zone(root, Vector3.zero, walk);
                });

                Piece("TeleportObjectTrap", root =>
                {
                    TeleportObjectTrap teleport = Part<TeleportObjectTrap>("TeleportObjectTrap", root, new Vector3(4f, 0f, 0f));
                    teleport.objectToTeleport = Block("Crate", root, new Vector3(4f, 0f, 0f), Vector3.one);
                    teleport.toThisPosition = Part<Transform>("Destination", root, new Vector3(4f, 0f, 8f));
                    teleport.toThisPosition.rotation = Quaternion.Euler(0f, 45f, 0f);
                    Zone(root, Vector3.zero, teleport);
                });

                // Sends the player (and the camera) 10 units ahead, once (no defaults).
                Piece("TeleportPlayerXUnits", root =>
                {
                    TeleportPlayerXUnits teleport = Part<TeleportPlayerXUnits>("TeleportPlayerXUnits", root, new Vector3(4f, 0f, 0f));
                    teleport.teleportDirection = Vector3.forward;
                    teleport.teleportDistance = 10f;
                    // The zone fires only once, so the player is sent ahead a single time.
                    Zone(root, Vector3.zero, teleport).oneTime = true;
                });

                // Walking in summons an enemy in the air ahead, handed to a conquest trigger that lights a lamp when it is killed.
                // The summoning point stands higher than the 3 units its spawn check looks down.
                Piece("SummonObjectTrap", root =>
                {
                    ConquestTrigger conquest = Part<ConquestTrigger>("ConquestTrigger", root, new Vector3(6f, 0f, 0f));
                    // No entities are listed here: the summon trap passes its summoned enemy along
                    // (PassAlongConquest below).
                    conquest.useList = true;
                    conquest.traps = new Trap[] { Lamp("LampSummonKilled", root, new Vector3(6f, 0f, 2f)) };
                    SummonObjectTrap summon = Part<SummonObjectTrap>("SummonObjectTrap", root, new Vector3(0f, 3.5f, 8f));
                    // This field is set by its name as a string. It has to follow the field's name
                    // on SummonObjectTrap, and the compiler will not check it.
                    Serialized(summon, "visualAid", Child("VisualAid", summon.transform, Vector3.zero, typeof(MeshRenderer)));
                    summon.instantiateNewObject = true;
                    summon.summonedObject = SummonedEnemy;
                    summon.parentToTrap = true;
                    summon.summonFX = summonFX;
                    summon.summonCompleteFX = summonCompleteFX;
                    summon.PassAlongConquest = true;
                    summon.targetConquest = conquest;
                    // The zone fires only once, so only one enemy is ever summoned.
                    Zone(root, Vector3.zero, summon).oneTime = true;
                });
            }

            // ---- stage flow (J31) ----

            internal static void StageFlow()
            {
                // A boss fight as the bosses' prefabs hold it (the Forest Wolf, the forest's mid boss): walking into its zone, 8
                // before the boss, fires the StartBossFightTrap, which begins the fight.
                Piece("StartBossFightTrap", root => Object.Instantiate(Bosses["Boss_Stage1MidBoss"], root));

                // Engaged while in the zone, disengaged (with the battle-end chime) on leaving.
                Piece("EngagedTrap", root =>
                {
                    EngagedTrap engage = Part<EngagedTrap>("EngagedTrap", root, new Vector3(4f, 0f, 0f));
                    EngagedTrap disengage = Part<EngagedTrap>("DisengagedTrap", root, new Vector3(4f, 0f, 1f));
                    disengage.setEngage = false;
                    Zone(root, Vector3.zero, engage).trapsOnExit = new Trap[] { disengage };
                });

                // No default duration: 3 s on screen.
                Piece("TitleAnnoucementTrap", root =>
                {
                    TitleAnnoucementTrap title = Part<TitleAnnoucementTrap>("TitleAnnoucementTrap", root, new Vector3(4f, 0f, 0f));
                    title.titleMainText = "The Old Forest";
                    title.titleSubText = "Where the trees remember";
                    title.titleOverText = "Stage 1";
                    title.duration = 3f;
                    Zone(root, Vector3.zero, title).oneTime = true;
                });

                Piece("InfoAnnoucementTrap", root =>
                {
                    InfoAnnoucementTrap info = Part<InfoAnnoucementTrap>("InfoAnnoucementTrap", root, new Vector3(4f, 0f, 0f));
                    info.infoMainText = "Hold Focus to slip through bullets";
                    info.infoSubText = "Tip";
                    info.duration = 3f;
                    Zone(root, Vector3.zero, info);
                });

                // The boss theme while in the zone, the stage theme again on leaving.
                Piece("TransitionMusicTrap", root =>
                {
                    TransitionMusicTrap boss = Part<TransitionMusicTrap>("ToBossMusic", root, new Vector3(4f, 0f, 0f));
                    boss.selectedMusic = TransitionMusicTrap.TargetMusicTrack.boss;
                    boss.newClip = new AudioClip { name = "BossTheme" };
                    TransitionMusicTrap stage = Part<TransitionMusicTrap>("ToStageMusic", root, new Vector3(4f, 0f, 1f));
                    stage.selectedMusic = TransitionMusicTrap.TargetMusicTrack.stage;
                    stage.newClip = new AudioClip { name = "StageTheme" };
                    Zone(root, Vector3.zero, boss).trapsOnExit = new Trap[] { stage };
                });
            }

            // ---- a conversation and a cutscene (J32), started by walking in (once: walking in again does nothing) ----

            internal static void Talks()
            {
                // The lines' text is in the language data (DIALOGUE/PLACEHOLDER_n).
                Piece("StartConversationTrap", root =>
                {
                    StartConversationTrap start = Part<StartConversationTrap>("StartConversationTrap", root, new Vector3(4f, 0f, 0f));
                    Conversation talk = start.gameObject.AddComponent<Conversation>(); // the trap finds it on its own object
                    talk.witchDialogue = Lines(DialogueLine.SpeakingCharacter.Witch);
                    talk.wizardDialogue = Lines(DialogueLine.SpeakingCharacter.Wizard);
                    talk.swordMaidenDialogue = Lines(DialogueLine.SpeakingCharacter.SwordMaiden);
                    talk.dollMakerDialogue = Lines(DialogueLine.SpeakingCharacter.DollMaker);
                    talk.customLookAtPoint = Part<Transform>("LookHere", root, new Vector3(0f, 2f, 6f));
                    talk.postConvoTrap = Lamp("LampTalked", root, new Vector3(6f, 0f, 0f));
                    Zone(root, Vector3.zero, start);
                });

                // Every character but the Witch falls back on the Witch's cutscene.
                Piece("StartCutsceneTrap", root =>
                {
                    Cutscene cutscene = Part<Cutscene>("Cutscene", root, new Vector3(4f, 0f, 1f));
                    // The lines are built from the last one back. Each call's next line is built
                    // before it, so the closing line (next null, which ends the chain) is made
                    // first and the opening line last. To reorder the talk, move the nesting, not
                    // the calls.
                    cutscene.firstLine = Line(root, "The Witch", "A door in the roots. It was not here last night.", true,
                        Line(root, "The Grimoire", "It opens for thieves only. Lucky you.", false,
                            Line(root, "The Witch", "Then let's not keep it waiting.", true, null)));
                    cutscene.completedCutsceneTrap = Lamp("LampCutsceneDone", root, new Vector3(6f, 0f, 0f));
                    cutscene.debugThis = true;
                    StartCutsceneTrap start = Part<StartCutsceneTrap>("StartCutsceneTrap", root, new Vector3(4f, 0f, 0f));
                    // Only the Witch's cutscene is set; the other characters fall back on it.
                    start.witchCutscene = cutscene;
                    Zone(root, Vector3.zero, start);
                });
            }

            static DialogueLine[] Lines(DialogueLine.SpeakingCharacter player)
            {
                // Each character gets three lines. The player speaks first and last, and the
                // Forest Wolf on the right speaks the middle one. The keys PLACEHOLDER_1 to
                // PLACEHOLDER_3 are the same for every character.
                DialogueLine[] lines = new DialogueLine[3];
                for (int i = 0; i < 3; i++)
                    lines[i] = new DialogueLine
                    {
                        speakerOnLeft = i != 1,
                        leftCharacter = player,
                        rightCharacter = DialogueLine.SpeakingCharacter.ForestWolf,
                        dialogueLineKey = "PLACEHOLDER_" + (i + 1)
                    };
                return lines;
            }

            static Dialogue Line(Transform root, string speaker, string text, bool left, Dialogue next)
            {
                // Every line gets the same name and spot; they differ only by their place in the
                // chain.
                Dialogue line = Part<Dialogue>("Dialogue", root, new Vector3(4f, 0f, 2f));
                line.speakerTitle = speaker;
                line.dialogueLine = text;
                line.speakingCharacterOnLeft = left;
                line.nextLine = next;
                return line;
            }

            // ---- camera zones (J33) ----

            internal static void CameraZones()
            {
                Piece("CamShakeZone", root => Box(Part<CamShakeZone>("CamShakeZone", root, Vector3.zero).gameObject, new Vector3(4f, 2f, 4f), true));

                Piece("CamHeightZone", root => Box(Part<CamHeightZone>("CamHeightZone", root, Vector3.zero).gameObject, new Vector3(6f, 4f, 6f), true));

                // A tree: its trunk casts shadows only and its leaves go when the camera comes within 1.15 units (as its
                // Reset works it out for a trunk a unit wide).
                Piece("DisableMeshIfClipping", root =>
                {
                    DisableMeshIfClipping tree = Part<DisableMeshIfClipping>("DisableMeshIfClipping", root, Vector3.zero);
                    MeshRenderer trunk = Child("Trunk", tree.transform, Vector3.zero, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
                    // The leaves are a separate renderer 3 units above the trunk. Both are in
                    // targetMeshes, so both are hidden when the camera clips them.
                    MeshRenderer leaves = Child("Leaves", tree.transform, Vector3.up * 3f, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
                    leaves.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    tree.targetMeshes = new[] { trunk, leaves };
                    tree.minCamDistance = 1.15f;
                });

                // A hut whose roof is hidden while the player (or the screenshot camera) is inside.
                Piece("DisableZones", root =>
                {
                    DisableZones hut = Part<DisableZones>("DisableZones", root, Vector3.zero);
                    Box(hut.gameObject, new Vector3(6f, 6f, 6f), true);
                    // The roof sits at height 6, the top of the 6-high box that hides it.
                    hut.disabledObjects = new[] { Child("Roof", hut.transform, Vector3.up * 6f, typeof(MeshRenderer)) };
                });
            }

            // ---- tutorial zones, effects and utilities, debug scene tools (J35) ----

            internal static void Utilities(GameObject spark)
            {
                Piece("TutorialZone", root =>
                {
                    TutorialZone tut = Part<TutorialZone>("TutorialZone", root, Vector3.zero);
                    Box(tut.gameObject, new Vector3(4f, 2f, 4f), true);
                    tut.tutSpriteXbox = new Sprite { name = "TutorialXbox" };
                    tut.tutSpritePC = new Sprite { name = "TutorialPC" };
                });

                Piece("TutorialZoneForceOff", root => Box(Part<TutorialZoneForceOff>("TutorialZoneForceOff", root, Vector3.zero).gameObject, new Vector3(4f, 2f, 4f), true));

                // The agents the game emits by name (dust puffs, the look-away glyphs) and one of each other kind.
                Piece("SparklerManager", root =>
                {
                    root.gameObject.AddComponent<SparklerManager>();
                    Agent<SparklerAgent>("DustPuff", root, true);
                    Agent<SparklerAgent_Icon>("SurpriseGlyph", root, false);
                    Agent<SparklerAgent_Icon>("ConfusedGlyph", root, false);
                    Agent<SparklerAgent_Instantiator>("Sparks", root, false).prefabs = new[] { spark };
                    Agent<SparklerAgent_Looper>("Embers", root, true);
                });

                Piece("DestroyAfterDelay", root =>
                {
                    root.gameObject.AddComponent<ParticleSystem>();
                    root.gameObject.AddComponent<DestroyAfterDelay>().delay = 3f;
                });

                Piece("DisableMeshAtRuntime", root => Block("InvisibleWall", root, new Vector3(4f, 0f, 0f), new Vector3(0.5f, 3f, 4f)).AddComponent<DisableMeshAtRuntime>());

                // Drops onto the level geometry below it.
                Piece("DropToGroundAtStart", root =>
                {
                    root.gameObject.AddComponent<MeshRenderer>();
                    DropToGroundAtStart drop = root.gameObject.AddComponent<DropToGroundAtStart>();
                    // 1 << 0 is 1, the mask of layer 0 alone, so the drop looks for ground on that
                    // layer only.
                    drop.mask = 1 << 0;
                    drop.vecDir = DropToGroundAtStart.DropVector.Down;
                });

                // Random texture offsets up to a whole texture, on a mesh and on a particle system.
                Piece("UVOffSetter", root =>
                {
                    Child("Moss", root, new Vector3(4f, 0f, 0f), typeof(MeshRenderer), typeof(UVOffSetter));
                    Child("Mist", root, new Vector3(4f, 0f, 2f), typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(UVOffSetter));
                    // Both offsets are set on both children, the mesh and the particle system
                    // alike.
                    foreach (UVOffSetter uv in root.GetComponentsInChildren<UVOffSetter>()) uv.XOffset = uv.YOffset = 1f;
                });

                Piece("PlayTargetAnim", root => Child("Windmill", root, new Vector3(4f, 0f, 0f), typeof(Animator), typeof(PlayTargetAnim))
                    .GetComponent<PlayTargetAnim>().targetAnimation = "Spin");

                Piece("VFXTestInstantiator", root => root.gameObject.AddComponent<VFXTestInstantiator>().effect = spark);

                Piece("ObjectSpawnerOnInput", root => root.gameObject.AddComponent<ObjectSpawnerOnInput>());

                // A speck that flies off, homes in on its collector (left unset: the player) and hides it when it arrives.
                Piece("CollectibleSpeckScript", root =>
                {
                    GameObject collector = Child("Collector", root, new Vector3(4f, 1f, 0f), typeof(MeshRenderer));
                    CollectibleSpeckScript speck = Child("Speck", root, new Vector3(0f, 1f, 0f), typeof(TrailRenderer), typeof(CollectibleSpeckScript))
                        .GetComponent<CollectibleSpeckScript>();
                    speck.trackToPos = collector.transform;
                    speck.hitDisable = collector;
                    speck.hitEffect = spark;
                });

                Piece("RandomSoundClipOnStart", root =>
                {
                    root.gameObject.AddComponent<AudioSource>();
                    RandomSoundClipOnStart sound = root.gameObject.AddComponent<RandomSoundClipOnStart>();
                    sound.clips = new[] { new AudioClip { name = "Rustle1" }, new AudioClip { name = "Rustle2" }, new AudioClip { name = "Rustle3" } };
                    sound.pitchAdjustmentRange = 0.1f;
                });

                // The session's numbers on its own debug panel (O shows it; I adds score while held).
                Piece("SessionDebugInfo", root =>
                {
                    SessionDebugInfo info = root.gameObject.AddComponent<SessionDebugInfo>();
                    info.displayPerformanceInfo = info.displayBulletInfo = info.displayMetaInfo = true;
                    GameObject canvas = Placeholders.Ui("DebugCanvas", root);
                    canvas.AddComponent<Canvas>();
                    GUI_GameDebugPanel panel = canvas.AddComponent<GUI_GameDebugPanel>();
                    panel.debugInfoPanel = Placeholders.Ui("debugInfoPanel", canvas.transform);
                    // Every public field of type Text on the panel gets a Text object named after
                    // the field. A Text field added to GUI_GameDebugPanel is filled here with no
                    // change; fields of other types stay unset.
                    foreach (FieldInfo f in typeof(GUI_GameDebugPanel).GetFields())
                        if (f.FieldType == typeof(Text)) f.SetValue(panel, Placeholders.Add<Text>(f.Name, panel.debugInfoPanel.transform));
                    info.gameDebugPanel = panel;
                });

                Piece("GameCharacterSetter", root => root.gameObject.AddComponent<GameCharacterSetter>());

                Piece("GameStateSetter", root =>
                {
                    GameStateSetter state = root.gameObject.AddComponent<GameStateSetter>();
                    state.forceState = true;
                    state.forcedState = WitchThiefBehaviour.gameState.Paused;
                });

                Piece("GameTimeScalarSetter", root => root.gameObject.AddComponent<GameTimeScalarSetter>().timeScale = 0.5f);

                Piece("TargetableObjectListTest", root =>
                {
                    root.gameObject.AddComponent<TargetableObjectListTest>();
                    // Only the barrel's type is set; the scarecrow keeps TargetableObject's
                    // default.
                    Child("Barrel", root, new Vector3(4f, 0f, 0f), typeof(TargetableObject)).GetComponent<TargetableObject>().myType = TargetableObject.targetType.Prop;
                    Child("Scarecrow", root, new Vector3(4f, 0f, 2f), typeof(TargetableObject));
                });

                Piece("DrawRayAtEveryTransform", root =>
                {
                    root.gameObject.AddComponent<DrawRayAtEveryTransform>();
                    Child("Branch", root, new Vector3(4f, 0f, 0f));
                    // GetChild(0) is Branch only because Branch is the root's first child. A child
                    // added before it would carry the twig instead.
                    Child("Twig", root.GetChild(0), Vector3.up);
                });
            }

            // ---- parts ----

            // Registers a setup: a root of that name holding its parts.
            static void Piece(string name, Action<Transform> build)
            {
                Add(name, () =>
                {
                    // Nothing is built at registration. build runs only when this factory is
                    // called, and any static it reads, such as SummonedEnemy, is read at that
                    // moment.
                    GameObject root = new GameObject(name);
                    build(root.transform);
                    return root;
                });
            }

            static T Part<T>(string name, Transform parent, Vector3 at) where T : Component
            {
                return Child(name, parent, at, typeof(T)).GetComponent<T>();
            }

            // A box collider standing on the object's position.
            static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
            {
                BoxCollider box = go.AddComponent<BoxCollider>();
                box.size = size;
                // The centre is raised by half the height so the box stands on the position rather
                // than straddling it: a 2-high box spans 0 to 2 above it.
                box.center = Vector3.up * size.y / 2f;
                box.isTrigger = trigger;
                return box;
            }

            // A solid, visible block.
            static GameObject Block(string name, Transform parent, Vector3 at, Vector3 size)
            {
                // With no parent the object is made at the world origin and at is not used.
                // SummonedEnemy comes through here with a null parent and at zero.
                GameObject go = parent != null ? Child(name, parent, at, typeof(MeshRenderer)) : new GameObject(name, typeof(MeshRenderer));
                Box(go, size, false);
                return go;
            }

            // A zone the player (layer 8) walks into, 4 units square and 2 high, firing its traps.
            static TriggerZone Zone(Transform parent, Vector3 at, params Trap[] traps)
            {
                TriggerZone zone = Part<TriggerZone>("TriggerZone", parent, at);
                Box(zone.gameObject, new Vector3(4f, 2f, 4f), true);
                zone.traps = traps;
                return zone;
            }

            static SetObjectsActiveTrap Lamp(string name, Transform parent, Vector3 at)
            {
                SetObjectsActiveTrap lamp = Part<SetObjectsActiveTrap>(name, parent, at);
                GameObject light = Child("Light", lamp.transform, Vector3.up * 2f, typeof(MeshRenderer));
                // The light starts off; objectsOn brings it out when the lamp is fired, and
                // debugThis logs the firing.
                light.SetActive(false);
                lamp.objectsOn = new[] { light };
                lamp.debugThis = true;
                return lamp;
            }

            static VerticalDoor Door(string name, Transform parent, Vector3 at)
            {
                return Block(name, parent, at, new Vector3(2f, 3f, 0.5f)).AddComponent<VerticalDoor>();
            }

            // A trap door in the floor: opening drops it 2 units, at VerticalDoor's default speed (TrapDoor has none).
            static TrapDoor Hatch(string name, Transform parent, Vector3 at)
            {
                TrapDoor hatch = Block(name, parent, at, new Vector3(2f, 0.2f, 2f)).AddComponent<TrapDoor>();
                // Opening moves the hatch 2 units down from its closed place.
                hatch.openLocalPos = Vector3.down * 2f;
                hatch.openSpeed = hatch.closeSpeed = 1f;
                return hatch;
            }

            // A plate the player steps on, with the Mesh that sinks and the Glow that lights (no default glow colour).
            static PressureSwitch Plate(string name, Transform parent, Vector3 at, bool locks)
            {
                PressureSwitch plate = Part<PressureSwitch>(name, parent, at);
                Box(plate.gameObject, new Vector3(2f, 1f, 2f), true);
                plate.locks = locks;
                plate.glowActivatedColour = new Color(0f, 1f, 1f, 1f);
                Child("Mesh", plate.transform, Vector3.down * 0.25f, typeof(MeshRenderer));
                Child("Glow", plate.transform, Vector3.zero, typeof(MeshRenderer));
                return plate;
            }

            // A platform moved by its kinematic body towards one node.
            static MovingPlatform Platform(string name, Transform parent, Vector3 at, Transform node, bool looping)
            {
                MovingPlatform platform = Block(name, parent, at, new Vector3(2f, 0.5f, 2f)).AddComponent<MovingPlatform>();
                Kinematic(platform.GetComponent<Rigidbody>());
                platform.nodes = new[] { node };
                platform.looping = looping;
                return platform;
            }

            // The least enemy the pieces read: an Enemy (tag "Enemy", layer 9) of one hit point, a body the player's bullets
            // hit, the score popup its death shows; targetable. Unlike the combat Enemy it neither shoots nor drops anything, so
            // a trigger's enemies only wait to be killed.
            internal static Enemy NewEnemy(string name, Transform parent, Vector3 at)
            {
                GameObject go = Block(name, parent, at, new Vector3(1f, 2f, 1f));
                go.tag = "Enemy";
                go.layer = EnemyLayer;
                Enemy enemy = go.AddComponent<Enemy>();
                enemy.entityName = name;
                enemy.scorePopup = ScorePopup;
                go.AddComponent<TargetableObject>();
                return enemy;
            }

            static T Agent<T>(string name, Transform manager, bool particles) where T : SparklerAgent
            {
                GameObject go = Child(name, manager, Vector3.zero, typeof(T));
                if (particles) go.AddComponent<ParticleSystem>();
                T agent = go.GetComponent<T>();
                agent.minEmission = 3; // no defaults: a small puff
                // Each burst is 3 to 5, the same for every kind of agent.
                agent.maxEmission = 5;
                // This is an exact type check, so only plain SparklerAgent agents log. The Icon,
                // Instantiator and Looper kinds derived from it do not.
                agent.debugThis = typeof(T) == typeof(SparklerAgent);
                return agent;
            }
        }
    }
}
