using UnityEngine;

// Plays the host's part until the root sphere quits the app.
public static class ExampleScene {
    public static void Main() {
        var sphere = new GameObject();
        sphere.AddComponent<Renderer>();
        sphere.AddComponent<modsphere>();
        var plane = new GameObject();
        plane.AddComponent<Renderer>();
        plane.AddComponent<planemod>();
        while (Player.Frame(1 / 60f)) {
        }
    }
}
