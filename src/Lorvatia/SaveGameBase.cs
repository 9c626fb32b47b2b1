/*
 * Holds a player's saved state: placed grid elements, an inventory of owned construct elements, a
 * spendable thaler balance per type, and counters read by achievements. Most methods scan a small
 * list for the first entry whose id or enum matches, then update it or append a new entry when
 * none is found. Construction queries combine inventory and grid, so an element counts as
 * available only for the copies not already placed in a grid cell or decoration. Writing stored
 * thaler publishes a ThalerAmountChangedMessage through the EventAggregator singleton, and
 * PayWithThaler reaches that write through HasEnoughThaler and SetThalerAmountForStorage.
 */
using System;
using Assets.Scripts.EventMessages;
using Assets.Scripts.Modules.Logic;
using Assets.UnityLib.EventAggregator;
using Lorvatia.Configuration;
using Lorvatia.Module;
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia
{
    public abstract class SaveGameBase
    {
        /// <summary>
        /// Placed elements; the inventory queries subtract one available copy for each cell or
        /// decoration whose id matches an inventory entry.
        /// </summary>
        public Grid grid = new Grid();
        /// <summary>
        /// Total owned copies per construct element id, including copies currently placed on the
        /// grid; additions through AddConstructElementToInventory merge into an existing entry with
        /// the same id.
        /// </summary>
        public List<ConstructElementAmount> inventory =  new List<ConstructElementAmount>();
        /// <summary>
        /// Spendable balance per thaler type, read and written through the Storage methods below.
        /// </summary>
        public List<ThalerMapping> thalerStorage = new List<ThalerMapping>();


        public int modulesCompletedForAchievements;
        public List<ThalerMapping> thalerAmountsForAchievements = new List<ThalerMapping>();
        public List<DateTime> timeStampsForAchievements = new List<DateTime>(); // this list stores the last completed levels
        public List<DifficultyCompletionsMapping> gamesCompletedPerDifficulty = new List<DifficultyCompletionsMapping>();

        public float timeInParentalControlScreen;

        public bool showedRatingScreen;

        protected SaveGameBase()
        {
        }

        /// <summary>
        /// Ignores negative ids and non-positive amounts. Otherwise it adds to the first entry with
        /// the same id or appends a new one; for example, adding 2 of id 5 when 1 of id 5 is held
        /// leaves a single entry with 3.
        /// </summary>
        public void AddConstructElementToInventory(int id, int amount = 1)
        {
            if (id < 0 || amount <= 0)
                return;

            foreach (var holdingCE in inventory)
            {
                if (holdingCE.constructElementId == id)
                {
                    holdingCE.amount += amount;
                    // Zeroing amount marks the merge as done, so the append below is skipped.
                    amount = 0;
                    break;
                }
            }

            if (amount > 0)
            {
                // The Building does not exist in the inventory, therefore we need to create a new entry.
                var holdingCE = new ConstructElementAmount();
                holdingCE.constructElementId = id;
                holdingCE.amount = amount;
                inventory.Add(holdingCE);
            }
        }

        //------------ Achievements -------------

        private void DebugAddAchievementData()
        {
            // Fills the achievement data with sample values: random amounts for the thaler values
            // cast from 1 to 4, a random module count and fixed timestamps.
            for (int i = 1; i < 5; ++i)
            {
                var mapping = new ThalerMapping();
                mapping.thaler = (AchievementThaler) i;
                mapping.amount = UnityEngine.Random.Range(0, 9);
                thalerAmountsForAchievements.Add(mapping);
            }

            modulesCompletedForAchievements = UnityEngine.Random.Range(0, 7);
            timeStampsForAchievements.Add(new DateTime(2016, 4, 24, 15, 54, 21));
            timeStampsForAchievements.Add(new DateTime(2016, 4, 25, 15, 20, 23));
            timeStampsForAchievements.Add(new DateTime(2016, 4, 23, 16, 25, 48));
            timeStampsForAchievements.Add(new DateTime(2016, 3, 10, 16, 25, 48));
            timeStampsForAchievements.Add(new DateTime(2016, 3, 25, 16, 25, 48));
        }

        #region Getter / Setter for achievement data

        /// <summary>
        /// Returns the live list, so changes made by the caller alter the save directly.
        /// </summary>
        public List<ThalerMapping> GetThalerAmountsForAchievements()
        {
            return thalerAmountsForAchievements;
        }

        /// <summary>
        /// Returns the amount of the first matching entry, or 0 when the thaler type has no entry
        /// yet.
        /// </summary>
        public int GetThalerAmountsForAchievements(AchievementThaler thaler)
        {
            var amount = 0;
            foreach (var mapping in thalerAmountsForAchievements)
            {
                if (mapping.thaler == thaler)
                {
                    amount = mapping.amount;
                    break;
                }
            }
            return amount;
        }

        /// <summary>
        /// Rejects None with a warning and clamps negative amounts to 0 before updating or
        /// appending the entry. Unlike SetThalerAmountForStorage, it publishes no message.
        /// </summary>
        public void SetThalerAmountForAchievements(AchievementThaler thaler, int amount)
        {
            if (thaler == AchievementThaler.None)
            {
                Debug.LogWarning("Trying to set thaler amount (storage) for 'None'.");
                return;
            }

            bool thalerExists = false;
            amount = Mathf.Max(0, amount);
            foreach (var mapping in thalerAmountsForAchievements)
            {
                if (mapping.thaler == thaler)
                {
                    thalerExists = true;
                    mapping.amount = amount;
                    break;
                }
            }

            if (thalerExists == false)
            {
                var mapping = new ThalerMapping();
                mapping.thaler = thaler;
                mapping.amount = amount;
                thalerAmountsForAchievements.Add(mapping);
            }
        }

        public List<DifficultyCompletionsMapping> GetGamesCompletedPerDifficulty()
        {
            return gamesCompletedPerDifficulty;
        }

        /// <summary>
        /// Increments the completion counter for this difficulty, creating an entry that starts at
        /// 1 on the first completion.
        /// </summary>
        public void SetGameCompletedInDifficulty(Difficulty difficulty)
        {
            Debug.Log("SetGameCompletedInDifficulty " + difficulty);
            bool difficultyExists = false;
            foreach (var mapping in gamesCompletedPerDifficulty)
            {
                if (mapping.Difficulty == difficulty)
                {
                    Debug.Log("_mapping.Difficulty (" + mapping.Difficulty + ") == " + difficulty);
                    mapping.CompletedGames += 1;
                    difficultyExists = true;
                    break;
                }
            }

            if (difficultyExists == false)
            {
                var mapping = new DifficultyCompletionsMapping
                {
                    Difficulty = difficulty,
                    CompletedGames = 1
                };
                Debug.Log("_Create new mapping for difficulty " + difficulty);
                gamesCompletedPerDifficulty.Add(mapping);
            }
        }

        /// <summary>
        /// Sets the counter to 0 only when an entry exists; an unknown difficulty still has no
        /// entry afterwards.
        /// </summary>
        public void ResetGamesCompletedInDifficulty(Difficulty difficulty)
        {
            foreach (var mapping in gamesCompletedPerDifficulty)
            {
                if (mapping.Difficulty == difficulty)
                {
                    mapping.CompletedGames = 0;
                    return;
                }
            }
        }

        public List<ThalerMapping> GetThalerAmountsFromStorage()
        {
            return thalerStorage;
        }

        /// <summary>
        /// Same lookup over the storage list. A missing type yields 0, so HasEnoughThaler treats it
        /// as an empty balance.
        /// </summary>
        public int GetThalerAmountsFromStorage(AchievementThaler thaler)
        {
            var amount = 0;
            foreach (var mapping in thalerStorage)
            {
                if (mapping.thaler == thaler)
                {
                    amount = mapping.amount;
                    break;
                }
            }
            return amount;
        }

        /// <summary>
        /// Negative amounts are stored as 0. After the None check passes, the message is published
        /// on every call, even when the value is unchanged, and it carries the clamped amount.
        /// </summary>
        public void SetThalerAmountForStorage(AchievementThaler thaler, int amount)
        {
            if (thaler == AchievementThaler.None)
            {
                Debug.LogWarning("Trying to set thaler amount (storage) for 'None'.");
                return;
            }

            bool thalerExists = false;
            amount = Mathf.Max(0 , amount);
            foreach (var mapping in thalerStorage)
            {
                if (mapping.thaler == thaler)
                {
                    thalerExists = true;
                    mapping.amount = amount;
                    break;
                }
            }

            if (thalerExists == false)
            {
                var mapping = new ThalerMapping()
                {
                    thaler = thaler,
                    amount = amount
                };
                thalerStorage.Add(mapping);
            }

            EventAggregator.Instance.Publish<ThalerAmountChangedMessage>(new ThalerAmountChangedMessage(thaler, amount));
        }

        /// <summary>
        /// None is treated as affordable for any amount. Other types compare the stored balance:
        /// with a balance of 5, asking for 5 gives true and asking for 6 gives false.
        /// </summary>
        public bool HasEnoughThaler(AchievementThaler thaler, int amount)
        {
            var hasEnough = false;
            if (thaler == AchievementThaler.None)
                hasEnough = true;
            else
            {
                var thalerAmount = GetThalerAmountsFromStorage(thaler);
                if (thalerAmount >= amount)
                {
                    hasEnough = true;
                }
            }
            return hasEnough;
        }

        /// <summary>
        /// Deducts only after the balance check passes and reports whether it did. For example, a
        /// balance of 10 paying 4 stores 6 and publishes 6. For None the check passes, but the
        /// store call only logs a warning, so true is returned with no balance change.
        /// </summary>
        public bool PayWithThaler(AchievementThaler thaler, int amount)
        {
            bool success = false;
            if (HasEnoughThaler(thaler, amount))
            {
                var thalerAmount = GetThalerAmountsFromStorage(thaler);
                SetThalerAmountForStorage(thaler, thalerAmount - amount);
                success = true;
            }

            return success;
        }

        public int GetModulesCompletedForAchievements()
        {
            return modulesCompletedForAchievements;
        }

        /// <summary>
        /// Stores the value as given, without clamping.
        /// </summary>
        public void SetModulesCompletedForAchievements(int newValue)
        {
            modulesCompletedForAchievements = newValue;
        }

        public List<DateTime> GetTimeStampsForAchievements()
        {
            return timeStampsForAchievements;
        }

        public void ResetTimeStampsForAchievements()
        {
            timeStampsForAchievements.Clear();
        }
        #endregion

        #region Construction

        /// <summary>
        /// Builds new entries, so callers can edit the result without touching the inventory.
        /// Entries with a non-positive amount or a negative id are skipped. Each matching cell and
        /// decoration removes one copy, floored at 0. For example, 3 owned of id 7 with two cells
        /// and one decoration using id 7 leaves an entry with amount 0, which is still returned.
        /// </summary>
        public List<ConstructElementAmount> GetInventoryForConstructionModule()
        {
            var moduleInventory = new List<ConstructElementAmount>();
            foreach (var holdingCE in inventory)
            {
                if (holdingCE.amount <= 0)
                    continue;

                if (holdingCE.constructElementId < 0)
                    continue;

                var toAdd = new ConstructElementAmount();
                toAdd.amount = holdingCE.amount;
                toAdd.constructElementId = holdingCE.constructElementId;

                // Search for the element in the grid
                // Remove it from the inventory amount if it is on the grid.
                foreach (var cell in grid.cells)
                {
                    // The same inventory id is compared against both building cells and
                    // decorations, so a placement of either kind consumes a copy.
                    if (cell.buildingElementId == toAdd.constructElementId)
                    {
                        toAdd.amount = Mathf.Max(0, toAdd.amount - 1);
                    }
                }
                foreach (var decoration in grid.decorations)
                {
                    if (decoration.decorationElementId == toAdd.constructElementId)
                    {
                        toAdd.amount = Mathf.Max(0, toAdd.amount - 1);
                    }
                }

                moduleInventory.Add(toAdd);
            }

            return moduleInventory;
        }

        public int GetNumberOfBuildingsOnGrid()
        {
            return GetNumberOfElementsOnGrid(ConstructElementType.Building);
        }

        public int GetNumberOfDecorationsOnGrid()
        {
            return GetNumberOfElementsOnGrid(ConstructElementType.Decoration);
        }

        /// <summary>
        /// Counts placements by id: cells with a non-negative building id and decorations with a
        /// non-negative decoration id. Building or Decoration selects one of the two counts;
        /// INVALID, the default, and any other type return their sum.
        /// </summary>
        public int GetNumberOfElementsOnGrid(ConstructElementType constructElementType = ConstructElementType.INVALID)
        {
            int amount = 0;

            int buildingCount = 0;
            foreach (var cell in grid.cells)
            {
                if (cell.buildingElementId >= 0)
                {
                    buildingCount += 1;
                }
            }

            int decorationCount = 0;
            foreach (var decoration in grid.decorations)
            {
                if (decoration.decorationElementId >= 0)
                {
                    decorationCount += 1;
                }
            }

            switch (constructElementType)
            {
                case ConstructElementType.Building:
                    amount = buildingCount;
                    break;
                case ConstructElementType.Decoration:
                    amount = decorationCount;
                    break;
                default:
                    amount = buildingCount + decorationCount;
                    break;
            }

            return amount;
        }

        /// <summary>
        /// Sums the available copies using the same skips and per-placement subtraction as
        /// GetInventoryForConstructionModule, so the two must change together. For example, 3 of id
        /// 7 with two placed plus 2 of id 9 with none placed gives 1 + 2 = 3.
        /// </summary>
        public int GetNumberOfElementsInInventory()
        {
            int amount = 0;

            foreach (var holdingCE in inventory)
            {
                if (holdingCE.amount <= 0)
                    continue;

                if (holdingCE.constructElementId < 0)
                    continue;

                var holdingAmount = holdingCE.amount;
                // Search for the element in the grid
                // Reduce the holding amount if it is on the grid.
                foreach (var cell in grid.cells)
                {
                    if (cell.buildingElementId == holdingCE.constructElementId)
                    {
                        holdingAmount = Mathf.Max(0, holdingAmount - 1);
                    }
                }
                foreach (var decoration in grid.decorations)
                {
                    if (decoration.decorationElementId == holdingCE.constructElementId)
                    {
                        holdingAmount = Mathf.Max(0, holdingAmount - 1);
                    }
                }

                amount += holdingAmount;
            }

            return amount;
        }

        #endregion Construction
    }

    /// <summary>
    /// One thaler type and its count, used as an entry in the thaler lists; it is marked
    /// Serializable so that Unity's serialization can include it in those lists.
    /// </summary>
    [Serializable]
    public class ThalerMapping
    {
        public AchievementThaler thaler;
        public int amount;
    }
}
