/*
 * Models one owned loot crate's timed unlock and one-time opening. Unlock progress is a single UTC
 * tick timestamp, StartOpenTime, where 0 means not started. Locked, unlocking and unlocked are all
 * derived from it and the crate type's open duration. Setting StartOpenTime or WasOpened raises
 * StateChanged, which LootCrateManager uses to persist.
 */
using System;

namespace ZENRIVAN.Games.CrateSystem
{
	public class LootCrateInstance
	{
		private long _startOpenTime;
		private bool wasOpened;

		public LootCrateInstance(ILootCrateType crateType, long startOpenTime, string customPayload)
		{
			CrateType = crateType;
			StartOpenTime = startOpenTime;
			CustomPayload = customPayload;
		}

		public LootCrateInstance(ILootCrateType crateType) : this(crateType, 0, string.Empty)
		{
		}

		public bool IsUnlocking => UnlockingWasStarted && !IsUnlocked;
		private bool UnlockingWasStarted => StartOpenTime > 0;
		public bool IsLocked => !IsUnlocked && !IsUnlocking;
		public bool IsUnlocked => !NeedsUnlock || (UnlockingWasStarted && RemainingSeconds <= 0);
		/// <summary>
		/// A type with a zero duration counts as unlocked from creation, with no unlock step.
		/// </summary>
		private bool NeedsUnlock => CrateType.OpenDurationInSeconds != 0;

		/// <summary>
		///     Returns 0 if the chest needs no unlock, otherwise the remaining time till unlocked in seconds
		///     (zero or less once unlocked).
		/// </summary>
		public double RemainingSeconds
		{
			get
			{
				if (!NeedsUnlock)
				{
					return 0;
				}

				if (!UnlockingWasStarted)
				{
					return CrateType.OpenDurationInSeconds;
				}

				// Elapsed ticks become seconds. For a 60 s crate started 20 s ago, this returns
				// 40. Once more than 60 s have passed, it goes negative.
				var diffTimeSpan = TimeSpan.FromTicks(TicksNow - StartOpenTime);
				var unlockedAfter = CrateType.OpenDurationInSeconds - diffTimeSpan.TotalSeconds;

				return unlockedAfter;
			}
		}

		private static long TicksNow => DateTime.UtcNow.Ticks;

		public ILootCrateType CrateType { get; private set; }

		/// <summary>
		///     0 if <see cref="IsLocked" />. Otherwise the start time of unlocking in UTC ticks.
		/// </summary>
		public long StartOpenTime
		{
			get {return _startOpenTime;}
			private set
			{
				_startOpenTime = value; 
				fireStateChange();
			}
		}

		public string CustomPayload { get; private set; }

		public bool WasOpened
		{
			get { return wasOpened; }
			set
			{
				wasOpened = value;
				fireStateChange();
			}
		}

		private void fireStateChange()
		{
			if (StateChanged != null)
				StateChanged(this);
		}

		/// <summary>
		///     Called whenever <see cref="StartOpenTime" /> or <see cref="WasOpened" /> is set.
		/// </summary>
		public event Action<LootCrateInstance> StateChanged;

		public void StartUnlock()
		{
			StartOpenTime = DateTime.UtcNow.Ticks;
		}

		public void ForceUnlock()
		{
			// There are 10,000,000 ticks per second. Moving the start back by the full duration
			// makes remaining time about 0, so IsUnlocked becomes true.
			StartOpenTime = TicksNow - (CrateType.OpenDurationInSeconds * 10000000);
		}

		public void ReduceRemainingTime(double seconds)
		{
			// Shifting the start earlier shortens the remaining time. This goes through the
			// setter, so StateChanged fires.
			StartOpenTime -= (long)(seconds * 10000000);
		}

		public RewardBundle Open()
		{
			// A second Open returns null, so rewards are drawn only once. Open itself does not
			// check the lock state.
			if (WasOpened)
			{
				return null;
			}

			var reward = CrateType.DrawBundle(CustomPayload);
			WasOpened = true;
			return reward;
		}
	}
}
