/*
 * Lazily created shared event hub that broadcasts when an equipable is used. NotifyUse does
 * nothing when nobody is subscribed.
 */
using System;

public class BaseEquipUsageNotifications
{
  public event Action<IEquipable> EquipUsed;
  public void NotifyUse(IEquipable equipable)
  {
    if (EquipUsed != null)
      EquipUsed(equipable);
  }
}

public class BaseEquipUsageNotificationsFactory
{
  static BaseEquipUsageNotifications instance;

  public static BaseEquipUsageNotifications Instance
  {
    get
    {
      instance = instance ?? new BaseEquipUsageNotifications();
      return instance;
    }
  }
}
