/*
 * Declares an empty class based on Core.Singleton with MonoBehaviour as its type argument; it adds
 * no members.
 */
using UnityEngine;

namespace EcoFarm {
  public class SpriteList : Core.Singleton<MonoBehaviour> {

  }
}
