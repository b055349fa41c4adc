using UnityEngine;


public class DebugFunctions : MonoBehaviour
{

    [SerializeField] EnergyType red;
    [SerializeField] EnergyType green;
    [SerializeField] EnergyType blue;
    [SerializeField] EnergyType basic;
    [SerializeField] Inventory weapon, item, power;
    [SerializeField] Canvas[] gui;
    [SerializeField] GameObject cancelMissionButton;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Debug.Log(weapon.CountOfUniqueItems() + " unique weapons");
            Debug.Log(item.CountOfUniqueItems() + " unique items");
            Debug.Log(power.CountOfUniqueItems() + " unique powers");
            Debug.Log(weapon.CountOfTotalItems() + " total weapons");
            Debug.Log(item.CountOfTotalItems() + " total items");
            Debug.Log(power.CountOfTotalItems() + " total powers");
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            weapon.ResetInventory();
            power.ResetInventory();
            item.ResetInventory();

            weapon.AddItem(ResourceLoader.LoadOrFetchAbstractOfType<AbstractWeapon>("_BasicMelee"));
            weapon.AddItem(ResourceLoader.LoadOrFetchAbstractOfType<AbstractWeapon>("_Shotgun"));

            item.AddItem(ResourceLoader.LoadOrFetchAbstractOfType<AbstractItem>("_Medkit"));
            item.AddItem(ResourceLoader.LoadOrFetchAbstractOfType<AbstractItem>("_StickyMine"));
        }

        if (Input.GetKeyDown(KeyCode.F5)) cancelMissionButton.SetActive(!cancelMissionButton.activeInHierarchy);

        if (Input.GetKeyDown(KeyCode.F9)) red.CurrentEnergy += 10000;
        if (Input.GetKeyDown(KeyCode.F10)) green.CurrentEnergy += 10000;
        if (Input.GetKeyDown(KeyCode.F11)) blue.CurrentEnergy += 10000;
        if (Input.GetKeyDown(KeyCode.F12)) basic.CurrentEnergy += 10000;

        if (Input.GetKeyDown(KeyCode.F6))
        {
            foreach (var canv in gui)
            {
                if (canv == null) continue;
                canv.enabled = !canv.enabled;
            }
        }
#endif
    }
}
