using UnityEngine;

using Default.Utils;
using Game.Objects;

namespace Game.Player
{
    /// <summary>
    /// What drives a cook: the player's taps or the bot. The character walks to MovePoint and
    /// faces LookPoint; PlayerObject interacts with the module given by OnTargetChange.
    /// </summary>
    public interface ITargeting
    {
        void Init(PlayerObject player);
        Event<Module> OnTargetChange();
        Vector3 MovePoint { get; }
        Vector3 LookPoint { get; }
    }
}
