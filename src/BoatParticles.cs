/*
 * Listens for TurnEngineParticles messages and adjusts the left and right engine particle systems.
 * Both sides get fewer particles as diff grows, and which side plays depends on how diff compares
 * with lastTurn.
 */
using UnityEngine;

public class BoatParticles : MonoBehaviour
{
    public ParticleSystem particlesLeft;
    public ParticleSystem particlesRight;
    public int maxParticles;

    void Start()
    {
        Messenger<float, float, float>.AddListener("TurnEngineParticles",OnTurn);
    }

    void OnDestroy()
    {
        Messenger<float, float, float>.RemoveListener("TurnEngineParticles",OnTurn);
    }

    void OnTurn(float diff, float currentTurn, float lastTurn)
    {
        // Example: maxParticles 50 and diff 0.3 give 35 particles per side; diff 1 gives 0.
        float particles = maxParticles * (1-diff);
        particlesLeft.maxParticles = (int)System.Math.Ceiling(particles);
        particlesRight.maxParticles = (int)System.Math.Ceiling(particles);

        if (diff < lastTurn)
        {            
            particlesLeft.Play();
            particlesRight.Stop();
        }
        else if (diff>lastTurn)
        {            
            particlesLeft.Stop();
            particlesRight.Play();
        }
        else if (lastTurn == currentTurn)
        {
            particlesLeft.Stop();
            particlesRight.Stop();
        }
    }
}
