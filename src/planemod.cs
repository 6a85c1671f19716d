using UnityEngine;

public class planemod : MonoBehaviour
{
    private new Renderer renderer;
    private void Start() {
        renderer = GetComponent<Renderer>();
    }
    private float t = 0;
    private void Update() {
        t += Time.deltaTime;
        // Alpha starts at 1.2, so it stays at or above 1 for about the first 10 seconds. It
        // reaches 0 at 60 seconds and stays there, as Lerp clamps t.
        renderer.material.SetFloat("_alpha", Mathf.Lerp(1.2f, 0f, t / 60));
    }
}
