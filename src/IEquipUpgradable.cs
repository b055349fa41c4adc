/// <summary>
/// Equipable upgrade link, an upgraded flag and the cost of upgrading.
/// </summary>
public interface IEquipUpgradable {
    IEquipable Upgrade {
        get;
    }

    bool IsUpgraded {
        get;
        set;
    }

    int UpgradeCost {
        get;
    }
}
