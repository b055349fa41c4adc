// Jobs J20, J21, J22: powers used on the map, the vending machine, the day's objectives.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerTests
{
    static ClickerUsable airstrike;

    /// <summary>A fresh session in the Game scene with the arena, the truck, the basic powers and one survivor; its day
    /// begun and the team let out of the truck. Before the day begins, <paramref name="beforeDay"/> adds its pieces.</summary>
    static (CharacterBehaviour survivor, StupidEnemy zombie) Enter(int seed, System.Action beforeDay = null)
    {
        World.Fresh();
        RunStateFactory.InjectInstance(Host.Scenes.Set(new RunState(seed), "characters", new Character[0]));
        World.Load(Host.Scenes.Game);
        var zombie = Host.Scenes.Fight();
        var truck = Host.Scenes.AddTruck();
        airstrike = Host.Scenes.AddBasicPowers();
        beforeDay?.Invoke();
        var survivor = new GameObject("Survivor", typeof(AIPathDDFast)).AddComponent<CharacterBehaviour>();
        survivor.gameObject.AddComponent<FleeToBaseHandler>();
        survivor.AssignCharacter(new Character(new CharacterStats(10, 1, 1, 1, 1), null));

        var game = RAGameManager.FindInstance();
        bool ready = false;
        Object.FindObjectOfType<MapGeneration.MapGenerationCoordinator>().MapResized += b => ready = true;
        game.StartSpecificMission(game.GetAvailableMissions()[0]);
        for (int i = 0; i < 600 && !ready; i++) EngineLoop.Step(1f / 60f);
        Assert.True(game.WaveInfo.IsWaveRunning);
        truck.LoadOutCharacters(); // as the truck does on arriving at the map
        EngineLoop.Run(1f);
        return (survivor, zombie);
    }

    /// <summary>The player's right click on the map at this world position.</summary>
    static void RightClickAt(Vector3 world)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        Input.SetMouseButton(1, true);
        EngineLoop.Step(1f / 60f);
        Input.SetMouseButton(1, false);
        EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void J20_UseAPower()
    {
        var (_, prefab) = Enter(2);
        var energy = (EnergyType)airstrike.TokenType;
        Assert.Equal(10, energy.AvailableTokens);
        var zombie = Object.Instantiate(prefab, new Vector3(3f, 2f, 0f), Quaternion.identity);
        EngineLoop.Step(1f / 60f);

        RightClickAt(zombie.Position); // no power selected: the click does nothing
        Assert.Equal(10, energy.AvailableTokens);

        Object.FindObjectOfType<UsableToggleGenerator>().GetComponentInChildren<Toggle>().Press();
        Assert.Same(airstrike, Object.FindObjectOfType<UsableManager>().CurrentActiveUsable);
        RightClickAt(zombie.Position);
        Assert.Equal(0, energy.AvailableTokens);
        EngineLoop.Run(1f);
        Assert.True(zombie.IsCompletelyDamaged);

        EngineLoop.Run(2f);
        Assert.InRange(energy.AvailableTokens, 2, 3);
        int refused = 0;
        airstrike.OnNotEnoughEnergy += () => refused++;
        RightClickAt(Vector3.zero);
        Assert.Equal(1, refused);
        EngineLoop.Run(10f);
        Assert.Equal(10, energy.AvailableTokens);
    }

    [Fact]
    public void J20_SpecialPowerRefillsOnceADay()
    {
        SpecialPowerDefinition power = null;
        PowerSlot slot = null;
        var (survivor, _) = Enter(3, () =>
        {
            power = Host.Scenes.AddPowerSlot();
            slot = GameObjectSingleton<SpecialPowerSlotManager>.Instance.Slots.Single();
            slot.Equip(power); // as the base's power inventory does
        });
        var heal = (TickingAutoUsable)slot.MyUsable;
        var energy = slot.EnergyTypeToUse;
        Assert.Equal(10, energy.MaxAmount);
        Assert.Equal(10, power.AvailableTokens);
        var stats = survivor.Character.Stats;
        stats.SetCurrentHealth(1);
        var manager = Object.FindObjectOfType<UsableManager>();

        manager.ActivateUsable(heal); // the slot's portrait toggle
        EngineLoop.Run(0.5f);
        Assert.Equal(8, energy.AvailableTokens);
        Assert.Equal(6f, stats.CurrentHealth);
        EngineLoop.Run(5f); // five ticks empty the slot; the day's one refill fills it again
        Assert.Equal(10, energy.AvailableTokens);
        Assert.Equal((float)stats.MaxHealth, stats.CurrentHealth);

        manager.ActivateUsable(heal);
        EngineLoop.Run(6f);
        Assert.Equal(0, energy.AvailableTokens);
        int refused = 0;
        heal.OnNotEnoughEnergy += () => refused++;
        manager.ActivateUsable(heal);
        Assert.Equal(1, refused);
    }
}
