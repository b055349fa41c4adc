/*
 * The first machine of a factory chain: it sends a new item down its conveyor every interval until
 * the chain is shut down. StopMachine stops it and every stoppable machine the chain passes through.
 */
using System.Collections.Generic;
using UnityEngine;

public class FactoryChainGenerator : AbstractFactoryConveyorMachine
{
    [SerializeField] private FactoryItem itemPrefab;

    [SerializeField] private float sendInterval = 2f;

    private float nextSendTime;
    private bool stopped;

    private void Update()
    {
        if (stopped || itemPrefab == null || destination == null || Time.time < nextSendTime)
        {
            return;
        }

        nextSendTime = Time.time + sendInterval;
        SendItem(itemPrefab);
    }

    public void StopMachine()
    {
        stopped = true;
        var visited = new HashSet<AbstractFactoryMachine>();
        AbstractFactoryMachine machine = this;
        while (machine != null && visited.Add(machine))
        {
            foreach (var stoppable in machine.GetComponentsInChildren<IMachineStoppableComponent>())
            {
                stoppable.Stop();
            }

            machine = (machine as AbstractFactoryConveyorMachine)?.Destination;
        }
    }
}
