// The base items beside the medkit (J31): one item asset for each item part the game holds, on offer at the merchant and
// the vending machines, found in the drone crash and the airdrop crates, kept in the run's item inventory. Each item's
// equip effect (GenericEquipEffect, its calls as the scene file's events hold them) switches its part on while the item
// sits in a slot: parts of the base under BaseUI ("Effect <id>"), parts of each survivor, each house and each weapon
// found on the map on their prefabs. The item feedback shows their acts: a bar under the HUD's canvas ("ItemFeedback"),
// icons over the map.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The base items whose parts the game holds, beside the medkit: made once a session (BaseItem), each with its
        /// upgraded form (id_plus: the item bubble and the upgrader read one); the calculator and the copycat describe themselves.</summary>
        static BaseItemDefinition[] ItemKinds() => itemKinds ??= MakeItemKinds();

        /// <summary>The medkit, with its upgraded form (medkit_plus).</summary>
        static BaseItemDefinition Medkit() => BaseItem("medkit", BaseItem("medkit_plus"));

        /// <summary>The game's base item kinds: the medkit and the kinds of the item parts.</summary>
        static ScriptableObject[] GameItemKinds() => ItemKinds().Prepend(Medkit()).ToArray<ScriptableObject>();

        /// <summary>The session's base item kinds, forgotten with the session's items (RegisterAll).</summary>
        static BaseItemDefinition[] itemKinds;

        static BaseItemDefinition[] MakeItemKinds()
        {
            BaseItemDefinition Item(string id) => BaseItem(id, BaseItem(id + "_plus"));
            var calculator = Item("calculator");
            Set(calculator, "optionalDescriptionProvider", CalculatorDescription("items/calculator_description", "items/calculator_stats", false));
            Set(calculator.Upgrade, "optionalDescriptionProvider", CalculatorDescription("items/calculator_plus_description", "items/calculator_plus_stats", true));
            var copycat = Item("copycat");
            var copied = Set(Set(ScriptableObject.CreateInstance<CopycatDescriptionProvider>(), "standardDescription", "items/copycat_description"), "copiedDescriptionWrapper", "items/copycat_copied");
            Set(copycat, "optionalDescriptionProvider", Set(copied, "copiedDescriptionColor", Color.yellow));
            return new[] { Item("food_recycler"), Item("funnel"), Item("plaster"), Item("scissors"), Item("heal_on_mission_start"),
                Item("level_on_wave_won"), Item("weapon_level_on_wave_won"), Item("instant_house_looter"), Item("mine_pre_placer"),
                Item("refresh_powers_on_nightfall"), Item("remove_cost_for_beginning_of_wave"), Item("slow_attacker_when_damaged"),
                Item("damage_return"), Item("duplicate_weapon_after_day"), Item("weapon_duplicator"), Item("vending_machine_price_reducer"),
                Item("vending_machine_spawn_chance_increaser"), Item("reduce_basic_abilities_cooldown"), Item("item_upgrader"),
                Item("cost_changer"), Item("burger"), calculator, Item("domino"), copycat, Item("medikit_spawner") };
        }

        static CalculatorDescriptionProvider CalculatorDescription(string standard, string stats, bool upgrade) =>
            Set(Set(Set(ScriptableObject.CreateInstance<CalculatorDescriptionProvider>(), "standardDescription", standard), "statsDescriptionWrapper", stats), "isForUpgrade", upgrade);

        /// <summary>The merchant's stock of base items takes the items (of the rarity of its medkit): the vending machines offer
        /// them, the drone crash drops one and the run's item inventory saves and loads them.</summary>
        static void AddItemKinds()
        {
            var list = Get<AbstractScriptableObjectList>(MerchantStock, "itemList");
            var stock = list.Objects<BaseItemDefinition>();
            var kinds = ItemKinds();
            foreach (var item in kinds) Set(item, "rarity", stock[0].Rarity);
            Set(list, "objects", stock.Concat(kinds).ToArray<ScriptableObject>());
        }

        /// <summary>A call of the target's method (a property's setter: set_Name) with its argument, as an event of the scene
        /// file holds it; an instantiated prefab's calls name the copy's parts.</summary>
        static UnityEvent Call(Object target, string method, object argument = null)
        {
            var call = new UnityEvent();
            call.AddPersistentCall(target, method, argument);
            return call;
        }

        /// <summary>The item's equip effect on the (inactive) holder: the call made when the item is equipped, and the one made when
        /// it is unequipped (none when null).</summary>
        static void EquipEffect(GameObject holder, IEquipable item, UnityEvent equipped, UnityEvent unequipped = null)
        {
            var effect = Set(holder.AddComponent<GenericEquipEffect>(), "equipableHolder", (Object)item);
            Set(Set(effect, "actionWhenEquipped", equipped), "actionWhenUnequipped", unequipped ?? new UnityEvent());
        }

        /// <summary>The item's part switched on (enabled) while the item is equipped, on the holder.</summary>
        static void EnabledWhileEquipped(Behaviour part, IEquipable item)
        {
            part.enabled = false;
            EquipEffect(part.gameObject, item, Call(part, "set_enabled", true), Call(part, "set_enabled", false));
        }

        /// <summary>The survivors' parts of the base items (on the character prefab): the plaster (up to half more damage as
        /// health drops, upgraded a whole more), the slowing of an attacker by half for 2 seconds (4 upgraded), the return of
        /// half the damage taken (all of it upgraded), each on while its item is equipped, and the burger's 2 more maximum health
        /// on each won day (4 upgraded), the pick-up of the medikit spawner's medkits; the pivot and the shape that place the
        /// items' icons over a survivor. An upgraded form's value set on its equip stays with its item, unequipped with it (its
        /// item's unequip switches the part off).</summary>
        static void AddItemParts(GameObject character)
        {
            var kinds = ItemKinds().ToDictionary(i => i.Id);
            BaseItemDefinition Plus(string id) => (BaseItemDefinition)kinds[id].Upgrade;
            Make("ItemFeedbackPivot", character.transform, typeof(ItemWorldSpaceFeedbackPivot));
            var shape = character.AddComponent<CapsuleCollider2D>(); // its centre places the items' icons over it; its circle collides
            shape.offset = new Vector2(0f, 0.3f);
            shape.enabled = false;
            var plaster = Set(character.AddComponent<PlasterLogic>(), "maxDamageFactor", 0.5f);
            EnabledWhileEquipped(plaster, kinds["plaster"]);
            EquipEffect(character, Plus("plaster"), Call(plaster, "IncreaseMaxDamageFactor", 0.5f), Call(plaster, "IncreaseMaxDamageFactor", -0.5f));
            var slow = Set(Set(character.AddComponent<SlowAttackerWhenDamaged>(), "slowPercentage", 0.5f), "slowDuration", 2f);
            EnabledWhileEquipped(Set(slow, "itemRef", kinds["slow_attacker_when_damaged"]), kinds["slow_attacker_when_damaged"]);
            EquipEffect(character, Plus("slow_attacker_when_damaged"), Call(slow, "SetSlowDuration", 4f));
            var damageReturn = Set(Set(character.AddComponent<DamageReturn>(), "returnFactor", 0.5f), "itemRef", kinds["damage_return"]);
            EnabledWhileEquipped(Set(damageReturn, "feedbackShowTime", 1f), kinds["damage_return"]);
            EquipEffect(character, Plus("damage_return"), Call(damageReturn, "set_ReturnFactor", 1f));
            Set(character.AddComponent<LootHandler>(), "enemyLayerMask", (LayerMask)1); // picks up the medikit spawner's medkits
            var burger = character.AddComponent<IncreaseMaxHealthOnWaveWon>();
            EquipEffect(character, kinds["burger"], Call(burger, "SetAmount", 2), Call(burger, "SetAmount", 0));
            EquipEffect(character, Plus("burger"), Call(burger, "SetAmount", 4));
        }

        /// <summary>The base items' effects in the Game scene, once its base, map loot and powers are built: the item feedback
        /// (AddItemFeedback), each item's part under BaseUI with its equip effect, the houses' instant looting and the found
        /// weapons' duplication on their prefabs, the airdrop crates' base item; the dice power's description of the power it
        /// draws, the lasting powers' seconds in the feedback bar.</summary>
        static void AddItemEffects(Inventory weapons)
        {
            AddItemFeedback();
            var kinds = ItemKinds().ToDictionary(i => i.Id);
            var root = GameObject.Find("BaseUI").transform;
            var basicEnergy = Get<EnergyType>(GameObject.Find("BasicEnergyResetter").GetComponent<EnergyResetter>(), "energyType");
            var airstrike = GameObject.Find("Basic/Airstrike").GetComponent<ClickerUsable>();

            // The item's part on its object under BaseUI, set before the object wakes (Wake): at once, or each time the item is
            // equipped (its object active while the item is, or from the first equip on).
            T Part<T>(string id) where T : Component
            {
                var holder = Make("Effect " + id, root);
                holder.SetActive(false);
                return holder.AddComponent<T>();
            }
            void Wake(Component part) => part.gameObject.SetActive(true);
            BaseItemDefinition Plus(string id) => (BaseItemDefinition)kinds[id].Upgrade;
            // The item's equip effect on its own object under BaseUI ("Equip <id>").
            void Equip(BaseItemDefinition item, UnityEvent equipped, UnityEvent unequipped = null)
            {
                var holder = Make("Equip " + item.Id, root);
                holder.SetActive(false);
                EquipEffect(holder, item, equipped, unequipped);
                holder.SetActive(true);
            }
            void ActiveWhileEquipped(Component part, BaseItemDefinition item, bool stays = false) =>
                Equip(item, Call(part.gameObject, "SetActive", true), stays ? null : Call(part.gameObject, "SetActive", false));

            // The food recycler: on each feeding, at a chance of 3 in 10, one more food (two upgraded).
            var recycler = Part<FoodRecycler>("food_recycler");
            Set(Set(Set(recycler, "chanceToRecycle", 30), "itemRef", kinds["food_recycler"]), "feedbackShowTime", 2f);
            Set(recycler, "feedbackDelay", 1f);
            Make("FoodRecycledFeedbackPivot", root, typeof(FoodRecycledFeedbackPivot));
            ActiveWhileEquipped(recycler, kinds["food_recycler"], stays: true);
            Equip(kinds["food_recycler"], Call(recycler, "IncreaseFoodPayout", 1), Call(recycler, "IncreaseFoodPayout", -1));
            Equip(Plus("food_recycler"), Call(recycler, "IncreaseFoodPayout", 1), Call(recycler, "IncreaseFoodPayout", -1));

            // The funnel: a refill more a day for the first power slot (two for the upgraded funnel).
            var refillers = GameObject.Find("BaseUI/PowerSlots").GetComponentsInChildren<EnergyRefiller>();
            Wake(Set(Set(Part<FunnelSystem>("funnel"), "funnelItems", new[] { kinds["funnel"] }), "refillers", refillers));

            // The scissors: a survivor's hit may cut a zombie's health in half, once a zombie (1 in 10, 2 in 10 upgraded).
            var scissors = Set(Set(Part<ScissorsItemLogic>("scissors"), "itemRef", kinds["scissors"]), "feedbackShowTime", 1f);
            Wake(Set(Set(scissors, "standardChance", 0.1f), "upgradeChance", 0.2f));
            Equip(kinds["scissors"], Call(scissors, "ActivateScissors"), Call(scissors, "DeactivateScissors"));
            Equip(Plus("scissors"), Call(scissors, "ActivateScissorsUpgrade"), Call(scissors, "DeactivateScissorsUpgrade"));

            // Healed as the day starts: the whole team at full health (the part has nothing more to give upgraded).
            var heal = Part<HealOnMissionStart>("heal_on_mission_start");
            Wake(heal);
            Equip(kinds["heal_on_mission_start"], Call(heal, "set_IsActive", true), Call(heal, "set_IsActive", false));

            // A level on each won day for the lowest survivor (and the highest, upgraded).
            var levels = Part<IncreaseLevelOnWaveWon>("level_on_wave_won");
            Wake(levels);
            Equip(kinds["level_on_wave_won"], Call(levels, "set_LevelLowest", true), Call(levels, "set_LevelLowest", false));
            Equip(Plus("level_on_wave_won"), Call(levels, "set_LevelHighest", true), Call(levels, "set_LevelHighest", false));

            // Each won day, at a chance of half (always, upgraded), a level for every survivor's weapon (from the first equip on,
            // each won day draws it). An upgraded form's value set on its equip stays with its item (unequipped with it).
            var weaponLevels = Part<IncreaseWeaponLevelOnWaveWon>("weapon_level_on_wave_won");
            ActiveWhileEquipped(weaponLevels, kinds["weapon_level_on_wave_won"], stays: true);
            Equip(kinds["weapon_level_on_wave_won"], Call(weaponLevels, "set_Chance", 0.5f), Call(weaponLevels, "set_Chance", 0f));
            Equip(Plus("weapon_level_on_wave_won"), Call(weaponLevels, "set_Chance", 1f));

            // Three mines (six upgraded) placed on the map as each day starts (the mine power's mine).
            var mine = Get<GameObject>(GameObject.Find("Powers/mine").GetComponent<AtPositionSpawner>(), "prefab");
            var mines = Set(Part<MinePrePlacer>("mine_pre_placer"), "minePrefab", mine);
            Wake(mines);
            Equip(kinds["mine_pre_placer"], Call(mines, "set_AmountToPlace", 3), Call(mines, "set_AmountToPlace", 0));
            Equip(Plus("mine_pre_placer"), Call(mines, "set_AmountToPlace", 6));

            // At nightfall a power slot's refill (two slots' upgraded).
            var nightfall = Set(Part<RefreshPowersOnNightfall>("refresh_powers_on_nightfall"), "slotsToRefresh", 1);
            ActiveWhileEquipped(Set(Set(nightfall, "feedbackItemRef", kinds["refresh_powers_on_nightfall"]), "feedbackDuration", 3f), kinds["refresh_powers_on_nightfall"]);
            Equip(Plus("refresh_powers_on_nightfall"), Call(nightfall, "SetSlotCount", 2), Call(nightfall, "SetSlotCount", 1));

            // The basic powers free for the day's first 10 seconds (15 upgraded, the bar's icon marked), counted in the feedback bar.
            var free = Set(Part<RemoveCostForBeginningOfWave>("remove_cost_for_beginning_of_wave"), "energiesOfUsables", new[] { basicEnergy });
            ActiveWhileEquipped(Set(Set(free, "maxDuration", 10), "itemRef", kinds["remove_cost_for_beginning_of_wave"]), kinds["remove_cost_for_beginning_of_wave"]);
            Equip(Plus("remove_cost_for_beginning_of_wave"), Call(free, "IncreaseMaxDuration", 5), Call(free, "IncreaseMaxDuration", -5));
            Equip(Plus("remove_cost_for_beginning_of_wave"), Call(free, "SetShowUpgradeIcon", true), Call(free, "SetShowUpgradeIcon", false));

            // Each won day, at a chance of half (always, upgraded), a copy of the best weapon no survivor holds.
            var legendary = ScriptableObject.CreateInstance<Rarity>();
            var duplicate = Set(Set(Part<DuplicateWeaponAfterDay>("duplicate_weapon_after_day"), "weaponInventory", weapons), "legendaryRarity", legendary);
            Wake(duplicate);
            Equip(kinds["duplicate_weapon_after_day"], Call(duplicate, "set_Chance", 0.5f), Call(duplicate, "set_Chance", 0f));
            Equip(Plus("duplicate_weapon_after_day"), Call(duplicate, "set_Chance", 1f));

            // The vending machines' prices a quarter lower, their chance to stand on a map half higher (each twice, upgraded).
            foreach (var item in new[] { kinds["vending_machine_price_reducer"], Plus("vending_machine_price_reducer") })
                ActiveWhileEquipped(Set(Part<VendingMachinePriceReducer>(item.Id), "PriceReductionToAdd", 0.25f), item);
            foreach (var item in new[] { kinds["vending_machine_spawn_chance_increaser"], Plus("vending_machine_spawn_chance_increaser") })
                ActiveWhileEquipped(Set(Part<VendingMachineSpawnChanceIncreaser>(item.Id), "chanceToAdd", 0.5f), item);

            // The basic powers cost 30% less (half, upgraded).
            var cooldown = Set(Part<ReduceBasicAbilitiesCooldown>("reduce_basic_abilities_cooldown"), "energiesOfUsables", new[] { basicEnergy });
            Wake(cooldown);
            Equip(kinds["reduce_basic_abilities_cooldown"], Call(cooldown, "IncreaseReduction", 0.3f), Call(cooldown, "IncreaseReduction", -0.3f));
            Equip(Plus("reduce_basic_abilities_cooldown"), Call(cooldown, "IncreaseReduction", 0.2f), Call(cooldown, "IncreaseReduction", -0.2f));

            // A base item found may come upgraded, at a chance of a quarter (half, upgraded; from the first equip on, each item found
            // draws it).
            var upgrader = Set(Set(Part<ItemUpgrader>("item_upgrader"), "itemInventory", BaseItemInventory), "itemRef", kinds["item_upgrader"]);
            ActiveWhileEquipped(Set(upgrader, "feedbackShowTime", 2f), kinds["item_upgrader"], stays: true);
            foreach (var item in new[] { kinds["item_upgrader"], Plus("item_upgrader") })
                Equip(item, Call(upgrader, "AddChance", 25f), Call(upgrader, "AddChance", -25f));

            // The basic airstrike for 5 energy (for 3 upgraded: its own cost changer takes 2 more).
            foreach (var (item, newCost) in new[] { (kinds["cost_changer"], 5), (Plus("cost_changer"), 8) })
            {
                var cost = Set(Set(Part<CostChanger>(item.Id), "usable", airstrike), "newCost", newCost);
                Wake(cost);
                Equip(item, Call(cost, "ChangeCost"), Call(cost, "RevertCost"));
            }

            // The burger's feedback: back at the base, each survivor's rise of maximum health (AddItemParts) over its head.
            var burger = Set(Set(Part<BurgerItemFeedback>("burger"), "initialDelay", 1f), "initialDelayPerSurvivor", 0.2f);
            Set(Set(Set(burger, "delayBetweenFeedbacks", 0.3f), "itemRef", kinds["burger"]), "feedbackShowTime", 2f);
            ActiveWhileEquipped(burger, kinds["burger"]);

            // The calculator: from each day's start, 1% more damage for every 10 kills of the run (upgraded, as much attack speed
            // and precision), shown in the feedback bar and the item's description.
            var kills = Get<RunRater>(RAGameManager.FindInstance(), "runRater").OrderedRatables.OfType<KillRatingPoints>().Single();
            var calculator = Set(Set(Part<CalculatorItemLogic>("calculator"), "ratingReferences", new AbstractRunRatingPoints[] { kills }), "stepSize", 10);
            Set(Set(calculator, "damageBuffPerStep", 0.01f), "apsAndPrecisionBuffPerStep", 0.01f);
            var calculatorFeedback = Set(calculator.gameObject.AddComponent<CalculatorItemFeedback>(), "itemRef", kinds["calculator"]);
            Set(calculatorFeedback, "calcDescription", Get<AbstractDescriptionProvider>(kinds["calculator"], "optionalDescriptionProvider"));
            Set(calculatorFeedback, "calcUpgradeDescription", Get<AbstractDescriptionProvider>(kinds["calculator"].Upgrade, "optionalDescriptionProvider"));
            Wake(calculator);
            Equip(kinds["calculator"], Call(calculator, "ActivateCalculator"), Call(calculator, "DeactivateCalculator"));
            Equip(Plus("calculator"), Call(calculator, "ActivateCalcUpgrade"), Call(calculator, "DeactivateCalcUpgrade"));

            // The domino: each kill 5% more damage for 10 seconds (15 upgraded), up to five, counted in the feedback bar.
            var domino = Set(Set(Part<DominoItemLogic>("domino"), "damageIncreasePerStack", 0.05f), "maxStacks", 5);
            Set(Set(domino, "stackDecayDelay", 10f), "upgradedStackDecayDelay", 15f);
            Set(domino.gameObject.AddComponent<DominoItemFeedback>(), "itemRef", kinds["domino"]);
            Wake(domino);
            Equip(kinds["domino"], Call(domino, "set_IsActive", true), Call(domino, "set_IsActive", false));
            Equip(kinds["domino"], Call(domino, "ActivateDomino"), Call(domino, "DeactivateDomino"));
            Equip(Plus("domino"), Call(domino, "ActivateDominoUpgrade"), Call(domino, "DeactivateDominoUpgrade"));

            // The copycat: each day one of the other items the run has not found acts as if equipped (upgraded, its upgraded form
            // too); its description names it.
            var copycat = Set(Set(Part<CopycatItemLogic>("copycat"), "copyCatItem", kinds["copycat"]), "playerInventory", BaseItemInventory);
            Wake(Set(copycat, "equippablesToChoseFrom", Set(ScriptableObject.CreateInstance<BaseItemList>(), "objects", kinds.Values.ToArray<ScriptableObject>())));
            Equip(kinds["copycat"], Call(copycat, "ActivateCopyCat"), Call(copycat, "DisableCopyCat"));
            Equip(Plus("copycat"), Call(copycat, "ActivateUpgrade"), Call(copycat, "DisableUpgrade"));

            // The map's houses may be looted at once (at a chance of half a house; upgraded, a second looter tries too), the weapons
            // found may lie there twice (half of them; all, upgraded).
            var houses = Object.FindObjectOfType<LootableHouseSpawner>();
            var house = Get<GameObject>(houses, "lootableHousePrefab");
            foreach (var item in new[] { kinds["instant_house_looter"], Plus("instant_house_looter") })
            {
                var looter = Set(house.AddComponent<InstantHouseLooter>(), "chance", 0.5f);
                EquipEffect(house, item, Call(looter, "set_IsActive", true), Call(looter, "set_IsActive", false));
            }
            var drops = Get<WeightedItem[]>(Get<DropableItemsList>(Get<WorldLootCrateSpecification[]>(houses, "worldCrateTypes")[0], "rareList"), "weightedItems");
            foreach (var weapon in drops.Select(d => d.itemPrefab.GetComponent<LootableWeapon>()).Where(w => w != null))
            {
                var duplicator = Set(Set(weapon.gameObject.AddComponent<WeaponDuplicator>(), "chance", 50f), "itemRef", kinds["weapon_duplicator"]);
                EnabledWhileEquipped(Set(duplicator, "feedbackShowTime", 2f), kinds["weapon_duplicator"]);
                EquipEffect(weapon.gameObject, Plus("weapon_duplicator"), Call(duplicator, "set_Chance", 100f));
            }

            // An airdrop crate may hold a base item of the merchant's stock besides its parts (at a chance of 3 in 10).
            var stock = Get<AbstractScriptableObjectList>(MerchantStock, "itemList");
            var pickup = LootPrefab<DropableRareItem>("BaseItem", (drop, _) => Set(Set(Set(drop, "baseEquipables", stock), "inventory", BaseItemInventory), "forcedItems", new BaseItemDefinition[0]));
            var crates = Get<WorldLootCrateSpecification[]>(Object.FindObjectOfType<LootCrateSpawner>(), "worldCrateTypes")[0];
            Set(Set(crates, "rareList", Set(ScriptableObject.CreateInstance<DropableItemsList>(), "weightedItems", new[] { new WeightedItem { itemPrefab = pickup.gameObject, weight = 1 } })), "additionalRareItems", 1);

            // The dice power's description names the power it draws for the day.
            var dice = Power("dice");
            Set(dice, "optionalDescriptionProvider", DiceDescription("powers/dice_description", false));
            Set(dice.Upgrade, "optionalDescriptionProvider", DiceDescription("powers/dice_plus_description", true));
            // The lasting powers (the mega heal, the time stop) count their seconds in the feedback bar.
            foreach (var lasting in Object.FindObjectsOfType<TickingAutoUsable>()) lasting.gameObject.AddComponent<UsableDurationBarFeedback>();
        }

        /// <summary>The medikit spawner, once the survivors' portraits have their heal (AddHud): while it is equipped, each heal
        /// of a survivor has a plane drop a medkit (30 health) near it at a chance of a half (always, upgraded), which a hurt
        /// survivor picks up (the survivors' LootHandler).</summary>
        static void AddMedikitSpawner()
        {
            var item = ItemKinds().Single(i => i.Id == "medikit_spawner");
            var root = GameObject.Find("BaseUI").transform;
            var medkit = Set(Set(ScriptableObject.CreateInstance<UtilityItem>(), "boostAmount", 30), "boostedStats", new[] { StatType.Health });
            var container = EngineLoop.CreatePrefab("MedkitContainer");
            container.AddComponent<CircleCollider2D>().radius = 0.3f;
            var pickup = Set(container.AddComponent<ItemContainer>(), "itemRepresentation", container.AddComponent<SpriteRenderer>());
            Set(Set(pickup, "audioSource", container.AddComponent<AudioSource>()), "pickUpSounds", Sound("pickup"));
            var holder = Make("Effect medikit_spawner", root);
            holder.SetActive(false);
            var spawner = Set(Set(holder.AddComponent<MediKitSpawner>(), "ContainerPrefab", container), "healer", Object.FindObjectOfType<SurvivorHealer>(true));
            Set(Set(Set(spawner, "mediItem", medkit), "chance", 50f), "planeMover", Make("Plane", holder.transform, typeof(PlaneMover)).GetComponent<PlaneMover>());
            Set(Set(Set(spawner, "radius", 1f), "itemRef", item), "feedbackShowTime", 2f);
            var equip = Make("Equip medikit_spawner", root);
            equip.SetActive(false);
            EquipEffect(equip, item, Call(holder, "SetActive", true), Call(holder, "SetActive", false));
            EquipEffect(equip, (BaseItemDefinition)item.Upgrade, Call(spawner, "set_Chance", 100f), Call(spawner, "set_Chance", 50f));
            equip.SetActive(true);
        }

        static DiceDescriptionProvider DiceDescription(string standard, bool upgrade) =>
            Set(Set(Set(Set(ScriptableObject.CreateInstance<DiceDescriptionProvider>(), "standardDescription", standard), "copiedDescriptionWrapper", "powers/dice_copied"),
                "copiedDescriptionColor", Color.yellow), "isForUpgrade", upgrade);

        /// <summary>The item feedback: its manager (icons over the map, from a prefab), its bar under the HUD's canvas (an icon of
        /// each item acting, with its text and the upgrade's mark, from a prefab).</summary>
        static void AddItemFeedback()
        {
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var world = EngineLoop.CreatePrefab("ItemIcon");
            var icon = Set(Set(world.AddComponent<WorldSpaceItemFeedback>(), "spriteRend", world.AddComponent<SpriteRenderer>()), "itemTween", tween);
            Set(icon, "textField", Make("Text", world.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>());
            Set(Make("ItemFeedbackManager", null, typeof(ItemFeedbackManager)).GetComponent<ItemFeedbackManager>(), "worldSpacePrefab", icon);

            var bar = Ui("ItemFeedback", GameObject.Find("Canvas").transform);
            bar.SetActive(false);
            var prefab = EngineLoop.CreatePrefab("ItemFeedbackIcon");
            prefab.AddComponent<RectTransform>();
            var feedback = Set(Set(prefab.AddComponent<BarItemFeedback>(), "image", Ui<Image>("Icon", prefab.transform)), "upgradeIcon", Ui("Upgraded", prefab.transform));
            Set(Set(feedback, "textField", Ui<TextMeshProUGUI>("Text", prefab.transform)), "itemTween", tween);
            var panel = Set(Set(bar.AddComponent<ItemFeedbackPanel>(), "barTween", tween), "barTrans", bar.transform);
            Set(Set(panel, "content", Ui("Content", bar.transform).transform), "prefab", feedback);
            bar.SetActive(true);
        }
    }
}
