/*
 * Destroys its own GameObject once the MapGenerationCoordinator singleton raises MapDoneLoading.
 * Start subscribes, and both the handler and OnDestroy unsubscribe, so the coordinator keeps no
 * handler for a destroyed object.
 */
using UnityEngine;

namespace MapGeneration
{
    public class AutoDestructAfterMapGen : MonoBehaviour
    {
        private bool destroying = false;
        private GameObject myGO;
        private MapGenerationCoordinator mapGen;

        private void Start()
        {
            myGO = gameObject;
            mapGen = GameObjectSingleton<MapGenerationCoordinator>.Instance;
            mapGen.MapDoneLoading += autoDestruct;
        }

        private void autoDestruct()
        {
            //we may have been destroyed between start and signalling
            if(myGO == null)
                return;
            
            // don't call twice
            if(destroying)
                return;
            // Set before Destroy so that a second signal arriving before destruction completes
            // returns early.
            destroying = true;
            if(mapGen != null)
                mapGen.MapDoneLoading -= autoDestruct;
            Destroy(myGO);
        }

        private void OnDestroy()
        {
            if (mapGen != null)
                mapGen.MapDoneLoading -= autoDestruct;
        }
    }
}
