namespace WitchThief
{
    /// <summary>
    /// The pop effect a bullet leaves when it dies. Each type but none has its own pool in PopEffectPools.
    /// </summary>
    public enum PopEffectTypes { none = -1, player, enemy, slash, ankh };
}
