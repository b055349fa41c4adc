using System.Linq;
using DG.Tweening;
using UnityEngine;

public class EnergyPickUp : AbstractCurrencyLoot
{
    [SerializeField]
    private int amount;
    [SerializeField]
    private bool useSlotManagerEnergies;
    [SerializeField]
    private EnergyType fallbackEnergy;
    [SerializeField]
    private EnergyType energyType;

    private SpriteRenderer sprite;

    protected override void lootImpl()
    {
        Vector3 targetPos = transform.position;
        addTokensAndAttractOtherTokens(targetPos);
    }

    protected override void onEnable()
    {
        sprite = GetComponent<SpriteRenderer>();
        setupEnergyPickUp();
    }

    private void setupEnergyPickUp()
    {
        if (useSlotManagerEnergies)
        {
            SpecialPowerSlotManager specialPowerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
            if (specialPowerSlotManager !=  null)
            {
                var possibleEnergies = specialPowerSlotManager.Slots
                    .Where(s => s.EquippedContent != null)
                    .Select(s => s.EnergyTypeToUse).ToArray();
                if (possibleEnergies.Length == 0)
                {
                    energyType = fallbackEnergy;
                }
                else
                {
                    energyType = possibleEnergies[Random.Range(0, possibleEnergies.Length)] ?? fallbackEnergy;
                }
            }
        }
        sprite.color = energyType.EnergyColor;
    }

    private void addTokensAndAttractOtherTokens(Vector3 targetPos)
    {
        energyType.AddTokens(amount);
        lootAnimation();

        var emitter = FindObjectOfType<EnergyParticleManager>();
        if (emitter != null)
        {
            emitter.CollectEnergy(transform, energyType);
        }

        //attract other tokens:
        var foundPickUps = Physics2D.OverlapCircleAll(transform.position, 3f).Select(t => t.GetComponentInChildren<EnergyPickUp>()).Where(p => p != null && !p.WasLootet).ToArray();
        foreach (var pickup in foundPickUps)
        {
            pickup.transform.DOMove(targetPos, 0.25f).SetEase(Ease.OutExpo).OnComplete(() => pickup.Loot(null));
        }
    }
}
