/*
 * Draws a spin reward index at random. Each reward is weighted by its configured weight minus the
 * number of times its rewardId has already been drawn, so repeated wins grow less likely. The
 * caller's idToCount map carries those counts from one draw to the next, and every Pick updates
 * it.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SpinService
{
    public class RewardPicker : IRewardPicker
    {
        readonly Dictionary<int, int> indexToWeight = new Dictionary<int, int>();

        public int Pick(IList<SpinReward> rewards, Dictionary<int, int> idToCount)
        {
            indexToWeight.Clear();
            int totalWeight = FillWeightDictionaryAndGetTotalWeight(rewards, idToCount, indexToWeight);
            int rewardIndex = FindRewardIndex(rewards, idToCount, indexToWeight, totalWeight);
            SaveDrawnReward(rewards, idToCount, rewardIndex);

            return rewardIndex;
        }

        private int FillWeightDictionaryAndGetTotalWeight(IList<SpinReward> rewards, Dictionary<int, int> idToCount, Dictionary<int, int> indexToWeight)
        {
            int totalWeight = 0;
            for(int i = 0; i < rewards.Count; i++)
            {
                int count = 0;
                idToCount.TryGetValue(rewards[i].rewardId, out count);

                // Example: weights A=3 and B=1, with A drawn twice, give A=1, B=1 and a total of
                // 2. Rewards whose weight falls to zero or below get no entry, so
                // SelectRandomIndex cannot choose them.
                int weight = rewards[i].weight - count;
                if(weight > 0)
                    indexToWeight.Add(i, weight);

                totalWeight += weight;
            }
            return totalWeight;
        }

        private int FindRewardIndex(IList<SpinReward> rewards, Dictionary<int, int> idToCount, Dictionary<int, int> indexToWeight, int totalWeight)
        {
            int rewardIndex;
            if(totalWeight > 0)
                rewardIndex = SelectRandomIndex(totalWeight, indexToWeight);
            else
            {
                // When no weight is left, the draw counts are cleared, which starts a fresh cycle,
                // and the index is chosen uniformly.
                idToCount.Clear();
                rewardIndex = UnityEngine.Random.Range(0, rewards.Count);
            }

            return rewardIndex;
        }

        private void SaveDrawnReward(IList<SpinReward> rewards, Dictionary<int, int> idToCount, int rewardIndex)
        {
            int rewardId = rewards[rewardIndex].rewardId;
            if(idToCount.ContainsKey(rewardId))
                idToCount[rewardId] += 1;
            else
                idToCount.Add(rewardId, 1);
        }

        private int SelectRandomIndex(int totalWeight, Dictionary<int, int> indexToWeight)
        {
            // Random.Range with int bounds excludes the maximum, so index runs from 1 to
            // totalWeight. Subtracting each weight in turn stops at the entry whose share covers
            // that index.
            int index = UnityEngine.Random.Range(1, totalWeight + 1);
            foreach(var pair in indexToWeight)
            {
                index -= pair.Value;
                if(index <= 0)
                    return pair.Key;
            }

            return -1;
        }
    }
}
