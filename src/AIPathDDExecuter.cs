/*
 * A scene singleton that calls OnUpdate on every registered AIBaseDD from its single Update.
 */
using System.Collections.Generic;
using Pathfinding;

public class AIPathDDExecuter : GameObjectSingleton<AIPathDDExecuter>
{
    /// <summary>
    /// The list is presized for 500 entries.
    /// </summary>
    readonly private List<AIBaseDD> aiPathDDs = new List<AIBaseDD>(500);
    protected override bool dontDestroyOnLoad => false;

    public void Register(AIBaseDD pathDD)
    {
        aiPathDDs.Add(pathDD);
    }

    public void Deregister(AIBaseDD pathDD)
    {
        aiPathDDs.Remove(pathDD);
    }

    public void Update()
    {
        // The count is read once, so entries registered during the loop are not updated until the
        // next frame.
        for (int i = 0, max = aiPathDDs.Count; i < max; i++)
        {
            aiPathDDs[i].OnUpdate();
        }
    }
}
