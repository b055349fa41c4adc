using System;

/// <summary>
/// Token pool with a settable count, add and use calls, and a change event. UseTokens returns a
/// bool.
/// </summary>
public interface IUsageToken {
    int AvailableTokens { get; set; }

    event Action<IUsageToken, int> AvailableTokensChanged;

    void AddTokens(int num);
    bool UseTokens(int num);
}
