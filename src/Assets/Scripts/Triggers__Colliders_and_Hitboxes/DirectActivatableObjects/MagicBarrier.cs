namespace WitchThief
{
    /// <summary>
    /// A barrier raised and lowered by a BarrierUpTrap. While up, its art and collider block the way.
    /// </summary>
    public class MagicBarrier : WitchThiefBehaviour
    {
        public void BarrierUp()
        {
            gameObject.SetActive(true);
        }

        public void BarrierDown()
        {
            gameObject.SetActive(false);
        }
    }
}
