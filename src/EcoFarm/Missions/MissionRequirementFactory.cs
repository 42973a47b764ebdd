/*
 * Turns a requirement type key from mission data into a new MissionRequirement object of the
 * matching subclass. Several keys share one class: the "ById"/"BySG" pairs, "level" and
 * "levelLessThan", and the collect-and-withdraw variants. The factory keeps no record of which key
 * chose an object, so anything that depends on the exact key has to be set up by the caller after
 * creation. Unknown keys produce null instead of an exception.
 */
namespace EcoFarm.Missions
{
    using com.evvidor.bigfarm.missions;

    public class MissionRequirementFactory
    {
        /// <summary>
        /// Every call returns a new instance, so no two requirements share state through this
        /// method. The key is matched exactly and case-sensitively, and a null key falls through to
        /// the default branch.
        /// </summary>
        public MissionRequirement Create(string requirementType)
        {
            switch (requirementType)
            {
                case "buyVehicleById":
                    return new MissionRequirementBuyVehicle();
                case "haveVehicleById":
                    return new MissionRequirementHaveVehicle();
                case "collectBonusById":
                    return new MissionRequirementCollectBonus();
                // The "BySG" key returns the same type as "collectBonusById". Nothing passed here
                // tells the object which of the two keys selected it.
                case "collectBonusBySG":
                    return new MissionRequirementCollectBonus();
                case "collectRevenueById":
                    return new MissionRequirementCollectRevenue();
                case "electricity":
                    return new MissionRequirementEnergy();
                case "finishBuildingById":
                    return new MissionRequirementFinishBuilding();
                case "haveFinishedBuildingById":
                    return new MissionRequirementHaveFinishedBuilding();
                case "growCompleteById":
                    return new MissionRequirementGrowComplete();
                case "growCompleteBySG":
                    return new MissionRequirementGrowComplete();
                case "harvestById":
                    return new MissionRequirementHarvest();
                case "harvestBySG":
                    return new MissionRequirementHarvest();
                case "missionComplete":
                    return new MissionRequirementMissionComplete();
                case "placeObjectById":
                    return new MissionRequirementPlaceObject();
                case "placeObjectBySG":
                    return new MissionRequirementPlaceObject();
                case "havePlacedObjectById":
                    return new MissionRequirementHavePlacedObject();
                case "population":
                    return new MissionRequirementPopulation();
                case "start":
                    return new MissionRequirementGameStart();
                case "useObjectById":
                    return new MissionRequirementUseObject();
                case "useObjectBySG":
                    return new MissionRequirementUseObject();
                case "witheredById":
                    return new MissionRequirementWithered();
                case "produceById":
                    return new MissionRequirementProduce();
                case "destroyById":
                    return new MissionRequirementDestroyObject();
                case "destroyBySG":
                    return new MissionRequirementDestroyObject();
                case "coins":
                    return new MissionRequirementCoins();
                case "spendCoins":
                    return new MissionRequirementSpendCoins();
                case "collectItemsById":
                    return new MissionRequirementCollectItems();
                // Collecting with withdrawal maps to the same class as plain collecting. The
                // factory does not pass the withdraw variant to the object.
                case "collectAndWithdrawItemsById":
                    return new MissionRequirementCollectItems();
                case "speedUpTripById":
                    return new MissionRequirementSpeedUpTrip();
                case "sendVehicleById":
                    return new MissionRequirementSendVehicle();
                case "collectRevenueGuestById":
                    return new MissionRequirementCollectRevenueGuest();
                case "sendGiftById":
                    return new MissionRequirementSendGift();
                case "collectItemsOneSideById":
                    return new MissionRequirementCollectItemsOneSide();
                case "collectOneSideAndWithdrawItemsById":
                    return new MissionRequirementCollectItemsOneSide();
                case "date":
                    return new MissionRequirementOnDate();
                case "level":
                    return new MissionRequirementLevel();
                // "levelLessThan" yields the same type as "level", and this method does not hand
                // the comparison direction to the new object.
                case "levelLessThan":
                    return new MissionRequirementLevel();
                case "neighborCollectItemById":
                    return new MissionRequirementNeighborCollectItem();
                case "sellCollectionById":
                    return new MissionRequirementSellCollection();
                case "sharedObjectGtOrEq":
                    return new MissionRequirementSharedObject();
                case "needFinishBuildingItemByIds":
                    return new MissionRequirementNeedFinishBuildingItem();
                // Any unrecognised key, including null or a key with different casing, returns
                // null. Callers must check the result before using it.
                default:
                    return null;
            }
        }
    }
}
