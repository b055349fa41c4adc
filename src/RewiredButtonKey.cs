/// <summary>
/// Logical input actions for Rewired: UI submit and cancel, path choice, special powers and combos,
/// return, summary, start, menu, paging and panel selection. Values are implicit, so their order
/// sets each number.
/// </summary>
public enum RewiredButtonKey {
    UISubmit,
    UICancel,
    SelectLeftPath,
    SelectRightPath,
    UseAirStrike,
    UseHeal,
    UseRegroup,
    UseLooter,
    SelectSpecialPower,
    ComboSpecialPower1,
    ComboSpecialPower2,
    ComboSpecialPower3,
    ReturnToBus,
    OpenDaySummay,
    StartGame,
    Menu,
    PageLeft,
    PageRight,
    SelectPowerPanel,
    SelectCharacterPanel,
    SelectItemPanel
}
