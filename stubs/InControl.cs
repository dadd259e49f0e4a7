// Stand-in for the InControl input library, not the real one: player actions bound to keys, read
// each frame from the keys that Host holds.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum Key { W, A, S, D, Space, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow, Return, RightShift }

    public class PlayerActionSet
    {
        internal static readonly List<PlayerAction> actions = new List<PlayerAction>();

        protected PlayerAction CreatePlayerAction(string name)
        {
            var action = new PlayerAction();
            actions.Add(action);
            return action;
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) =>
            new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
    }

    /// <summary>
    /// Pressed while one of its keys is held; WasPressed and WasReleased hold in the frame of the change.
    /// </summary>
    public class PlayerAction
    {
        readonly List<Key> bindings = new List<Key>();
        internal bool now;
        bool before;

        public bool WasPressed => now && !before;
        public bool WasReleased => before && !now;
        public void AddDefaultBinding(Key key) => bindings.Add(key);

        internal void Read(HashSet<Key> held)
        {
            before = now;
            now = bindings.Exists(held.Contains);
        }
    }

    public class PlayerTwoAxisAction
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        public Vector2 Value => new Vector2(Axis(negativeX, positiveX), Axis(negativeY, positiveY));

        static float Axis(PlayerAction negative, PlayerAction positive) => (positive.now ? 1 : 0) - (negative.now ? 1 : 0);
    }
}
