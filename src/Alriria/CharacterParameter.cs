/*
 * Holds three movement speeds that can be set in the Inspector. Callers get a speed by passing a
 * movement state, not by reading the fields.
 */
using UnityEngine;

namespace Alriria
{
    [System.Serializable]
    public class CharacterParameter
    {
        public enum MOVE_STATE
        {
            WALK,
            RUN,
            RUNAWAY,
        }

        [SerializeField]
        [CustomLabel("歩く速度")]
        private float walkSpeed;
        [SerializeField]
        [CustomLabel("走る速度")]
        private float runSpeed;
        [SerializeField]
        [CustomLabel("逃走速度")]
        private float runAwaySpeed;

        /// <summary>
        /// Each MOVE_STATE maps to its own field. A value outside the three named members, such as
        /// an int cast to the enum, reaches the final return and gets 0.
        /// </summary>
        public float GetSpeed(MOVE_STATE state)
        {
            switch (state)
            {
                case MOVE_STATE.WALK:
                    return walkSpeed;
                case MOVE_STATE.RUN:
                    return runSpeed;
                case MOVE_STATE.RUNAWAY:
                    return runAwaySpeed;
            }

            return 0f;
        }
    }
}
