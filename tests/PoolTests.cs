/*
 * Checks the layout of ObjectPool.BlockPool against the current DifficultyLevel once play starts.
 * Slot 0 holds the initial block, then there is one slot per phase, then the ending block, and the
 * last slot holds connectors. For example, three phases give 3 + 3 = 6 lists.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PoolTests : World
	{
		[Fact]
		public void PoolHoldsInitialPhasesEndingAndConnectorsAsLevelManagerReadsThem()
		{
			BootToMenu();
			Host.Tap();
			Host.Wait(0.5f);
			DifficultyLevel level = LevelManager.Instance.CurrentDifLvl;
			List<List<GameObject>> pool = ObjectPool.Instance.BlockPool;
			Assert.Equal(level.phases.Length + 3, pool.Count);
			for (int p = 0; p < level.phases.Length; p++)
				Assert.Equal(level.phases[p].levelBlocks.Length, pool[p + 1].Count);
			// Instantiated objects get a suffix after the prefab name, so only the start of the
			// name is compared.
			Assert.StartsWith(level.endingBlock.name, pool[pool.Count - 2][0].name);
			// the initial block was taken, one connector used and the last one kept
			Assert.Empty(pool[0]);
			Assert.Equal(level.phaseConnectors.Length - 1, pool[pool.Count - 1].Count);
		}
	}
}
