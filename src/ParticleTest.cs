using UnityEngine;

/// <summary>
/// Plays every particle system under this object.
/// </summary>
public class ParticleTest : MonoBehaviour
{
    public void Play()
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
        {
            particle.Play();
        }
    }
}
