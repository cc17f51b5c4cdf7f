/*
 * Keeps a growing pool of particle systems and plays one at a UI element's position on request,
 * through the static instance set in Awake. TriggerPS projects the element's position onto its
 * rectangle plane using the main camera. It then takes the first idle pooled system, or
 * instantiates a new child from PSPrefab, and plays it at z 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BellListEffectsController : MonoBehaviour
{
    #region Members
    public GameObject PSPrefab;

    private List<ParticleSystem> objectsPool;

    private Vector3 result;
    #endregion

    #region Singleton
    public static BellListEffectsController instance { get; private set; }
    #endregion

    #region Mono methods
    private void Awake()
    {
        instance = this;
        objectsPool = new List<ParticleSystem>();
    }
    #endregion


    public void TriggerPS(RectTransform targetTransform)
    {
        RectTransformUtility.ScreenPointToWorldPointInRectangle(targetTransform, targetTransform.position, Camera.main, out result);

        ParticleSystem ps = GetCurrentParticleSystem();
        ps.transform.position = new Vector3(result.x, result.y, 0f);
        // Also zeroes the local z, so the system sits on its parent's plane even if that parent
        // has a depth offset.
        ps.transform.localPosition = new Vector3(ps.transform.localPosition.x, ps.transform.localPosition.y, 0f);

        ps.Play();
    }


    private ParticleSystem GetCurrentParticleSystem()
    {
        foreach (ParticleSystem ps in objectsPool)
        {
            if (!ps.isPlaying)
            {
                return ps;
            }
        }

        // Reached only when every pooled system is playing, so the pool grows to the largest
        // number of effects playing at once.
        ParticleSystem newSystem = (Instantiate(PSPrefab) as GameObject).GetComponent<ParticleSystem>();
        newSystem.transform.SetParent(this.transform);
        objectsPool.Add(newSystem);
        return newSystem;
    }
}
