using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Base of the movement orders. The orders on one object run one after another, in the order of their components,
    /// and start again from the first after the last. An order sets orderComplete when it is done.
    /// </summary>
    public class Order : WitchThiefBehaviour
    {
        [Tooltip("The entity this order moves or acts for.")] public Entity targetEntity;

        protected bool orderComplete;
        private bool orderActive;

        private void Start()
        {
            // The first order on the object starts the chain.
            if (GetComponent<Order>() == this)
                BeginOrder();
        }

        private void Update()
        {
            if (orderActive && orderComplete)
                EndOrder();
        }

        protected virtual void BeginOrder()
        {
            orderComplete = false;
            orderActive = true;
        }

        protected virtual void EndOrder()
        {
            orderActive = false;

            Order[] orders = GetComponents<Order>();
            int nextOrder = (System.Array.IndexOf(orders, this) + 1) % orders.Length;
            orders[nextOrder].BeginOrder();
        }
    }
}
