namespace WitchThief {
/// <summary>
/// Base of the BM_ components that move and shape a bullet. Spells freeze a bullet by disabling its modifiers.
/// </summary>
public class BulletModifier : WitchThiefBehaviour {
}
}
