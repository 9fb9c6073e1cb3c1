/*
 * On a camera, renders with fog set to enableFog, then restores the global fog setting after that
 * camera finishes.
 */
using UnityEngine;

public class Foggy : MonoBehaviour {
    [SerializeField]
    private bool enableFog = true;

    private bool previousFogState;

    void OnPreRender() {
        previousFogState = RenderSettings.fog;
        RenderSettings.fog = enableFog;
    }

    void OnPostRender() {
        RenderSettings.fog = previousFogState;
    }
}
