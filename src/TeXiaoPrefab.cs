using UnityEngine;

public class TeXiaoPrefab : MonoBehaviour
{
    public ParticleSystem thisParticleSystem;

    /// <summary>
    /// Removes itself once one particle cycle has run; effects that loop are still destroyed after
    /// one duration.
    /// </summary>
    void Start()
    {
        thisParticleSystem.Play();
        Destroy(this.gameObject, thisParticleSystem.main.duration);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
