/*
 * Chooses which searchable containers can hold loot for a wave and fills them with currency
 * prefabs. Setup resets every container, reorders them with MapRelatedShuffle and keeps a fraction
 * of them. Winning a wave clears IsSetup, so Setup is expected again before the next
 * DistributeItems.
 */
using System.Linq;
using UnityEngine;

public class SearchableContainerManager : MonoBehaviour {
	private SearchableContainer[] availableContainers;

	public bool IsSetup { get; private set; }

	private RAGameManager gameManager;

	private void Start() {
		gameManager = RAGameManager.FindInstance();
		gameManager.WaveWon += OnWaveWon;
	}

	private void OnDestroy() {
		if (gameManager != null) {
			gameManager.WaveWon -= OnWaveWon;
		}
	}

	private void OnWaveWon(int num) {
		IsSetup = false;
	}

	public void Setup(float usedPercent) {
		var allContainers = FindObjectsOfType<SearchableContainer>().ToArray();
		foreach (var container in allContainers) {
			container.SetupForWave();
		}
		allContainers.MapRelatedShuffle();
		// With 20 containers and usedPercent 0.6, the first 12 are kept; the cast truncates.
		availableContainers = allContainers.Take((int) (allContainers.Length * usedPercent)).ToArray();
		IsSetup = true;
	}

	public void DistributeItems(int amount, AbstractCurrencyLoot[] prefabs) {
		if (availableContainers.Length == 0) {
			return;
		}
		var distributedContainers = new System.Collections.Generic.HashSet<SearchableContainer>();
		availableContainers = availableContainers.Where(c => c != null && !c.Equals(null)).ToArray();
		// Items go only into the first max(amount / 2, 5) live containers, so amount 4 uses 5 and
		// amount 20 uses 10. One container can receive several prefabs.
		var searchSpace = availableContainers.Take(Mathf.Max(amount / 2, 5)).ToArray();
		for (var i = 0; i < amount; i++) {
			var co = searchSpace[MapGeneration.MapGeneratorRandomInstance.Next(0, searchSpace.Length)];
			var aln = prefabs[MapGeneration.MapGeneratorRandomInstance.Next(0, prefabs.Length)];
			co.ContainedPrefabs = new System.Collections.Generic.List<GameObject>(co.ContainedPrefabs) {aln.gameObject}.ToArray();
			co.FillSetup();
			distributedContainers.Add(co);
		}
	}
}
