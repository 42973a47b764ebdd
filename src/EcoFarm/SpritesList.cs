/*
 * Declares a singleton, attributed with the prefab path "Singleton/SpritesList", that holds
 * inspector-assigned sprites for resource icons, outlined resource icons, large NPC portraits and
 * money bags. Two lookups turn ids into sprites. GetNpcSprite matches NPC constants and GetIcon
 * matches resource item ids. Both return null for anything they do not list, so callers must
 * handle a missing sprite.
 */
using UnityEngine;

using com.evvidor.bigfarm.data;

namespace EcoFarm {
  /// <summary>
  /// Все спрайты для показа ресурсов а также персонажей
  /// </summary>
  [Core.Prefab("Singleton/SpritesList")]
  public class SpritesList : Core.Singleton<SpritesList> {

    [Header("Resource icons")]
    [SerializeField]
    public Sprite VehiclesCapacity;
    [SerializeField]
    public Sprite WarehouseSpace;
    [SerializeField]
    public Sprite Government;
    [SerializeField]
    public Sprite Commerce;
    [SerializeField]
    public Sprite Time;

    [Header("Resource stroked-out icons")]
    [SerializeField]
    public Sprite GoldMedium;
    [SerializeField]
    public Sprite OilMedium;
    [SerializeField]
    public Sprite XpMedium;
    [SerializeField]
    public Sprite EnergyMedium;
    [SerializeField]
    public Sprite HelpMedium;
    [SerializeField]
    public Sprite HumansMedium;
    [SerializeField]
    public Sprite RealMedium;

    [Header("NPC Large images")]
    [SerializeField]
    public Sprite NpcAgronomist;
    [SerializeField]
    public Sprite NpcCook;
    [SerializeField]
    public Sprite NpcDoctor;
    [SerializeField]
    public Sprite NpcElectrician;
    [SerializeField]
    public Sprite NpcEngineer;
    [SerializeField]
    public Sprite NpcFirefighter;
    [SerializeField]
    public Sprite NpcForeman;
    [SerializeField]
    public Sprite NpcGeneralWorker;
    [SerializeField]
    public Sprite NpcHuckster;
    [SerializeField]
    public Sprite NpcManager;
    [SerializeField]
    public Sprite NpcMayor;
    [SerializeField]
    public Sprite NpcMayorDaughter;
    [SerializeField]
    public Sprite NpcMayorNewYear;
    [SerializeField]
    public Sprite NpcMayorNewYearV2;
    [SerializeField]
    public Sprite NpcMechanic;
    [SerializeField]
    public Sprite NpcNeighbor;
    [SerializeField]
    public Sprite NpcOldWoman;
    [SerializeField]
    public Sprite NpcPoliceman;
    [SerializeField]
    public Sprite NpcScientist;
    [SerializeField]
    public Sprite NpcSecretary;
    [SerializeField]
    public Sprite NpcSecretaryNewYear;
    [SerializeField]
    public Sprite NpcSecretaryNewYearV2;
    [SerializeField]
    public Sprite NpcShellback;
    [SerializeField]
    public Sprite NpcTrucker;
    [SerializeField]
    public Sprite NpcTruckerNewYear;
    [SerializeField]
    public Sprite NpcVillian;

    /// <summary>
    /// Neither lookup returns these bag sprites, so callers read the fields directly.
    /// </summary>
    [Header("Special")]
    [SerializeField]
    public Sprite CoinsBag;
    [SerializeField]
    public Sprite MoneyBag;
    [SerializeField]
    public Sprite MoneyCoinsBag;

    /// <summary>
    /// Compares the id against each NPC constant in turn using string value equality and returns
    /// the first match. A null or unknown id falls through every check.
    /// </summary>
    public Sprite GetNpcSprite(string npc) {
      if (npc == NPC.AGRONOMIST) return NpcAgronomist;
      if (npc == NPC.COOK) return NpcCook;
      if (npc == NPC.DOCTOR) return NpcDoctor;
      if (npc == NPC.ELECTRICIAN) return NpcElectrician;
      if (npc == NPC.ENGINEER) return NpcEngineer;
      if (npc == NPC.FIREFIGHTER) return NpcFirefighter;
      if (npc == NPC.FOREMAN) return NpcForeman;
      if (npc == NPC.GENERAL_WORKER) return NpcGeneralWorker;
      if (npc == NPC.HUCKSTER) return NpcHuckster;
      if (npc == NPC.MANAGER) return NpcManager;
      if (npc == NPC.MAYOR) return NpcMayor;
      if (npc == NPC.MAYOR_DAUGHTER) return NpcMayorDaughter;
      // The new-year mayor and secretary map to their V2 sprites. NpcMayorNewYear and
      // NpcSecretaryNewYear are never returned by this lookup.
      if (npc == NPC.MAYOR_NEW_YEAR) return NpcMayorNewYearV2;
      if (npc == NPC.MECHANIC) return NpcMechanic;
      if (npc == NPC.NEIGHBOR) return NpcNeighbor;
      if (npc == NPC.OLD_WOMAN) return NpcOldWoman;
      if (npc == NPC.POLICE) return NpcPoliceman;
      if (npc == NPC.SCIENTIST) return NpcScientist;
      if (npc == NPC.SECRETARY) return NpcSecretary;
      if (npc == NPC.SECRETARY_NEW_YEAR) return NpcSecretaryNewYearV2;
      if (npc == NPC.SHELLBACK) return NpcShellback;
      if (npc == NPC.TRUCKER) return NpcTrucker;
      if (npc == NPC.TRUCKER_NEW_YEAR) return NpcTruckerNewYear;
      if (npc == NPC.VILLIAN) return NpcVillian;

      return null;
    }

    /// <summary>
    /// Matches exact item id strings, so the match is case-sensitive. The virtual_item ids map to
    /// the plain resource icons, and the currency and resource ids map to the outlined medium
    /// icons.
    /// </summary>
    public Sprite GetIcon(string id) {
      switch (id) {
        case "virtual_item_capacity":
          return VehiclesCapacity;
        case "virtual_item_warehouse_space":
          return WarehouseSpace;
        case "virtual_item_government":
          return Government;
        case "virtual_item_commerce":
          return Commerce;
        case "virtual_item_time":
          return Time;
        // Some ids differ from the field names. Reputation points use HelpMedium, money uses
        // RealMedium and people use HumansMedium.
        case "item_reputation_points":
          return HelpMedium;
        case "item_money":
          return RealMedium;
        case "item_coin":
          return GoldMedium;
        case "item_experience":
          return XpMedium;
        case "item_oil":
          return OilMedium;
        case "item_energy":
          return EnergyMedium;
        case "item_people":
          return HumansMedium;
      }

      // Any id not listed above, null included, returns null.
      return null;
    }

  }
}
