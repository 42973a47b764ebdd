using UnityEngine;

/// <summary>
/// The crane prefab shown over a construction site (PrefabsList.Crane), taken from and returned to
/// the shared cache by ConstructionSiteSprite.
/// </summary>
public class VisualCraneObject : VisualFieldObject
{
}
