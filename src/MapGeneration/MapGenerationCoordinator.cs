/*
 * Drives one map build from start to finish. GenerateMap sizes the spawn parent at random, builds
 * weighted generator lists for each priority level, and hands the whole block grid to
 * delegateToSubGenerator. That method lets shuffled generators claim a section or split it into
 * smaller ones, recursively. After the top-level section completes, SubGenerationProgressStatus
 * takes over: postProcessing marks the entry and spawn points and enables the post-processing
 * behaviours, and finalize runs once those report done. GenerateMap changes the physics contact
 * offset, the spawn parent scale and IsMapLoading, and only finalize puts them back, so the two
 * calls must pair up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Rendering;


namespace MapGeneration 
{
    public class MapGenerationCoordinator : GameObjectSingleton<MapGenerationCoordinator>
    {
        /// <summary>
        /// One list per priority level, and index 0 is tried first. Each generator is already
        /// wrapped by its decorator chain and appears as many times as its weight. initialize
        /// rebuilds it on every GenerateMap.
        /// </summary>
        private List<IMapChunkGenerator>[] configuredPriorityArray;
        [SerializeField] private bool debugMode;
        [SerializeField] private SpriteRenderer debugRenderer;

        [SerializeField] private GameObject entryPointPrefab;
        [SerializeField] private float finalScaling;
        /// <summary>
        /// GenerateMap saves Physics2D.defaultContactOffset here, and finalize writes it back.
        /// </summary>
        private float originalContactOffset;
        /// <summary>
        /// World position of the spawn parent when it is enabled; finalize re-anchors the scaled
        /// map from this point.
        /// </summary>
        private Vector3 originalPosition;

        [SerializeField] private LayerMask placementLayerMask;
        [SerializeField] private MonoBehaviour[] postProcessingGenerators;
        [SerializeField] private MapGenerationSettings settings;

        [SerializeField] private string seed;

        protected override bool dontDestroyOnLoad { get { return false; } }

        /// <summary>
        /// An empty string seeds from the clock; any other value must parse as an int, or int.Parse
        /// throws. Either way the shared generator is recreated, so the random sequence restarts
        /// from the new seed.
        /// </summary>
        public string Seed { get { return seed; } set { seed = value; MapGeneratorRandomInstance.InitState(seed == string.Empty ? (int)(DateTime.UtcNow.Ticks % int.MaxValue) : int.Parse(seed)); } }
        public LayerMask PlacementLayerMask { get { return placementLayerMask; } }
        public RectTransform SpawnParent { get; private set; }
        public Transform SurvivorSpawnPoint { get; private set; }
        
        public MapGenerationSettings Settings { get => settings; set => settings = value; }

        public bool IsMapLoading { get; set; }

        public event Action<Transform[]> ZombieSpawnsDetermined;
        public event Action<Transform> SurvivorSpawnDetermined;
        public event Action MapDoneLoading;
        public event Action<Bounds> MapResized;

        public event Action StartingMapGeneration;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // The cast needs this object to carry a RectTransform, because SetSize and the bounds
            // helpers used later depend on it.
            SpawnParent = (RectTransform) transform;
            originalPosition = SpawnParent.position;
        }

        [Button]
        public void GenerateMap(Action callback)
        {
            IsMapLoading = true;
            StartingMapGeneration?.Invoke();
            // Colliders use the near-zero offset for the whole build, including the placement
            // overlap checks; finalize restores the saved value.
            originalContactOffset = Physics2D.defaultContactOffset;
            Physics2D.defaultContactOffset = 0.0000000001f;
            // Scale goes back to 1 so that sizes are set in unscaled units; finalize then applies
            // finalScaling.
            SpawnParent.localScale = Vector2.one;
            
            // Destroys the old map immediately, so its children are gone before the new layout is
            // written in the same frame.
            CleanupOldMap(true);
            
            // Random dimensions in map units; SetSize converts them to Unity units.
            int width = MapGeneratorRandomInstance.Next(Settings.minWidth, Settings.maxWidth  + 1);
            int height = MapGeneratorRandomInstance.Next(Settings.minHeight, Settings.maxHeight + 1);
            SpawnParent.SetSize(new Vector2(width, height) * GenerationUtil.MapUnitsToUnityUnits);

            
            // These behaviours stay off until postProcessing turns them on, after the main
            // generation has completed.
            foreach (var postProcessingGenerator in postProcessingGenerators)
            {
                postProcessingGenerator.enabled = false;
            }
            
            initialize(Settings.priorityLevels);
            var totalSection = new Rect(0, 0, width, height);
            var mapBlocks = GenerationUtil.initializeBlockArray(width, height);

            CompositePrefabCoordinator.Initialize();
            delegateToSubGenerator(totalSection, mapBlocks, (msg) =>
            {
                // This subscribes only once the top-level section completes. GenerationCompleted
                // events raised earlier, when sub-generators finish mid-build, therefore do not
                // start post-processing.
                SubGenerationProgressStatus.GenerationCompleted += postProcessing;
                // If no sub-generator is registered, nothing would call Unregister. The null
                // unregister one frame later raises GenerationCompleted whenever the list is
                // empty.
                StartCoroutine(delayedNoSubGenUnregisterFix());
                callback?.Invoke();
            });
           

            // The texture shows the block array as it stands when delegateToSubGenerator returns.
            if (debugMode && debugRenderer != null)
            {
                var texture = GenerationUtil.writeMapToTexture(mapBlocks);

                texture.Apply();

                var mapSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height),
                    Vector2.one / 2f);
                debugRenderer.sprite = mapSprite;
            }

        }

        
        public void CleanupOldMap(bool Immediate = false)
        {
            // The children are copied into a list first, so destroying them does not disturb the
            // enumeration. Destroy defers removal to the end of the frame, while DestroyImmediate
            // removes them at once.
            SpawnParent.Cast<Transform>().ToList().ForEach(o =>
            {
                if (Immediate) DestroyImmediate(o.gameObject);
                else Destroy(o.gameObject);
            });
        }

        private IEnumerator delayedNoSubGenUnregisterFix()
        {
            yield return null;
            SubGenerationProgressStatus.Unregister(null);
        }
        
        
        /// <summary>
        /// Each pairing's generator is wrapped by its decorators in chain order, and each
        /// InitializeState receives the previous result. The wrapped instance is then added weight
        /// times. For example, weight 3 gives three entries of the same object, so after a shuffle
        /// it is more likely to come first; weight 0 leaves it out.
        /// </summary>
        private void initialize(PriorityLevel[] priorityLevels)
        {
            configuredPriorityArray = new List<IMapChunkGenerator>[priorityLevels.Length];
            for (var i = 0; i < priorityLevels.Length; i++)
            {
                configuredPriorityArray[i] = new List<IMapChunkGenerator>();
                foreach (var pairing in priorityLevels[i].generatorConfigurations)
                {
                    IMapChunkGenerator generator = pairing.generator;
                    foreach (var decoratorConfiguration in pairing.decoratorChain)
                    {
                        var setupParameters = new Dictionary<string, object>();
                        foreach (var stringIntPair in decoratorConfiguration.setupParameters)
                        {
                            // Add throws on a repeated key, so each decorator's parameter names
                            // must be unique.
                            setupParameters.Add(stringIntPair.key, stringIntPair.value);
                        }

                        generator = decoratorConfiguration.decorator.InitializeState(generator, setupParameters);
                    }

                    for (var j = 0; j < pairing.weight; j++)
                    {
                        configuredPriorityArray[i].Add(generator);
                    }
                }
            }
        }

        /// <summary>
        /// Levels are tried in order, and within a level the shuffled list is walked. The first
        /// generator whose SupportsRect accepts the section gets it. complete finishes the section.
        /// subDivision recurses into every returned section and accepts the result only if none of
        /// them fails; otherwise it undoes its work and moves on. failed also moves on. If every
        /// level is exhausted, failed is reported both through the callback and as the return
        /// value.
        /// </summary>
        private GeneratorMessage delegateToSubGenerator(Rect section, int[][] map, Action<GeneratorMessage> callback)
        {
            //Reshuffle each generator priority level
            foreach (var genList in configuredPriorityArray) genList.MapRelatedShuffle();

            //Get generator for section
            var done = false;
            foreach (var genList in configuredPriorityArray)
            {
                foreach (var gen in genList)
                {
                    //Gen section
                    if (!gen.SupportsRect(section, new Vector2(map.Length,map[0].Length)))
                        continue;
                    var answered = false;
                    // A generator may call back synchronously, which sets answered before Generate
                    // returns, or it may call back later.
                    gen.Generate(section, map, msg =>
                        {
                            answered = true;
                            switch (msg.code)
                            {
                                case GenerationCompletionCode.subDivision:
                                    var successful = true;
                                    // The sub-sections are filled in random order.
                                    msg.data.MapRelatedShuffle();
                                    foreach (var actualSection in msg.data)
                                        //If one of the sections failed to be generated, abort the generation
                                        delegateToSubGenerator(actualSection, map, subMes =>
                                        {
                                            if (subMes.code == GenerationCompletionCode.failed)
                                                successful = false;
                                        });
                                    // After a failure, done stays false and the loop goes on to
                                    // the next generator. That may be another weighted copy of
                                    // this same generator.
                                    if (!successful)
                                        gen.UndoGeneration(section, map);
                                    else
                                    {
                                        done = true;
                                        callback(new GeneratorMessage(GenerationCompletionCode.complete, null));
                                    }

                                    break;
                                case GenerationCompletionCode.complete:
                                    done = true;
                                    callback(msg);
                                    break;
                                case GenerationCompletionCode.failed:
                                    break;
                            }
                        });
                    //done, or still running: an asynchronous generator reports through the callback itself
                    if (done || !answered) return new GeneratorMessage(GenerationCompletionCode.complete, null);
                }
            }


            // Reached only when every generator at every level declined or failed. A parent
            // subdivision sees this failure and undoes its own work.
            callback(new GeneratorMessage(GenerationCompletionCode.failed, null));
            return new GeneratorMessage(GenerationCompletionCode.failed, null);
        }


        private void postProcessing()
        {
            Debug.Log("post processing");
            // Unsubscribing first means the GenerationCompleted raised when the post-processing
            // generators finish calls only finalize.
            SubGenerationProgressStatus.GenerationCompleted -= postProcessing;

            markEntryPoints();
            // With post-processing behaviours present, finalize waits for the next
            // GenerationCompleted. Enabling them runs their OnEnable, and any that register there
            // hold finalize back until they unregister.
            if (postProcessingGenerators.Length != 0)
            {
                SubGenerationProgressStatus.GenerationCompleted += finalize;
                foreach (var postProcessingGenerator in postProcessingGenerators)
                {
                    postProcessingGenerator.enabled = true;
                }
            }
            else
            {
                finalize();
            }
        }
        private void finalize()
        {
            Debug.Log("finalizing");
            if (postProcessingGenerators.Length != 0)
            {
                SubGenerationProgressStatus.GenerationCompleted -= finalize;
            }
            cleanup();
            // Scale and position are set after cleanup. The position is the saved origin plus the
            // offset from GetTranslationToTopLeftPivot, which is computed at the final scale.
            SpawnParent.localScale = Vector2.one * finalScaling;
            SpawnParent.position = (Vector2)originalPosition + SpawnParent.GetTranslationToTopLeftPivot();
            Physics2D.defaultContactOffset = originalContactOffset;
            // Listeners receive the bounds after the map has been scaled and moved.
            MapResized?.Invoke(SpawnParent.GetWorldBounds());
            IsMapLoading = false;
            MapDoneLoading?.Invoke();
        }

        public Bounds MapBounds => SpawnParent.GetWorldBounds();

        private void cleanup()
        {
           
            // Construction colliders serve only the overlap tests during placement, so they are
            // removed here.
            GetComponentsInChildren<Transform>()
                .Where(c => c.name == GenerationUtil.constructionColliderName).ToList()
                .ForEach(c => Destroy(c.gameObject));
            
            GetComponentsInChildren<SpriteRenderer>().Where(s =>
                {
                    var component = s.GetComponent<PerspectiveSortOrder>();
                    

                
                    // Only fully transparent renderers are removed, and never the spawn parent's
                    // own. Destroy on a SpriteRenderer removes that component, not its GameObject,
                    // and the PerspectiveSortOrder on the same object is removed with it.
                    var shouldDestroy = s.color.a == 0f && s.transform != SpawnParent;
                    if (component != null && shouldDestroy) Destroy(component);
                    return shouldDestroy;
                })
                .ToList()
                .ForEach(Destroy);
        }

        /// <summary>
        /// A playable tile counts as an edge when any of its connections leads to no tile or to a
        /// non-playable one; the SpawnPoints under such tiles become entry points. After the points
        /// near the border are dropped, one survivor spawn is picked, and every other point becomes
        /// a zombie spawn.
        /// </summary>
        private void markEntryPoints()
        {
            var tileMap = SingletonLookup.Instance.InstanceOfType<TileMapGenerator>();
            var entryPoints = new List<SpawnPoint>();
            var playableTiles = tileMap.PlayableTiles;
            foreach (var defaultTile in playableTiles)
            {
                var connections = defaultTile.Connections;
                var shouldMark = false;
                if (connections.Count > 0)
                {
                    foreach (var connection in connections)
                    {
                        if (connection.ConnectedTile == null || !playableTiles.Contains(connection.ConnectedTile))
                        {
                            shouldMark = true;
                        }
                    }
                }

                if (shouldMark)
                {
                    var components = defaultTile.Representation.GetComponentsInChildren<SpawnPoint>();
                    entryPoints.AddRange(components);
                }
            }
            //Close to border spawn filter
            entryPoints = entryPoints.Where(t => !tileMap.IsContainedWithinBorder(t.transform, 0.25f)).ToList();
            
            // allFreeSpawns is a copy, so removing the survivor spawn from it later leaves
            // entryPoints unchanged.
            var allFreeSpawns = entryPoints.ToList();
            
            var noZombieOnlySpawns = entryPoints.Where(t => !t.OnlyForZombies).ToList();

            
            SpawnPoint targetSpawn = null;
            // The survivor choice falls back in steps: first a priority spawn that is not
            // zombie-only, then any spawn that is not zombie-only, then any spawn at all.
            var prioritySpawns = noZombieOnlySpawns.Where(t => t.PrioritySpawnPoint).ToList();
            if (prioritySpawns.Count > 0)
            {
                targetSpawn = prioritySpawns[MapGeneratorRandomInstance.Next(0, prioritySpawns.Count)];
            }
            else
            {
                var survivorSpawns = noZombieOnlySpawns.Count > 0 ? noZombieOnlySpawns : allFreeSpawns;
                targetSpawn = survivorSpawns[MapGeneratorRandomInstance.Next(0, survivorSpawns.Count)];
            }

            
            SurvivorSpawnPoint = targetSpawn.transform;
            SurvivorSpawnDetermined?.Invoke(SurvivorSpawnPoint);

            // Every point except the survivor one, zombie-only points included, is pushed back and
            // reported as a zombie spawn.
            allFreeSpawns.Remove(targetSpawn);
            foreach (var spawnPoint in allFreeSpawns)
            {
                spawnPoint.PushBackwards(zombieSpawnOffset);
            }
            
            var zombieSpawns = allFreeSpawns.Select(t => t.transform).ToArray();
            ZombieSpawnsDetermined?.Invoke(zombieSpawns);

        }

        /// <summary>
        /// Distance passed to PushBackwards for each zombie spawn point.
        /// </summary>
        [SerializeField] private float zombieSpawnOffset = 1.28f;
    }
}
