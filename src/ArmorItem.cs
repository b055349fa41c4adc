/*
 * Designer-authored asset describing one armor type: name, flat damage reduction, block pool size,
 * speed reduction, icon, rank and drop chance. ArmorInstance reads ArmorValue and BlockAmount when
 * it is equipped and hit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Armor", menuName = "Equipment/Armor", order = 1)]
public class ArmorItem : ScriptableObject {
  [SerializeField] private string armorName;
  [SerializeField] private int armorValue;
  [SerializeField] private int blockAmount;
  [SerializeField] private float speedReduction;
  [SerializeField] private Sprite icon;
  [SerializeField] private int itemRank;
  /// <summary>
  /// Inspector slider limits this public field to 1–100.
  /// </summary>
  [Range(1, 100)] public int dropChance;

  public int ArmorValue => armorValue;
  public float SpeedReduction => speedReduction;
  public string ArmorName => armorName;
  public int BlockAmount => blockAmount;
  public Sprite Icon => icon;

  public int ItemRank {
    get => itemRank;
    set => itemRank = value;
  }
}
