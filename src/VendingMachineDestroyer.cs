/*
 * Blows up a vending machine once it has been looted and the merchant panel then closes. Looting
 * only sets a flag. On the next close, the explosion prefab is spawned at the machine with the set
 * radius and damage, this component is passed as the damage dealer, and the machine is destroyed.
 * OnDestroy unsubscribes from both sources.
 */
using UnityEngine;

public class VendingMachineDestroyer : MonoBehaviour, IDamageDealer {
    private VendingMachine vendingMachine;
    private MerchantPanel merchantPanel;

    [SerializeField] private Explodable prefab = default;
    [SerializeField] private float radius = 0;
    [SerializeField] private int damage = 0;

    void Start() {
        vendingMachine = GetComponent<VendingMachine>();
        vendingMachine.Looted += ScheduleExplosion;
        var merchantShop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();
        merchantPanel = merchantShop.Panel;
        merchantPanel.OnOpenStateChanged += OnstateChanged;
    }

    private void ScheduleExplosion(ProgressLootable obj)
    {
        readyToExplode = true;
    }

    private void OnDestroy()
    {
        if (merchantPanel != null) {
            merchantPanel.OnOpenStateChanged -= OnstateChanged;
        }
        if(vendingMachine != null) {
            vendingMachine.Looted -= ScheduleExplosion;
        }
    }

    private bool readyToExplode;
    private void OnstateChanged(bool isOpen)
    {
        // Opening or closing the shop before looting does nothing; the explosion waits until the
        // shop is closed.
        if (!isOpen && readyToExplode) {
            Instantiate(prefab, transform.position, Quaternion.identity).Explode(radius, damage, this);
            Destroy(gameObject);
        }
    }
}
