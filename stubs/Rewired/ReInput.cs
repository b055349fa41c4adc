// Stand-in for Rewired.ReInput (Rewired input system): the entry point to the players. There is one player,
// id 0, named "Player0"; its buttons and axes read what the host feeds through Rewired.HostInput.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            readonly List<Player> list = new List<Player> { new Player(0, "Player0") };

            internal PlayerHelper() { }

            public int playerCount => list.Count;

            public Player GetPlayer(int playerId) => list.Find(p => p.id == playerId);

            public Player GetPlayer(string name) => list.Find(p => p.name == name);
        }
    }
}
