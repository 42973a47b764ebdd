/*
 * Starts the ParticleSystem on the same GameObject whenever Play is called.
 */
using UnityEngine;

namespace EcoFarm
{
  public class BonusAddedParticles : MonoBehaviour
  {
    public void Play()
    {
      this.GetComponent<ParticleSystem>().Play();
    }
  }
}
