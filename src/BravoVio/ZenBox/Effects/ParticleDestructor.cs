/*
 * Polls the attached ParticleSystem every half second once the object is enabled. When neither it
 * nor any child system has live particles, it either deactivates or destroys the object, chosen by
 * OnlyDeactivate.
 */
using UnityEngine;
using System.Collections;

namespace BravoVio.ZenBox.Effects
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleDestructor : MonoBehaviour
    {
        private ParticleSystem particle;
        [SerializeField] private bool OnlyDeactivate;

        private void Awake()
        {
            particle = GetComponent<ParticleSystem>();
        }

        private void OnEnable()
        {
            // Each enable starts a fresh poll. Unity stops a behaviour's coroutines when its
            // object is deactivated, so a reused object gets one new check and not a leftover one.
            StartCoroutine(CheckIfAlive());
        }

        private IEnumerator CheckIfAlive()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                // IsAlive(true) also counts child particle systems, so the object stays until
                // every nested emitter has finished.
                if (!particle.IsAlive(true))
                {
                    if (OnlyDeactivate)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                    break;
                }
            }
        }
    }
}
