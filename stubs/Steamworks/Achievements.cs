// Stand-in for Facepunch.Steamworks v1's Achievements and Achievement: the local user's achievements, kept in
// memory by the offline client. An achievement is known once it is triggered or reset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facepunch.Steamworks
{
    public class Achievements
    {
        readonly Client client;
        readonly List<Achievement> all = new List<Achievement>();

        internal Achievements(Client client)
        {
            this.client = client;
        }

        public Achievement[] All => all.ToArray();

        public event Action OnUpdated;

        public Achievement Find(string identifier) => all.FirstOrDefault(a => a.Id == identifier);

        /// <summary>Unlocks the achievement; false when the client is not valid.</summary>
        public bool Trigger(string identifier, bool apply = true)
        {
            if (!client.IsValid) return false;
            return FindOrAdd(identifier).Trigger(apply);
        }

        /// <summary>Locks the achievement again; false when the client is not valid.</summary>
        public bool Reset(string identifier)
        {
            if (!client.IsValid) return false;
            return FindOrAdd(identifier).Reset();
        }

        Achievement FindOrAdd(string identifier)
        {
            var a = Find(identifier);
            if (a == null) all.Add(a = new Achievement(this, identifier));
            return a;
        }

        internal void Changed() => OnUpdated?.Invoke();
    }

    public class Achievement
    {
        readonly Achievements owner;

        internal Achievement(Achievements owner, string id)
        {
            this.owner = owner;
            Id = id;
            Name = id;
            Description = "";
        }

        public string Id { get; }
        public string Name { get; }
        public string Description { get; }
        public bool State { get; private set; }
        public DateTime UnlockTime { get; private set; }

        public bool Trigger(bool apply = true)
        {
            if (State) return false;
            State = true;
            UnlockTime = DateTime.Now;
            owner.Changed();
            return true;
        }

        public bool Reset()
        {
            State = false;
            UnlockTime = default;
            owner.Changed();
            return true;
        }
    }
}
