/*
 * Test helper that hands the player random collection elements as bonuses through BonusManager,
 * one at a time, after game initialization.
 */
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.library;
using EcoFarm.Core;
using UnityEngine;

namespace EcoFarm.Tests
{
    public class TestCollectionTray : Singleton<TestCollectionTray>
    {
        public void OnGameInitialized()
        {
            Debug.Log("Test collection tray");
            // Runs 100 times with a random pause of 1 to 10 seconds between bonuses.
            StartCoroutine(GenerateCollectionBonusRandomImpl());
        }

        System.Collections.IEnumerator GenerateCollectionBonusContinousImpl(int cnt = 100, float delay = 1f)
        {
            for (int i = 0; i < cnt; ++i)
            {                
                GenerateCollectionBonus();
                yield return new WaitForSeconds(delay);
            }
        }

        System.Collections.IEnumerator GenerateCollectionBonusRandomImpl(int cnt = 100, float minDelay = 1f, float maxDelay = 10f)
        {
            for (int i = 0; i < cnt; ++i)
            {
                GenerateCollectionBonus();
                yield return new WaitForSeconds(UnityEngine.Random.Range(minDelay, maxDelay));
            }
        }


        void GenerateCollectionBonus()
        {
            List<LibraryItem> allCollections = Library.instance.collections.args;
            // Only the first tenth of the collection list is sampled: with 50 collections, the
            // index runs from 0 to 5.
            LibraryItem rndCollection = allCollections[Mathf.FloorToInt(UnityEngine.Random.value * allCollections.Count / 10f)];            
            // Picks one of the collection's first five elements, index 0 to 4 for random values
            // below 1.
            int rndIndex = Mathf.FloorToInt(UnityEngine.Random.value * 5f);
            string bonusId = rndCollection.collectionData.elements.args[rndIndex];
            // Grants one unit at position zero.
            Singleton<BonusManager>.Instance.GenerateBonusFromGUI(bonusId, 1, Vector2.zero);
        }
    }
}
