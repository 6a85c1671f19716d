/*
 * Each sphere plays a timed sequence. After 4 seconds it raises two shader parameters for 20
 * seconds, then halves its scale over 4 seconds. While TAdd is below 60 it then clones itself into
 * four children, each with TAdd raised by 20, and moves them outward. The chain runs 0, 20, 40,
 * 60, so the level at 60 makes no clones. A parent spins until all its children have destroyed
 * themselves, then shrinks to nothing and destroys itself. Time.timeScale is global state that
 * every sphere pushes toward 1.2^(TAdd/20).
 */
using UnityEngine;
using System.Collections;
 
public class modsphere : MonoBehaviour {
    new private Renderer renderer;
    private void Start() {
        renderer = GetComponent<Renderer>();
        StartCoroutine(Animate());
        StartCoroutine(ScaleTime(Time.timeScale, Mathf.Pow(1.2f, TAdd / 20)));
    }
    IEnumerator ScaleTime(float from, float to) {
        yield return null;
        while (from < to) {
            from += Time.deltaTime / 4;
            Time.timeScale = from;
            yield return null;
        }
        Time.timeScale = to;
    }
    IEnumerator Animate() {
        yield return new WaitForFixedUpdate();
        yield return null;
        Debug.Log("SpikeUp");
        yield return SpikeUp();
        Debug.Log("ScaleDown");
        yield return ScaleDown();
        Debug.Log("Split");
        if (TAdd < 60) {
            yield return Split();
        }
        else {
            yield return new WaitForSeconds(1);
        }

        
        // Children leave this count only when their own Animate ends in Destroy, so this waits for
        // the whole subtree.
        while (transform.childCount > 0) {
            yield return null;
            transform.Rotate(Vector3.forward, Time.deltaTime * 45);
        }

        StartCoroutine(ScaleTime(Time.timeScale, Mathf.Pow(1.2f, TAdd / 20)));

        Vector3 scale = transform.localScale;
        for (float t = 0; t < 2; t += Time.deltaTime) {
            transform.localScale = Vector3.Lerp(scale, Vector3.zero, t / 2);
            yield return null;
        }

        // Only a sphere with TAdd of 0 or less, such as the root, quits the application.
        if (TAdd <= 0) {
            yield return new WaitForSeconds(1);
            Application.Quit();
        }
        Destroy(gameObject);
        
    }
    IEnumerator SpikeUp() {
        yield return new WaitForSeconds(4);
        for (float t = 0; t < 20; t += Time.deltaTime) {
            // With TAdd 0, the multiplier runs from 0 to 0.5 and each sphere-count component from
            // 0 to 5.
            renderer.material.SetFloat("_screen_pos_multiplier", (t + TAdd) / 40);
            renderer.material.SetVector("_sphere_count", Vector4.one * (t + TAdd) / 4);
            yield return null;
        }
        // The loop stops just short of t = 20, so the end values are set exactly here.
        renderer.material.SetFloat("_screen_pos_multiplier", (20 + TAdd) / 40);
        renderer.material.SetVector("_sphere_count", Vector4.one * (20 + TAdd) / 4);
    }
    IEnumerator ScaleDown() {
        Vector3 scale = transform.localScale;
        yield return new WaitForSeconds(1);
        for (float t = 0; t < 4; t += Time.deltaTime) {
            transform.localScale = Vector3.Lerp(scale, scale / 2, t / 4);
            yield return null;
        }

        transform.localScale = scale / 2;
    }
    IEnumerator Split() {
        GameObject[] children = { Instantiate(gameObject), Instantiate(gameObject), Instantiate(gameObject), Instantiate(gameObject) };
        for (int i = 0; i < 4; i++) {
            children[i].transform.parent = transform;
            // The clones' Start runs after this assignment, so their time-scale targets and shader
            // values use the raised TAdd.
            children[i].GetComponent<modsphere>().TAdd = TAdd + 20;
        }
        Vector3[] directions = { Vector3.up, Vector3.right, Vector3.down, Vector3.left};
        yield return new WaitForFixedUpdate();
        yield return null;
        for (float t = 0; t < 4; t += Time.deltaTime) {
            for (int i = 0; i < 4; i++) {
                children[i].transform.localPosition = directions[i] * t / 4 * .75f;
            }
            yield return null;
        }
        for (int i = 0; i < 4; i++) {
            children[i].transform.localPosition = directions[i] * .75f;
        }
    }
    public float TAdd { get; set; }
}
