namespace ZENRIVAN.Ads
{
	/// <summary>
	///     One ad network. Its <see cref="Priority" /> is its share of the ads served, <see cref="PlatformId" /> names
	///     it in the platform order the server sends.
	/// </summary>
	public interface IAdPlatform
	{
		int Priority { get; set; }

		string PlatformId { get; }

		bool BannersSupported { get; }

		bool SupportsInterestials { get; }

		bool SupportsRewardedAds { get; }

		void Initalize();
	}
}
